/*
 * Condition that is true when the losing streak value is at least minValue.
 */
namespace Assets.Scripts.Cutscene
{
    [NodeGroup("Old")]
    internal class LosingStreakConditionNode : ConditionNode
    {
        public int minValue;

        public override void Update()
        {
            _state = GameController.Instance.GetLosingStreakValue() >= this.minValue;
        }
    }
}
