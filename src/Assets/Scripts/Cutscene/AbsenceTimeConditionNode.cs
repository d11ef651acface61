/*
 * Condition that holds while the absence time in minutes lies inside the inclusive range
 * minAbsenceTime to maxAbsenceTime. With min 30 and max 60, both 30 and 60 pass but 61 fails.
 */
using Assets.Scripts.Cutscene;

namespace Assets.Scripts.Cutscene
{
    [NodeGroup("Old")]
    internal class AbsenceTimeConditionNode : ConditionNode
    {
        public int minAbsenceTime;
        public int maxAbsenceTime;

        public override void Update()
        {
            _state = GameController.Instance.AbsenceTimeInMinutes >= this.minAbsenceTime &&
                     !(GameController.Instance.AbsenceTimeInMinutes > this.maxAbsenceTime);
        }
    }
}
