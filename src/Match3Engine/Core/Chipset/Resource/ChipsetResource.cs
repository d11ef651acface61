/*
 * Weighted chipset items are edited as an asset, and each GetChipSet call builds a new
 * WeightChipset from that array.
 */
using Match3Engine.Core.Chipset;
using Match3Engine.Core.Chipset.Resource;
using UnityEngine;

namespace Match3Engine.Core.Chipset.Resource
{
    [CreateAssetMenu(fileName = "ChipsetResource", menuName = "Match3/Chipset/WeightChipset")]
    public class ChipsetResource : ScriptableObject
    {
        [SerializeField]
        WeightChipset.ChipsetItem[] _items;

        public IChipset GetChipSet()
        {
            return new WeightChipset(_items);
        }
    }
}
