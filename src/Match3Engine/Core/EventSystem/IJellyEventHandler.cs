namespace Match3Engine.Core.EventSystem
{
    /// <summary>
    /// Told whenever a chip leaves a slot by being destroyed, so ground under it can react.
    /// </summary>
    public interface IJellyEventHandler : IEventHandler
    {
        void OnChipDestroy(Slot slot);
    }
}
