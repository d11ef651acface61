namespace Match3Engine.Core.EventSystem
{
    /// <summary>
    /// Marker for everything that can be registered with EventManager.
    /// </summary>
    public interface IEventHandler
    {
    }
}
