using System;
using SimpleJSON;
using UnityEngine.Purchasing;

/// <summary>
/// A product of the mobile stores. The store ids come from "gpKey" and "iosKey", the product type
/// from "type" (Consumable when missing). Once the store has answered, MobileProductData holds its
/// description and the price is the store's.
/// </summary>
public class IAPMobileProduct : IAPProduct
{
    public string IOSKey { get; private set; }

    public string GPKey { get; private set; }

    public ProductType ProductType { get; private set; }

    public Product MobileProductData { get; set; }

    public IAPMobileProduct(JSONNode jsonClass)
        : base(jsonClass)
    {
        GPKey = jsonClass["gpKey"];
        IOSKey = jsonClass["iosKey"];
        ProductType type;
        ProductType = Enum.TryParse((string)jsonClass["type"], true, out type) ? type : ProductType.Consumable;
    }

    public IAPMobileProduct(ISpecialOfferProduct specialOfferProduct)
        : base(specialOfferProduct)
    {
        GPKey = specialOfferProduct.GetMobileStoreKey();
        IOSKey = specialOfferProduct.GetMobileStoreKey();
        ProductType = ProductType.Consumable;
    }

    public override float GetPrice()
    {
        if (MobileProductData != null && MobileProductData.metadata != null && MobileProductData.metadata.localizedPrice > 0m)
        {
            return (float)MobileProductData.metadata.localizedPrice;
        }
        return base.GetPrice();
    }

    public override string GetCurrency()
    {
        if (MobileProductData != null && MobileProductData.metadata != null && !string.IsNullOrEmpty(MobileProductData.metadata.isoCurrencyCode))
        {
            return MobileProductData.metadata.isoCurrencyCode;
        }
        return base.GetCurrency();
    }

    public override bool IsProductInitialized()
    {
        return MobileProductData != null && base.IsProductInitialized();
    }
}
