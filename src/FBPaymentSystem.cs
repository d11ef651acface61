/*
 * Runs Facebook canvas purchases. BuyProduct opens the pay dialog, but it only reports Pending,
 * Canceled or Error and asks the server to check three times. Items are granted later, when check
 * results reach CheckPaymentsOnServer. That method grants each completed payment id once, using
 * the _payments dictionary to skip ids it has already seen. GetConsumedOnClientPaymentIds and
 * OnPaymentsConsumedOnServer then move those records from ConsumedOnClient through
 * WaitingForServer to ConsumedOnServer.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core;
using Match3Engine.Core.EventSystem;
using Facebook.Unity;
using SimpleJSON;
using UnityEngine;

public class FBPaymentSystem : IPaymentSystem
{
	private IapController _iapController;
	/// <summary>
	/// Payment records keyed by Facebook payment id. A key, once added, is never removed, so an id
	/// already here is never granted again.
	/// </summary>
	private Dictionary<string, FBPayment> _payments = new Dictionary<string, FBPayment>();


	/// <summary>
	/// There is no store to set up, so it stores the controller and reports initialization at once;
	/// IsInitialized is true from then on.
	/// </summary>
	public void InitializePaymentSystem(IapController iapController)
	{
		_iapController = iapController;
		_iapController.OnPaymentSystemInitialized();
	}

	public bool IsInitialized()
	{
		return _iapController != null;
	}

	public void BuyProduct(IAPProduct iapProduct)
	{
		var fbProduct = iapProduct as FBProduct;
		// iapProduct must be an FBProduct. The page URL is the base URL plus "fb/", the FBKey and
		// ".html", and GetProductIdFromUrl turns that back into the key.
		string productUrl = ConstantsNetwork.GetBaseURL() + "fb/" + fbProduct.FBKey + ".html";

		EventManager.Notify<IAP.IPaymentHandler>(x => x.SendTransaction(iapProduct));
		FB.Canvas.Pay(productUrl, "purchaseitem", 1, null, null, null, null, null, delegate(IPayResult result)
		{
			if (ResourceManager.GetGeneralSettings().DebugMode)
			{
				Debug.Log("PAYMENT ERROR INFO = " + result.Cancelled + " " + (result.Error ?? "null") + " " + result.ErrorCode);
				Debug.Log(result.RawResult);
			}

			// Here we get request 3 times, because server can be busy
			GameServer.Instance.DelayedCheck(1.0f);
			GameServer.Instance.DelayedCheck(2.0f);
			GameServer.Instance.DelayedCheck(3.0f);
			// Error is checked before Cancelled. A successful dialog only yields a Pending event;
			// goods are granted when a later check reaches CheckPaymentsOnServer.
			if (result.Error != null)
			{
				EventManager.Notify<IAP.IPaymentHandler>(x =>
					x.ResultTransaction(iapProduct, TXN_RESULT.Error, iapProduct.Key, string.Empty, false));
			}
			else if (result.Cancelled)
			{
				EventManager.Notify<IAP.IPaymentHandler>(x =>
					x.ResultTransaction(iapProduct, TXN_RESULT.Canceled, iapProduct.Key, string.Empty, false));
			}
			else
			{
				string resultString;
				// If there is no payment_id, no Pending event is sent, but the thank-you window
				// still opens.
				if (Facebook.Unity.Utilities.TryGetValue(result.ResultDictionary, "payment_id", out resultString))
				{
					EventManager.Notify<IAP.IPaymentHandler>(x =>
						x.ResultTransaction(iapProduct, TXN_RESULT.Pending, iapProduct.Key, resultString, false));
				}

				_iapController.ShowThankForPurchaseWindow();
			}
		});
	}

	/// <summary>
	/// Fixed id of the Facebook payment method.
	/// </summary>
	public int GetPaymentMethodId()
	{
		return 1;
	}

	/// <summary>
	/// This is a lazy iterator, so statuses change only as the caller enumerates. Each yielded
	/// payment is set to WaitingForServer, and ids that are already waiting are yielded again until
	/// OnPaymentsConsumedOnServer marks them.
	/// </summary>
	public IEnumerable<string> GetConsumedOnClientPaymentIds()
	{
		foreach (var kvp in _payments)
		{
			FBPayment payment = kvp.Value;
			if (payment.Status == FBPaymentStatus.ConsumedOnClient || payment.Status == FBPaymentStatus.WaitingForServer)
			{
				payment.Status = FBPaymentStatus.WaitingForServer;
				yield return payment.Id;
			}
		}
	}

	/// <summary>
	/// Only payments that an enumeration of GetConsumedOnClientPaymentIds has moved to
	/// WaitingForServer become ConsumedOnServer; ConsumedOnClient ones are left as they are.
	/// </summary>
	public void OnPaymentsConsumedOnServer()
	{
		foreach (var kvp in _payments)
		{
			var payment = kvp.Value;
			if (payment.Status == FBPaymentStatus.WaitingForServer)
			{
				payment.Status = FBPaymentStatus.ConsumedOnServer;
				if (ResourceManager.GetGeneralSettings().DebugMode)
				{
					Debug.LogWarningFormat("FB payment proccessed on server (id: {0})", payment.Id);
				}
			}
		}
	}

	/// <summary>
	/// Grants items for payments whose status is exactly "completed". Empty ids and ids already in
	/// _payments are skipped, so the same payment arriving in several delayed checks is granted
	/// once. Each item is granted quantity times: quantity "3" gives three OnProductPurchased
	/// calls. Progress is saved once, after the loop.
	/// </summary>
	public void CheckPaymentsOnServer(CheckResponce.PaymentsData[] paymentsData)
	{
		if (paymentsData == null)
		{
			return;
		}
		if (paymentsData.Length == 0)
		{
			return;
		}
		Debug.Log(paymentsData.Length);
		for (int i = 0; i < paymentsData.Length; i++)
		{
			CheckResponce.PaymentsData payment = paymentsData[i];
			if (string.Compare(payment.status, "completed") != 0)
			{
				continue;
			}
			string paymentId = payment.id;
			bool isNewPayment = !string.IsNullOrEmpty(paymentId) && AddPayment(paymentId);
			if (!isNewPayment)
			{
				continue;
			}
			bool testing = payment.test == 1;
			foreach (var item in payment.items)
			{
				string url = item.product;
				string itemIdStr = GetProductIdFromUrl(url);
				string quantity = item.quantity;
				// A non-numeric quantity throws here, after the payment id has already been
				// recorded by AddPayment.
				int itemQuantity = Int32.Parse(quantity);
				FBProduct fbProduct = _iapController.ProductsStorage.GetFbProductByFBKey(itemIdStr);
				if (ResourceManager.GetGeneralSettings().DebugMode)
				{
					Debug.LogWarningFormat("FB payment received (id: {0}, product: {1}, quantity: {2})", itemIdStr, fbProduct, itemQuantity);
				}
				for(int j = 0; j < itemQuantity; ++j)
				{
					OnProductPurchased(fbProduct, paymentId, testing);
				}
			}
		}
		StorageController.Instance.SaveAll(false);
	}

	/// <summary>
	/// Same flow as the typed overload, but it reads SimpleJSON nodes and gets the quantity with
	/// AsInt instead of Int32.Parse.
	/// </summary>
	public void CheckPaymentsOnServer(JSONArray paymentsData)
	{
		if (paymentsData == null)
		{
			return;
		}
		if (paymentsData.Count == 0)
		{
			return;
		}
		Debug.Log(paymentsData.Count);
		for (int i = 0; i < paymentsData.Count; i++)
		{
			if (string.Compare(paymentsData[i]["status"], "completed") != 0)
			{
				continue;
			}
			string paymentId = paymentsData[i]["id"];
			bool isNewPayment = !string.IsNullOrEmpty(paymentId) && AddPayment(paymentId);
			if (!isNewPayment)
			{
				continue;
			}
			bool testing = paymentsData[i]["test"].AsInt == 1;
			JSONArray items = paymentsData[i]["items"].AsArray;
			for (int j = 0; j < items.Count; ++j)
			{
				string url = items[j]["product"];
				string itemIdStr = GetProductIdFromUrl(url);
				int itemQuantity = items[j]["quantity"].AsInt;
				FBProduct fbProduct = _iapController.ProductsStorage.GetFbProductByFBKey(itemIdStr);
				if (ResourceManager.GetGeneralSettings().DebugMode)
				{
					Debug.LogWarningFormat("FB payment received (id: {0}, product: {1}, quantity: {2})", itemIdStr, fbProduct, itemQuantity);
				}
				for(int k = 0; k < itemQuantity; ++k)
				{
					OnProductPurchased(fbProduct, paymentId, testing);
				}
			}
		}
		StorageController.Instance.SaveAll(false);
	}

	/// <summary>
	/// Grants through the controller and reports Authorized, except for a test payment in the
	/// Production environment. Only non-test payments are logged to Facebook analytics.
	/// </summary>
	private void OnProductPurchased(IAPProduct iapProduct, string paymentId, bool testing)
	{
		_iapController.OnProductPurchased(iapProduct, iapProduct.Key, paymentId);
		if (!testing || ResourceManager.GetGeneralSettings().environment != GeneralSettings.Environment.Production)
		{
			EventManager.Notify<IAP.IPaymentHandler>(x =>
				x.ResultTransaction(iapProduct, TXN_RESULT.Authorized, iapProduct.Key, paymentId, testing));
		}

		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add("fb_level", StorageController.Instance.Progress.Match3Level);
		parameters.Add("itemId", iapProduct.Key);

		if (!testing)
		{
			FB.LogPurchase(iapProduct.PriceUSD, "USD", parameters);

			try
			{
				// The event name ends with the key's last character, so key "pack_3" gives
				// "purchased_coint_pack_3". Any exception here is swallowed and cannot stop the
				// remaining grants in the check loop.
				string nums = iapProduct.Key.Substring(iapProduct.Key.Length - 1, 1);
				string key = "purchased_coint_pack_" + nums;
				Dictionary<string, object> parameters2 = parameters;
				FB.LogAppEvent(key, null, parameters2);
			}
			catch
			{
			}
		}
	}

	/// <summary>
	/// Removes every ".html" and returns the text after the last '/': ".../fb/gems_10.html" gives
	/// "gems_10". A string with no '/' is returned whole.
	/// </summary>
	private string GetProductIdFromUrl(string url)
	{
		url = url.Replace(".html", string.Empty);
		string[] splittedUrlParts = url.Split('/');
		return splittedUrlParts[splittedUrlParts.Length - 1];
	}

	/// <summary>
	/// Facebook purchases need no restore, so RestorePurchases does nothing.
	/// </summary>
	public bool IsRestorePurchasesRequired()
	{
		return false;
	}

	public void RestorePurchases()
	{
	}

	public IAPProduct CreateProductByStoreData(JSONNode jsonClass)
	{
		return new FBProduct(jsonClass);
	}

	public IAPProduct CreateProductBySpecialOffer(ISpecialOfferProduct specialOfferProduct)
	{
		return new FBProduct(specialOfferProduct);
	}

	/// <summary>
	/// Records a new id as ConsumedOnClient and returns true. A known id returns false, which is
	/// how duplicates are kept from being granted twice.
	/// </summary>
	private bool AddPayment(string id)
	{
		if (!_payments.ContainsKey(id))
		{
			_payments.Add(id, new FBPayment(id));
			_payments[id].Status = FBPaymentStatus.ConsumedOnClient;
			return true;
		}
		return false;
	}
}
