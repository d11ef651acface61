using SimpleJSON;

/// <summary>
/// An offer sold for real money as its own store product ("productKey", store id "storeKey",
/// "priceUSD"). With "previousProductKey" it stands in for that bank product in the bank.
/// </summary>
public class StoreSpecialOffer : SpecialOffer, ISpecialOfferProduct
{
    private const string NOT_USED_STORE_KEY = "NOT_USED_ON_THIS_PLATFORM";

    private string _productKey;

    private string _mobileStoreKey;

    public string PreviousProductKey { get; private set; }

    public float PriceUSD { get; private set; }

    protected override void InitByJSON(JSONNode json)
    {
        base.InitByJSON(json);
        _productKey = json["productKey"];
        _mobileStoreKey = json["storeKey"];
        PreviousProductKey = (string)json["previousProductKey"] ?? string.Empty;
        PriceUSD = json["priceUSD"].AsFloat;
    }

    public string GetProductKey()
    {
        return _productKey;
    }

    /// <summary>
    /// The offer's store id, or NOT_USED_ON_THIS_PLATFORM when it names none.
    /// </summary>
    public string GetMobileStoreKey()
    {
        return string.IsNullOrEmpty(_mobileStoreKey) ? NOT_USED_STORE_KEY : _mobileStoreKey;
    }

    /// <summary>
    /// A one-time offer is gone once its product is in the purchase history.
    /// </summary>
    public override bool IsAvailableOnLocation(SpecialOfferLocation location)
    {
        if (!base.IsAvailableOnLocation(location))
        {
            return false;
        }
        if (OneTimePurchase)
        {
            IAPProduct product = GetProduct();
            if (product != null && Assets.Scripts.Core.StorageController.Instance.IAPHistory.IsProductPurchased(product))
            {
                return false;
            }
        }
        return true;
    }

    public override void Use()
    {
        IAPProduct product = GetProduct();
        if (product == null)
        {
            UnityEngine.Debug.LogWarningFormat("No store product {0} for offer {1}", _productKey, Id);
            return;
        }
        IapController.Instance.BuyProductID(product);
    }

    /// <summary>
    /// The replaced bank product's price, or without one the offer price before the discount.
    /// </summary>
    public override string GetLocalizedOldPriceText()
    {
        IAPProduct previous = string.IsNullOrEmpty(PreviousProductKey) ? null : IapController.Instance.ProductsStorage.GetItemByProductKey(PreviousProductKey);
        if (previous != null)
        {
            return FormatPrice(previous.GetPrice(), previous.GetCurrency());
        }
        IAPProduct product = GetProduct();
        float price = product != null ? product.GetPrice() : PriceUSD;
        string currency = product != null ? product.GetCurrency() : "USD";
        return FormatPrice(Percent > 0 && Percent < 100 ? price * 100f / (100 - Percent) : price, currency);
    }

    public override string GetLocalizedNewPriceText()
    {
        IAPProduct product = GetProduct();
        return product != null ? FormatPrice(product.GetPrice(), product.GetCurrency()) : FormatPrice(PriceUSD, "USD");
    }

    private IAPProduct GetProduct()
    {
        return IapController.Instance.ProductsStorage.GetItemByProductKey(_productKey);
    }

    /// <summary>
    /// For example 4.99 and "USD" give "4.99 USD".
    /// </summary>
    public static string FormatPrice(float price, string currency)
    {
        return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.00} {1}", price, currency);
    }
}
