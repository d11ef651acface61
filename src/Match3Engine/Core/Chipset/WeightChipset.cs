/*
 * Picks chip ids at random by weight from two lists: a main list and an extra list.
 * GetRandomChipId samples over both lists, while GetRandomSimpleChipId uses only the main list.
 * Every lookup, update and removal searches the main list first, so when the same num is in both
 * lists the main entry wins. Missing entries make GetProbability and SetProbability throw, while
 * RemoveChip ignores them. The chipset owns its item objects: the array constructor copies each
 * item, so later edits to the source array do not reach it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Match3Engine.Core.Chipset
{
    public class WeightChipset : IChipset
    {
        /// <summary>
        /// Pairs a chip id with its weight. Weights are stored as float even though AddChip and
        /// AddExtraChip take int.
        /// </summary>
        [Serializable]
        public class ChipsetItem
        {
            public int num;
            public float weight;
        }

        private List<ChipsetItem> _chips;
        private List<ChipsetItem> _extraChips;

        public WeightChipset()
        {
            _chips = new List<ChipsetItem>();
            _extraChips = new List<ChipsetItem>();
        }
        
        /// <summary>
        /// A null array throws at items.Length. Duplicate nums in the array are all kept, unlike
        /// with AddChip.
        /// </summary>
        public WeightChipset(ChipsetItem[] items) : this()
        {
            for (var i = 0; i < items.Length; i++)
            {
                _chips.Add(new ChipsetItem() { num = items[i].num, weight = items[i].weight });
            }
        }

        /// <summary>
        /// Acts as an upsert. An existing num keeps its place in the list and only has its weight
        /// replaced, so one list never gains a second entry through this method.
        /// </summary>
        public void AddChip(int num, int weight)
        {
            var item = _chips.FirstOrDefault(i => i.num == num);
            if(item == null)
            {
                _chips.Add(new ChipsetItem() { num = num, weight = weight });
            }
            else
            {
                item.weight = weight;
            }
        }

        public void AddExtraChip(int num, int weight)
        {
            var item = _extraChips.FirstOrDefault(i => i.num == num);
            if(item == null)
            {
                _extraChips.Add(new ChipsetItem() { num=num, weight=weight });
            }
            else
            {
                item.weight = weight;
            }
        }

        public void Clear()
        {
            _chips.Clear();
            _extraChips.Clear();
        }

        public int GetRandomChipId()
        {
            // The pool is the main entries followed by the extra entries. For example, main {1:2,
            // 2:2} and extra {7:1} give weights [2, 2, 1], and sampled index 2 returns 7.
            var list = new List<ChipsetItem>(_chips);
            list.AddRange(_extraChips);

            var weights = list.Select(i => i.weight).ToArray();
            var i = RandFuncs.Sample(weights);
            
            return list[i].num;
        }

        public int GetRandomSimpleChipId()
        {
            var weights = _chips.Select(i => i.weight).ToArray();
            var i = RandFuncs.Sample(weights);
            
            return _chips[i].num;
        }

        public bool HasChip(int num)
        {
            return _chips.Exists(x => x.num == num) || _extraChips.Exists(x => x.num == num);
        }

        /// <summary>
        /// Returns the stored weight, not a value normalised against the other entries.
        /// </summary>
        public float GetProbability(int num)
        {
            var item = _chips.Find(i => i.num == num);
            if (item != null)
                return item.weight;
            
            item = _extraChips.Find(i => i.num == num);
            if (item != null)
                return item.weight;

            throw new IndexOutOfRangeException();
        }

        public void SetProbability(int num, float weight)
        {
            var item = _chips.Find(i => i.num == num);
            if (item != null)
            {
                item.weight = weight;
                return;
            }
            
            item = _extraChips.Find(i => i.num == num);
            if (item != null)
            {
                item.weight = weight;
                return;
            }
            
            throw new IndexOutOfRangeException();
        }

        /// <summary>
        /// Only one entry is removed. If num is in both lists, the extra entry survives.
        /// </summary>
        public void RemoveChip(int num)
        {
            var item = _chips.Find(x => x.num == num);
            if (item != null)
            {
                _chips.Remove(item);
                return;
            }

            item = _extraChips.Find(x => x.num == num);
            if (item != null)
            {
                _extraChips.Remove(item);
            }
        }

        /// <summary>
        /// Lists only the main entries as (num, weight) pairs in insertion order. Extra chips are
        /// not included.
        /// </summary>
        public List<KeyValuePair<int, float>> GetColorWeightlist()
        {
            var list = new List<KeyValuePair<int, float>>(_chips.Count + _extraChips.Count);
            for (int i = 0; i < _chips.Count; ++i)
            {
                list.Add(new KeyValuePair<int, float>(_chips[i].num, _chips[i].weight));
            }
            return list;
        }
    }
}
