namespace Assets.Scripts.Cutscene
{
    public interface IActionsContainer
    {
        /// <summary>
        /// Queues the container's actions on the stage.
        /// </summary>
        void SetActions(ActionStage stage);
    }
}
