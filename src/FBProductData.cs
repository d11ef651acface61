/*
 * Pairs a product's local store data with the Unity IAP product, attached later, to read the
 * localized price and currency. StoreProductData carries the keys, product type, rewards and
 * price.
 */
using SimpleJSON;
using UnityEngine;
using UnityEngine.Purchasing;

public class ProductItem
{
	private Product _mobileProductData;
	private StoreProductData _localProductData;

	public ProductItem(StoreProductData localProductData)
	{
		_localProductData = localProductData;
	}

	public Product MobileProductData
	{
		set { _mobileProductData = value; }
	}

	public StoreProductData LocalProductData
	{
		get { return _localProductData; }
	}

	/// <summary>
	/// MobileProductData must be set before this and GetCurrency are called, since both read that
	/// product's metadata.
	/// </summary>
	public string GetPrice()
	{
		return  _mobileProductData.metadata.localizedPrice.ToString();
	}

	public string GetCurrency()
	{
		return _mobileProductData.metadata.isoCurrencyCode;
	}
}

public class StoreProductData
{
	public string ProductKey;
	public string GpKey;
	public string IosKey;
	public ProductType ProductType;
	public RewardsList RewardsList;
	public float Price;
}
