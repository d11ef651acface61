/*
 * Condition that is true while DateTimeUtils reports the configured time of day.
 */
namespace Assets.Scripts.Cutscene
{
    [NodeGroup("Old")]
    internal class TimeOfDayConditionNode : ConditionNode
    {
        public TimeOfDay timeOfDay;

        public override void Update()
        {
            _state = DateTimeUtils.IsTimeOfDay(this.timeOfDay);
        }
    }
}
