using SimpleJSON;

/// <summary>
/// Google Play. The purchase payload sent for validation is the store's payload: a JSON object
/// holding the purchase data ("json") and its signature ("signature").
/// </summary>
public class GoogleSStorePaymentSystem : MobileStorePaymentSystem
{
    private const int PAYMENT_METHOD_ID = 2;

    /// <summary>
    /// Null when the receipt carries no signed purchase, so the purchase is not validated.
    /// </summary>
    protected override string GetPayload(string receiptString)
    {
        if (string.IsNullOrEmpty(receiptString))
        {
            return null;
        }
        AppStoreReceipt receipt = new AppStoreReceipt(receiptString);
        if (string.IsNullOrEmpty(receipt.Payload))
        {
            return null;
        }
        JSONNode payload;
        try
        {
            payload = JSONNode.Parse(receipt.Payload);
        }
        catch (System.FormatException)
        {
            return null;
        }
        if (payload == null || payload.AsObject == null)
        {
            return null;
        }
        if (string.IsNullOrEmpty(payload["json"]) || string.IsNullOrEmpty(payload["signature"]))
        {
            return null;
        }
        return receipt.Payload;
    }

    protected override string GetPlatformName()
    {
        return "android";
    }

    public override int GetPaymentMethodId()
    {
        return PAYMENT_METHOD_ID;
    }
}
