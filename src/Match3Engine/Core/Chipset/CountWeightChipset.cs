using System.Collections.Generic;
using System.Linq;

namespace Match3Engine.Core.Chipset
{
    /// <summary>
    /// A weighted chip set that evens the chips out: each chip's weight is divided by one plus
    /// the number of its chips on the field, so scarce chips come more often. Example: weights
    /// 10 and 10 with 4 and 1 chips on the field give 2 and 5.
    /// </summary>
    public class CountWeightChipset : WeightCustomChipset
    {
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

        public override void Clear()
        {
            base.Clear();
            _onField.Clear();
        }

        public override int GetRandomChipId()
        {
            return Draw(_chips.Concat(_extraChips).ToList());
        }

        public override int GetRandomSimpleChipId()
        {
            return Draw(_chips);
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
    }
}
