/*
 * Condition that is true when the winning streak value is at least minValue.
 */
namespace Assets.Scripts.Cutscene
{
    [NodeGroup("Old")]
    internal class WinningStreakConditionNode : ConditionNode
    {
        public int minValue;

        public override void Update()
        {
            _state = GameController.Instance.GetWinningStreakValue() >= this.minValue;
        }
    }
}
