/*
 * Keeps two ordered lists of chip id and weight pairs, one for base colours and one for extras.
 * Adding an id that a list already holds replaces its weight in place, so each list has at most
 * one pair per id. GetRandomChipId gives each extra in turn a percent chance and falls back to a
 * weighted draw of the base colours. Subclasses override the draws and Clear and read both lists
 * directly.
 */
using System.Collections.Generic;
using System.Linq;

namespace Match3Engine.Core.Chipset
{
    /// <summary>
    /// The default chip set: colours are drawn by weight, and each extra chip comes instead with
    /// its weight read as a percent chance. Example: jam with weight 10 replaces one drawn chip in
    /// ten.
    /// </summary>
    public class WeightCustomChipset : IChipset
    {
        protected readonly List<KeyValuePair<int, float>> _chips = new List<KeyValuePair<int, float>>();
        protected readonly List<KeyValuePair<int, float>> _extraChips = new List<KeyValuePair<int, float>>();

        public void AddChip(int num, int weight)
        {
            Set(_chips, num, weight, true);
        }

        public void AddExtraChip(int num, int weight)
        {
            Set(_extraChips, num, weight, true);
        }

        public void RemoveChip(int num)
        {
            // An id found among the base chips is removed only there; the extras are searched only
            // when no base chip matched.
            if (_chips.RemoveAll(x => x.Key == num) == 0)
            {
                _extraChips.RemoveAll(x => x.Key == num);
            }
        }

        public bool HasChip(int num)
        {
            return _chips.Exists(x => x.Key == num) || _extraChips.Exists(x => x.Key == num);
        }

        /// <summary>
        /// Throws when num is in neither list.
        /// </summary>
        public float GetProbability(int num)
        {
            int index = _chips.FindIndex(x => x.Key == num);
            if (index != -1)
            {
                return _chips[index].Value;
            }
            index = _extraChips.FindIndex(x => x.Key == num);
            if (index != -1)
            {
                return _extraChips[index].Value;
            }
            throw new System.IndexOutOfRangeException();
        }

        public void SetProbability(int num, float weight)
        {
            // Updates the base weight if num is a base chip, otherwise the extra one; it never
            // adds a new id.
            if (!Set(_chips, num, weight, false) && !Set(_extraChips, num, weight, false))
            {
                throw new System.IndexOutOfRangeException();
            }
        }

        public virtual void Clear()
        {
            _chips.Clear();
            _extraChips.Clear();
        }

        public virtual int GetRandomChipId()
        {
            foreach (KeyValuePair<int, float> extra in _extraChips)
            {
                // Extras are tried in the order they were added, so an earlier one shadows later
                // ones: with two extras at 10, the second wins about 9 draws in 100, not 10.
                if (UnityEngine.Random.value * 100f < extra.Value)
                {
                    return extra.Key;
                }
            }
            return GetRandomSimpleChipId();
        }

        public virtual int GetRandomSimpleChipId()
        {
            // The weights are taken in list order, so the index Sample returns lines up with
            // _chips.
            float[] weights = _chips.Select(x => x.Value).ToArray();
            return _chips[RandFuncs.Sample(weights)].Key;
        }

        public List<KeyValuePair<int, float>> GetColorWeightlist()
        {
            // Returns a copy, so callers may change the list without changing the chip set.
            return new List<KeyValuePair<int, float>>(_chips);
        }

        /// <summary>
        /// Replaces num's weight at its current position. When num is missing, it appends only if
        /// add is set. The result tells whether num is now in the list.
        /// </summary>
        private static bool Set(List<KeyValuePair<int, float>> list, int num, float weight, bool add)
        {
            int index = list.FindIndex(x => x.Key == num);
            if (index != -1)
            {
                list[index] = new KeyValuePair<int, float>(num, weight);
                return true;
            }
            if (add)
            {
                list.Add(new KeyValuePair<int, float>(num, weight));
            }
            return add;
        }
    }
}
