/*
 * Receives booster uses and purchases, each with its type and count.
 */
namespace Match3Engine.Core.EventSystem
{
    public interface IBoosterHandler : IEventHandler
    {
        void UseBooster(BoosterType type, int count);

        void BuyBooster(BoosterType type, int count);
    }
}
