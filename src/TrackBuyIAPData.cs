/// <summary>
/// A real-money purchase: the product, its price in USD and the purchase's transaction id.
/// </summary>
public class TrackBuyIAPData
{
    public IAPProduct iapProduct;
    public float price;
    public string transactionId;
}
