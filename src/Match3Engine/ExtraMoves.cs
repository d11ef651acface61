/*
 * Goods entry holding a number of extra moves in Count.
 */
using UnityEngine;

namespace Match3Engine
{
    public class ExtraMoves : Goods
    {
        public int Count;
    }
}
