/*
 * Wraps one pack of a combined offer. The constructor reads the pack's own fields from JSON once,
 * while the version, expiry and timing are read live from the parent offer each time they are
 * asked for. Prices, currency, the purchase check and buying all go through the store product
 * found by the pack's product key in the IAP controller's storage. When no such product is loaded,
 * the price falls back to the JSON USD price and the currency to "USD".
 */
using SimpleJSON;

/// <summary>
/// One store product inside a combined offer, read from an entry of the offer's "packs" array
/// ("id", "productKey", "storeKey", "priceUSD", "percent", "previousProductKey", "rewards"). Its
/// timing and version are the combined offer's.
/// </summary>
public class StoreSpecialOfferMiniPack : ISpecialOffer, ISpecialOfferProduct
{
    /// <summary>
    /// GetMobileStoreKey returns this constant when the pack's store key is null or empty.
    /// </summary>
    private const string NOT_USED_STORE_KEY = "NOT_USED_ON_THIS_PLATFORM";

    /// <summary>
    /// Set once in the constructor and never replaced; OfferVersion, Expired, IsTimedOffer and
    /// GetSecondsLeft all forward to it.
    /// </summary>
    private readonly CombinedSpecialOffer _parent;

    private readonly string _productKey;

    private readonly string _mobileStoreKey;

    public string Id { get; private set; }

    public RewardsList RewardsList { get; private set; }

    public int Percent { get; private set; }

    public string PreviousProductKey { get; private set; }

    public float PriceUSD { get; private set; }

    public int OfferVersion
    {
        get { return _parent.OfferVersion; }
    }

    public bool Expired
    {
        get { return _parent.Expired; }
    }

    public StoreSpecialOfferMiniPack(CombinedSpecialOffer parent, JSONNode json)
    {
        _parent = parent;
        Id = json["id"];
        _productKey = json["productKey"];
        _mobileStoreKey = json["storeKey"];
        PriceUSD = json["priceUSD"].AsFloat;
        Percent = json["percent"].AsInt;
        // A null previous key is stored as empty, which GetOldPrice reads as having no replaced
        // product.
        PreviousProductKey = (string)json["previousProductKey"] ?? string.Empty;
        RewardsList = new RewardsList(json["rewards"].AsArray);
    }

    public string GetProductKey()
    {
        return _productKey;
    }

    public string GetMobileStoreKey()
    {
        return string.IsNullOrEmpty(_mobileStoreKey) ? NOT_USED_STORE_KEY : _mobileStoreKey;
    }

    public bool IsTimedOffer()
    {
        return _parent.IsTimedOffer();
    }

    public int GetSecondsLeft()
    {
        return _parent.GetSecondsLeft();
    }

    public bool IsPurchased()
    {
        IAPProduct product = GetProduct();
        // A product key that is not in storage counts as not purchased.
        return product != null && Assets.Scripts.Core.StorageController.Instance.IAPHistory.IsProductPurchased(product);
    }

    public void Use()
    {
        IAPProduct product = GetProduct();
        // Without a loaded product, the call does nothing.
        if (product != null)
        {
            IapController.Instance.BuyProductID(product);
        }
    }

    public string GetLocalizedOldPriceText()
    {
        return StoreSpecialOffer.FormatPrice(GetOldPrice(), GetCurrency());
    }

    public string GetLocalizedNewPriceText()
    {
        return StoreSpecialOffer.FormatPrice(GetNewPrice(), GetCurrency());
    }

    /// <summary>
    /// The replaced product's price, or without one the price before the discount.
    /// </summary>
    public float GetOldPrice()
    {
        // The storage lookup runs only for a non-empty key.
        IAPProduct previous = string.IsNullOrEmpty(PreviousProductKey) ? null : IapController.Instance.ProductsStorage.GetItemByProductKey(PreviousProductKey);
        if (previous != null)
        {
            return previous.GetPrice();
        }
        float price = GetNewPrice();
        // This undoes the discount: a new price of 8 at Percent 20 gives 8 * 100 / 80 = 10. A
        // Percent of 0, or of 100 or more, returns the new price unchanged, so 100 never divides
        // by zero.
        return Percent > 0 && Percent < 100 ? price * 100f / (100 - Percent) : price;
    }

    public float GetNewPrice()
    {
        IAPProduct product = GetProduct();
        // The fallback pairs with GetCurrency's "USD", so the price and its currency stay
        // consistent.
        return product != null ? product.GetPrice() : PriceUSD;
    }

    public string GetCurrency()
    {
        IAPProduct product = GetProduct();
        return product != null ? product.GetCurrency() : "USD";
    }

    private IAPProduct GetProduct()
    {
        return IapController.Instance.ProductsStorage.GetItemByProductKey(_productKey);
    }
}
