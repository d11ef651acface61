/*
 * Reads the promoted products from bundled product data, registers them with Unity IAP before the
 * first scene loads, and handles the store's callbacks. When initialization succeeds, each
 * promoted entry gets its matching store Product. Each purchase that arrives is logged, cached in
 * cachedPromotedIAPs and left pending.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core;
using Assets.Scripts.Server;
using Facebook.Unity;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPPromotedStoreListener : IStoreListener
{
	private IStoreController m_controller;
	private IAppleExtensions m_extension;
	/// <summary>
	/// Filled only by ProcessPurchase, one entry per purchase event, so it holds purchases that are
	/// still pending.
	/// </summary>
	public List<Product> cachedPromotedIAPs = new List<Product>();
	private List<IAPMobileProduct> promotedMobileIAPs = new List<IAPMobileProduct>();

	public IAPPromotedStoreListener()
	{
		// Must run before the builder loop, because the loop registers only what ReadPromoted put
		// into promotedMobileIAPs.
		ReadPromoted();
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		foreach (var prod in promotedMobileIAPs)
		{
			// Registers one generic Key that maps to a separate App Store ID and Google Play ID.
			builder.AddProduct(prod.Key, prod.ProductType, new IDs
			{
				{prod.IOSKey, AppleAppStore.Name},
				{prod.GPKey, GooglePlay.Name}
			});
		}
		UnityPurchasing.Initialize(this, builder);
	}

	private void ReadPromoted()
	{
		TextAsset textAsset = ResourceManager.GetProductData();
		JSONNode o = new JSONNode();
		o = JSON.Parse(textAsset.text);
		for (int i = 0; i < o["PromotedProducts"].Count; i++)
		{
			JSONClass promotedItem = o["PromotedProducts"][i].AsObject;
			IAPMobileProduct product = CreateProductByStoreData(promotedItem) as IAPMobileProduct;
			if (product != null)
			{
				promotedMobileIAPs.Add(product);
			}
		}
	}

	private IAPProduct CreateProductByStoreData(JSONNode jsonClass)
	{
		return new IAPMobileProduct(jsonClass);
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		m_controller = controller;
		m_extension = extensions.GetExtension<IAppleExtensions>();
		// Only products the store reports as purchasable are attached, so the other entries keep
		// no MobileProductData.
		foreach (var prod in m_controller.products.all)
		{
			if (prod.availableToPurchase)
			{
				string key = prod.definition.id;
				// Matches on the generic id, which is the Key the builder registered in the
				// constructor.
				var item = promotedMobileIAPs.Find(x => x.Key == key);
				if (item != null)
				{
					item.MobileProductData = prod;
				}
			}
		}
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log(error);
	}

	public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
	{
		Debug.Log("FAILED reason: " + p.ToString());
		Debug.Log("ID: " + i.definition.id);
		Debug.Log("Key: " + i.definition.storeSpecificId);
		Debug.Log("Type: " + i.definition.type);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		Debug.Log("===================================");
		Debug.Log("PURCHASING....");
		Debug.Log("ID: " + e.purchasedProduct.definition.storeSpecificId);
		Debug.Log("Key: " + e.purchasedProduct.definition.id);
		Debug.Log("Type: " + e.purchasedProduct.definition.type);
		Debug.Log("===================================");
		cachedPromotedIAPs.Add(e.purchasedProduct);
		// Pending leaves the transaction unfinished with the store, and the product is kept in
		// cachedPromotedIAPs.
		return PurchaseProcessingResult.Pending;
	}
}

public static class IAPPromotedInitializer
{
	public static IAPPromotedStoreListener listener;

	/// <summary>
	/// BeforeSceneLoad makes the listener, and with it IAP initialization, start once at launch,
	/// before any scene.
	/// </summary>
	[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
	private static void OnRuntimeMethodLoad()
	{
		listener = new IAPPromotedStoreListener();
	}
}
