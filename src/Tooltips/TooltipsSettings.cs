/*
 * This asset lists the hints in the order the controller checks them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tooltips
{
    public class TooltipsSettings : ScriptableObject
    {
        public List<Tooltip> tooltips = new List<Tooltip>();
    }
}
