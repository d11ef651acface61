/*
 * Base for mobile-store payments on Unity IAP. It registers each IAPMobileProduct with its iOS and
 * Google Play ids, starts purchases and handles store callbacks. ProcessPurchase skips repeated
 * receipts, gets a payload from the subclass, builds deposit data and queues it. ValidateNext
 * sends queued items to the game server one at a time. On server success the product is granted
 * and confirmed with the store, a server error requeues the item, and a failure refuses it.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core;
using Match3Engine.Core.EventSystem;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Purchasing;

public abstract class MobileStorePaymentSystem : IPaymentSystem, IStoreListener
{
	/// <summary>
	/// Static, so the controller and extensions set by OnInitialized are shared by every instance;
	/// IsInitialized needs both.
	/// </summary>
	protected static IStoreController _mStoreController;                          // The UnityPurchasing method controller
	protected static IExtensionProvider _mStoreExtensionProvider;                // The store-specific Purchasing subsystems
	protected Dictionary<string, Product> _mobileProducts = new Dictionary<string, Product>();
	/// <summary>
	/// Items waiting for server validation, taken in order. A server error puts an item back at the
	/// tail.
	/// </summary>
	protected Queue<IAPPendingItem> _pendingItems = new Queue<IAPPendingItem>();
	protected bool _isProductsInitialized;
	protected IapController _iapController;
	protected bool _isPurchasesRestored;
	/// <summary>
	/// True while one validation request is in flight; ValidateNext does nothing then, so requests
	/// go out one at a time.
	/// </summary>
	protected bool _isValidatingNow;

	/// <summary>
	/// Receipts already handled. Entries are only added, never removed.
	/// </summary>
	private List<string> receivedReceipts = new List<string>();

	protected abstract string GetPayload(string receiptString);
	protected abstract string GetPlatformName();
	public abstract int GetPaymentMethodId();

	/// <summary>
	/// Called after each enqueue and after each successful validation. After Error or Failed the
	/// callback does not call it, so the queue waits for the next ProcessPurchase or an outside
	/// call.
	/// </summary>
	public void ValidateNext()
	{
		if (_isValidatingNow)
		{
			return;
		}
		if (_pendingItems.Count > 0)
		{
			IAPPendingItem item = _pendingItems.Dequeue();
			ValidatePendingItem(item);
		}
	}

	/// <summary>
	/// Stores the controller even when already initialized. Products that are not IAPMobileProduct
	/// are not registered. UnityPurchasing.Initialize answers through OnInitialized or
	/// OnInitializeFailed on this object.
	/// </summary>
	public void InitializePaymentSystem(IapController iapController)
	{
		_iapController = iapController;
		if (IsInitialized())
		{
			return;
		}
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		foreach (IAPProduct iapProduct in _iapController.ProductsStorage.GetProducts())
		{
			var product = iapProduct as IAPMobileProduct;
			if (product != null)
			{
				builder.AddProduct(product.Key, product.ProductType, new IDs
				{
					{product.IOSKey, AppleAppStore.Name},
					{product.GPKey, GooglePlay.Name}
				});
			}
		}
		UnityPurchasing.Initialize(this, builder);
	}

	public bool IsInitialized()
	{
		return _mStoreController != null && _mStoreExtensionProvider != null;
	}

	public void BuyProduct(IAPProduct iapProduct)
	{
		string key = iapProduct.Key;
		try
		{
			if (IsInitialized())
			{
				// Opens the wait window and reports SendTransaction before initiating.
				// OnPurchaseFailed or the validation callback closes the window.
				Product product = _mStoreController.products.WithID(key);
				if (product != null && product.availableToPurchase)
				{
					var r = MonoSingleton<UIMainController>.Instance.GetWindow("WaitBackground");
					r.OpenWindow();
					Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
					EventManager.Notify<IAP.IPaymentHandler>(x => x.SendTransaction(iapProduct));
					_mStoreController.InitiatePurchase(product);
				}
				else
				{
					Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
				}
			}
			else
			{
				Debug.Log("BuyProductID FAIL. Not initialized.");
			}
		}
		catch (Exception e)
		{
			// Failures are only logged; no ResultTransaction event is sent from here.
			Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
		}
	}

	public bool IsRestorePurchasesRequired()
	{
		return false;
	}

	/// <summary>
	/// Works only on iOS and macOS players. The callback just closes the wait window, since
	/// restored purchases come back through ProcessPurchase.
	/// </summary>
	public void RestorePurchases()
	{
		if (!IsInitialized())
		{
			Debug.Log("RestorePurchases FAIL. Not initialized.");
			return;
		}
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
		{
			var r = MonoSingleton<UIMainController>.Instance.GetWindow("WaitBackground");
			r.OpenWindow();
			Debug.Log("RestorePurchases started ...");
			IAppleExtensions apple = _mStoreExtensionProvider.GetExtension<IAppleExtensions>();
			apple.RestoreTransactions(delegate (bool result)
			{
				r.CloseWindow();
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		}
		else
		{
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}

	public IAPProduct CreateProductByStoreData(JSONNode jsonClass)
	{
		return new IAPMobileProduct(jsonClass);
	}

	public IAPProduct CreateProductBySpecialOffer(ISpecialOfferProduct specialOfferProduct)
	{
		return new IAPMobileProduct(specialOfferProduct);
	}

	/// <summary>
	/// Links each purchasable store product to its IAPMobileProduct so prices can be read, then
	/// tells the controller the system is ready.
	/// </summary>
	public virtual void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		if (ResourceManager.GetGeneralSettings().DebugMode)
		{
			Debug.Log("OnInitialized: PASS");
		}
		_mStoreController = controller;
		_mStoreExtensionProvider = extensions;
		foreach (var prod in controller.products.all)
		{
			if (prod.availableToPurchase)
			{
				string key = prod.definition.id;
				var iapProduct = _iapController.ProductsStorage.GetItemByProductKey(key) as IAPMobileProduct;
				if (iapProduct != null)
				{
					iapProduct.MobileProductData = prod;
				}
			}
		}
		_iapController.OnPaymentSystemInitialized();
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
	}

	/// <summary>
	/// UserCancelled is reported as Canceled, and every other reason as Failed.
	/// </summary>
	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		var r = MonoSingleton<UIMainController>.Instance.GetWindow("WaitBackground");
		r.CloseWindow();
		IAPProduct iapProduct = _iapController.ProductsStorage.GetItemByProductKey(product.definition.id);
		EventManager.Notify<IAP.IPaymentHandler>(x => 
			x.ResultTransaction(iapProduct
				, failureReason == PurchaseFailureReason.UserCancelled ? TXN_RESULT.Canceled : TXN_RESULT.Failed
				, product.definition.id
				, string.Empty
				, false));

		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
	}

	/// <summary>
	/// A repeated receipt returns Complete without queueing. A null payload returns Pending and
	/// queues nothing. Otherwise the item is queued and Complete is returned at once, while
	/// granting waits for the server callback in ValidatePendingItem.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		string receipt = args.purchasedProduct.receipt;
		if (receivedReceipts.Contains(receipt))
		{
			// This fires on MacOs because payment is successful and store callback is executed twice over and over.
			return PurchaseProcessingResult.Complete;
		}
		receivedReceipts.Add(args.purchasedProduct.receipt);

		string payload = GetPayload(args.purchasedProduct.receipt);
		if (payload == null)
		{
			Debug.LogErrorFormat("Purchase invalid. The client tries to deceive or something does wrong");
			return PurchaseProcessingResult.Pending;
		}

		DepositDTO depositData = CreateDepositDTO(args.purchasedProduct, payload);

		_pendingItems.Enqueue(new IAPPendingItem {Product = args.purchasedProduct, Payload = payload, DepositData = depositData});
		ValidateNext();

		// Pending is reported only when the store gave a transaction id.
		if (!string.IsNullOrEmpty(args.purchasedProduct.transactionID))
		{
			IAPProduct iapProduct = _iapController.ProductsStorage.GetItemByProductKey(args.purchasedProduct.definition.id);
			EventManager.Notify<IAP.IPaymentHandler>(x =>
				x.ResultTransaction(iapProduct
					, TXN_RESULT.Pending
					, args.purchasedProduct.definition.id
					, args.purchasedProduct.transactionID
					, false));
		}
		return PurchaseProcessingResult.Complete;
	}

	/// <summary>
	/// gold is 0 when the product is not in storage. amount converts the store's decimal localized
	/// price to float.
	/// </summary>
	protected DepositDTO CreateDepositDTO(Product product, string payload)
	{
		var p = _iapController.ProductsStorage.GetItemByProductKey(product.definition.id);

		DepositDTO depositDto = new DepositDTO();
		depositDto.level = StorageController.Instance.Progress.Match3Level;
		depositDto.platform = GetPlatformName();
		depositDto.receipt = payload;
		depositDto.gold = p == null ? 0 : p.GetTotalCoinsValue();
		depositDto.iso = product.metadata.isoCurrencyCode;
		depositDto.amount = Convert.ToSingle(product.metadata.localizedPrice);

		return depositDto;
	}

	/// <summary>
	/// Reports Authorized with the test flag set for SuccessTest or any non-Production environment,
	/// then confirms the pending purchase with the store. An unknown product returns before
	/// granting or confirming.
	/// </summary>
	private void ConfirmPurchase(Product product, bool test = false)
	{
		IAPProduct iapProduct = _iapController.ProductsStorage.GetItemByProductKey(product.definition.id);
		if (iapProduct == null)
		{
			Debug.Log("There is no product in productStorage: " + product.definition.storeSpecificId);
			return;
		}
		_iapController.OnProductPurchased(iapProduct, product.definition.id, product.transactionID);
		EventManager.Notify<IAP.IPaymentHandler>(x =>
			x.ResultTransaction(iapProduct
				, TXN_RESULT.Authorized
				, product.definition.id
				, product.transactionID
				, test || ResourceManager.GetGeneralSettings().environment != GeneralSettings.Environment.Production));

		_mStoreController.ConfirmPendingPurchase(product);
	}

	/// <summary>
	/// Reports Refused without granting, without confirming with the store and without starting the
	/// next validation.
	/// </summary>
	private void RefusePurchase(Product product)
	{
		IAPProduct iapProduct = _iapController.ProductsStorage.GetItemByProductKey(product.definition.id);
		EventManager.Notify<IAP.IPaymentHandler>(x =>
			x.ResultTransaction(iapProduct
				, TXN_RESULT.Refused
				, product.definition.id
				, product.transactionID
				, false));
	}

	/// <summary>
	/// The flag is cleared in the callback before the switch, so the ValidateNext call in the
	/// success branch can start the next item.
	/// </summary>
	private void ValidatePendingItem(IAPPendingItem item)
	{
		_isValidatingNow = true;
		GameServer.Instance.ValidatePurchase(item.DepositData, delegate (ValidationResult res)
		{
			_isValidatingNow = false;
			var r = MonoSingleton<UIMainController>.Instance.GetWindow("WaitBackground");
			r.CloseWindow();
			switch (res)
			{
				case ValidationResult.Success:
				case ValidationResult.SuccessTest:
					ConfirmPurchase(item.Product, res == ValidationResult.SuccessTest);
					ValidateNext();
					break;
				case ValidationResult.Error:
					_pendingItems.Enqueue(item);
					break;
				case ValidationResult.Failed:
					RefusePurchase(item.Product);
					break;
			}
		});
	}
}
