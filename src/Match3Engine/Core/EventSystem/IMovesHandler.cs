/*
 * Is told of a moves deal bought, with price, count and product action id.
 */
namespace Match3Engine.Core.EventSystem
{
    public interface IMovesHandler : IEventHandler
    {
        void BuyMovesDeal(int price, int count, int productActionId);
    }
}
