/*
 * Finds the chip with the lowest weight in the current chipset and proposes scaling it by 0.75. It
 * proposes this only when that chip's share of the total weight is above 5 percent, and returns
 * null for an empty weight list or a smaller share.
 */
using System.Collections.Generic;
using System.Linq;

using Match3Engine.Analyzing.Commands;

namespace Match3Engine.Analyzing.Patterns
{
    public class CorrectBerryMinWeightPattern : IPattern<ISolution>
    {
        public CorrectBerryMinWeightPattern()
        {
        }

        public ISolution Match()
        {
            ISolution result;

            System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<int, float>> list = ChipSet.GetChipset().GetColorWeightlist();
            if (0 < list.Count)
            {
                // Sorting ascending puts the lightest chip at index 0.
                list.Sort((a, b) => a.Value.CompareTo(b.Value));

                float sum = list.Sum(x => x.Value);
                System.Collections.Generic.KeyValuePair<int, float> pair = list[0];
                float prob = pair.Value / sum;

                // With weights 1, 3 and 6 the sum is 10 and the share is 0.1. That is above 0.05,
                // so the lightest weight becomes 0.75.
                if (0.05f < prob)
                {
                    result = new CorrectBerryWeightCommand(pair.Key, 0.75f);
                }
                else
                {
                    result = null;
                }
            }
            else
            {
                result = null;
            }

            return result;
        }

        public override string ToString()
        {
            return "CorrectBerryMinWeightPattern";
        }
    }
}
