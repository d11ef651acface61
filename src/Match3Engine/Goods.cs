/*
 * Empty base class with no members. ExtraMoves derives from it.
 */
using UnityEngine;

namespace Match3Engine
{
    public class Goods
    {
    }
}
