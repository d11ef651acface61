using SimpleJSON;

/// <summary>
/// A product sold for real money: its key, the rewards it grants and its price. Products come from
/// the product files ("key", "priceUSD", "rewards") or from special offers.
/// </summary>
public abstract class IAPProduct
{
    public string Key { get; protected set; }

    public RewardsList RewardsList { get; protected set; }

    public float PriceUSD { get; protected set; }

    /// <summary>
    /// Key the purchase history records: the product key, or the offer id for an offer product.
    /// </summary>
    public string HistoryKey { get; protected set; }

    public int OfferVersion { get; protected set; }

    public bool IsOfferProduct { get; protected set; }

    public string PreviousKey { get; protected set; }

    protected IAPProduct(JSONNode jsonClass)
    {
        Key = jsonClass["key"];
        PriceUSD = jsonClass["priceUSD"].AsFloat;
        RewardsList = new RewardsList(jsonClass["rewards"].AsArray);
        HistoryKey = Key;
        PreviousKey = string.Empty;
    }

    protected IAPProduct(ISpecialOfferProduct specialOfferProduct)
    {
        Key = specialOfferProduct.GetProductKey();
        PriceUSD = specialOfferProduct.PriceUSD;
        RewardsList = specialOfferProduct.RewardsList;
        HistoryKey = specialOfferProduct.Id;
        OfferVersion = specialOfferProduct.OfferVersion;
        PreviousKey = specialOfferProduct.PreviousProductKey;
        IsOfferProduct = true;
    }

    /// <summary>
    /// Price in GetCurrency units. Without a store price this is the USD price.
    /// </summary>
    public virtual float GetPrice()
    {
        return PriceUSD;
    }

    public virtual string GetCurrency()
    {
        return "USD";
    }

    /// <summary>
    /// Sum of the coin rewards, e.g. 500 and 100 coins give 600.
    /// </summary>
    public int GetTotalCoinsValue()
    {
        int total = 0;
        for (int i = 0; i < RewardsList.Rewards.Count; i++)
        {
            if (RewardsList.Rewards[i] is CoinsReward)
            {
                total += RewardsList.Rewards[i].GetAmount();
            }
        }
        return total;
    }

    public virtual bool IsProductInitialized()
    {
        return !string.IsNullOrEmpty(Key);
    }
}
