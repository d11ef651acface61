/*
 * Receives a rocket event together with the slot it concerns.
 */
namespace Match3Engine.Core.EventSystem
{
    public interface IRocketDestroyHandler : IEventHandler
    {
        void OnRocket(Slot slot);
    }
}
