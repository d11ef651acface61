using UnityEngine.Purchasing;

/// <summary>
/// Apple App Store. The payload sent for validation is the store's receipt data. Purchases started
/// from the App Store page before the game ran are kept by IAPPromotedInitializer and validated by
/// ProcessPromotedPurchases.
/// </summary>
public class AppStorePaymentSystem : MobileStorePaymentSystem
{
    private const int PAYMENT_METHOD_ID = 3;

    protected override string GetPayload(string receiptString)
    {
        if (string.IsNullOrEmpty(receiptString))
        {
            return null;
        }
        AppStoreReceipt receipt = new AppStoreReceipt(receiptString);
        return string.IsNullOrEmpty(receipt.Payload) ? null : receipt.Payload;
    }

    protected override string GetPlatformName()
    {
        return "ios";
    }

    public override int GetPaymentMethodId()
    {
        return PAYMENT_METHOD_ID;
    }

    /// <summary>
    /// Queues every cached promoted purchase for validation, then clears the cache. Purchases whose
    /// receipt gives no payload are dropped.
    /// </summary>
    public void ProcessPromotedPurchases()
    {
        IAPPromotedStoreListener listener = IAPPromotedInitializer.listener;
        if (listener == null)
        {
            return;
        }
        foreach (Product product in listener.cachedPromotedIAPs)
        {
            string payload = GetPayload(product.receipt);
            if (payload == null)
            {
                continue;
            }
            _pendingItems.Enqueue(new IAPPendingItem { Product = product, Payload = payload, DepositData = CreateDepositDTO(product, payload) });
        }
        listener.cachedPromotedIAPs.Clear();
        ValidateNext();
    }
}
