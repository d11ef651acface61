namespace IAP
{
    /// <summary>
    /// Listener of the store transactions, notified through the EventManager.
    /// </summary>
    public interface IPaymentHandler : Match3Engine.Core.EventSystem.IEventHandler
    {
        void SendTransaction(IAPProduct iapProduct);

        void ResultTransaction(IAPProduct iapProduct, TXN_RESULT result, string purchaseName, string paymentId, bool test = false);

        void ResultTransactionProductMovements(IAPProduct iapProduct, RewardsList rewards, int movementSourceTypeId, string movementSourceId);
    }
}
