/*
 * Pairs a target chip id with a prepared solution. Match returns a clone of that solution only
 * while the current chipset contains the target, and null otherwise. Each caller therefore gets
 * its own command instance, and the stored template is not handed out.
 */
using Match3Engine.Analyzing.Commands;

namespace Match3Engine.Analyzing.Patterns
{
    public class CorrectBerryWeightPattern : IPattern<ISolution>
    {
        int _targetId;
        ISolution _solution;

        public CorrectBerryWeightPattern(int targerId, ISolution solution)
        {
            this._targetId = targerId;
            this._solution = solution;
        }

        public ISolution Match()
        {
            ISolution result;
            if (Match3Engine.ChipSet.HasChip(this._targetId))
            {
                result = this._solution.Clone();
            }
            else
            {
                result = null;
            }

            return result;
        }

        public override string ToString()
        {
            return "CorrectBerryWeightPattern";
        }
    }
}
