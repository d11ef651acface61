/// <summary>
/// An offer sold for real money. The payment system turns it into an IAPProduct of its store.
/// </summary>
public interface ISpecialOfferProduct
{
    string Id { get; }

    RewardsList RewardsList { get; }

    int OfferVersion { get; }

    /// <summary>
    /// Bank product the offer stands in for; empty when it replaces none.
    /// </summary>
    string PreviousProductKey { get; }

    float PriceUSD { get; }

    string GetProductKey();

    string GetMobileStoreKey();
}
