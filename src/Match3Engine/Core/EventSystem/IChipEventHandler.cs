/*
 * Is told about a chip when it is created or destroyed.
 */
namespace Match3Engine.Core.EventSystem
{
    public interface IChipEventHandler : IEventHandler
    {
        void OnCreated(Chip chip);

        void OnDestroyed(Chip chip);
    }
}
