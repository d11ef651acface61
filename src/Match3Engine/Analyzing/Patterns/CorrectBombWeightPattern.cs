/*
 * Used for bomb targets, but Match applies the same rule as the minimum-weight pattern. It sorts
 * the colour weights ascending and takes the lightest one. If that weight's share of the total is
 * above 5 percent, it returns a command scaling it by 0.75; otherwise it returns null.
 */
using System.Collections.Generic;
using System.Linq;

using Match3Engine.Analyzing.Commands;

namespace Match3Engine.Analyzing.Patterns
{
    public class CorrectBombWeightPattern : IPattern<ISolution>
    {
        public CorrectBombWeightPattern()
        {
        }

        public ISolution Match()
        {
            ISolution result;

            System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<int, float>> list = ChipSet.GetChipset().GetColorWeightlist();
            if (0 < list.Count)
            {
                list.Sort((a, b) => a.Value.CompareTo(b.Value));

                float sum = list.Sum(x => x.Value);
                KeyValuePair<int, float> pair = list[0];
                float prob = pair.Value / sum;

                // Weights 0.5, 4.5 and 5 give a share of exactly 0.05, which is not above the
                // bound, so no command is returned.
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
            return "CorrectBombWeightPattern";
        }
    }
}
