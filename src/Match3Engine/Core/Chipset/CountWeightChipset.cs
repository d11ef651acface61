using System.Collections.Generic;
using System.Linq;

namespace Match3Engine.Core.Chipset
{
    /// <summary>
    /// A weighted chip set that evens the chips out: each chip's weight is divided by one plus
    /// the number of its chips on the field, so scarce chips come more often. Example: weights
    /// 10 and 10 with 4 and 1 chips on the field give 2 and 5.
    /// </summary>
    public class CountWeightChipset : IChipset
    {
        private readonly List<KeyValuePair<int, float>> _chips = new List<KeyValuePair<int, float>>();
        private readonly List<KeyValuePair<int, float>> _extraChips = new List<KeyValuePair<int, float>>();
        private readonly Dictionary<int, int> _onField = new Dictionary<int, int>();

        public void OnCreate(int num)
        {
            _onField[num] = OnField(num) + 1;
        }

        public void OnDestroy(int num)
        {
            int count = OnField(num);
            if (0 < count)
            {
                _onField[num] = count - 1;
            }
        }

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
        /// The weight as set, not counting the chips on the field. Throws when num is in neither
        /// list.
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
            if (!Set(_chips, num, weight, false) && !Set(_extraChips, num, weight, false))
            {
                throw new System.IndexOutOfRangeException();
            }
        }

        public void Clear()
        {
            _chips.Clear();
            _extraChips.Clear();
            _onField.Clear();
        }

        public int GetRandomChipId()
        {
            return Draw(_chips.Concat(_extraChips).ToList());
        }

        public int GetRandomSimpleChipId()
        {
            return Draw(_chips);
        }

        public List<KeyValuePair<int, float>> GetColorWeightlist()
        {
            return new List<KeyValuePair<int, float>>(_chips);
        }

        private int Draw(List<KeyValuePair<int, float>> list)
        {
            float[] weights = list.Select(x => x.Value / (1 + OnField(x.Key))).ToArray();
            return list[RandFuncs.Sample(weights)].Key;
        }

        private int OnField(int num)
        {
            int count;
            _onField.TryGetValue(num, out count);
            return count;
        }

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
