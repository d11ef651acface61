/*
 * Is told of a run-away deal bought, with price, count and product action id.
 */
namespace Match3Engine.Core.EventSystem
{
    public interface ILizzardRunAwayHandler : IEventHandler
    {
        void BuyLizzardDeal(int price, int count, int productActionId);
    }
}
