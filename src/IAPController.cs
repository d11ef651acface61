/*
 * Sets up purchasing by building a payment system, a product store and a transaction-id helper in
 * Init, then filling the store from JSON product lists. Each JSON entry is turned into a product
 * by the payment system and handed to a storage add method. InitializePaymentSystem adds
 * special-offer products and then starts the payment system, passing this controller to it. A
 * purchase runs through BuyProductID, which records analytics and hands the product to the payment
 * system. OnProductPurchased grants rewards, notifies payment handlers, saves to the server and
 * history, and refreshes offers.
 */
using System.Collections.Generic;
using Assets.Scripts.Core;
using Match3Engine.Core.EventSystem;
using DG.Tweening;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// For every platform - create specific class which inherit payment system
/// </summary>
public class IapController : MonoSingleton<IapController>
{
	#region Statics

	/// <summary>
	/// Set true only in OnPaymentSystemInitialized and never reset here, so it stays true for the
	/// rest of the run once set.
	/// </summary>
	public static bool IsInit = false;

	#endregion

	public IAPProductsStorage ProductsStorage { get; private set; }

	public IPaymentSystem PaymentSystem { get; private set; }

	// flag indicates whether initialization was attempted
	public bool IsProductsInitialized { get; private set; }

	public bool IsAdditionalProductsInitialized { get; private set; }

	public IAPInternal Internal { get; private set; }

	public int MovementSourceTypeId { get; set; }

	public string MovementSourceId { get; set; }

	public string CurrentSourceID { get; set; }

	public string CurrentSourceTypeID { get; set; }

	public IntConstant CurrentSourceIDConst { get; set; }

	public IntConstant CurrentSourceTypeIDConst { get; set; }

	/// <summary>
	/// PaymentSystem and ProductsStorage must be created before the two reads, because
	/// ReadProductsData calls PaymentSystem.CreateProductByStoreData and passes storage add
	/// methods.
	/// </summary>
	protected override void Init()
	{
		base.Init();

        Internal = new IAPInternal();
        PaymentSystem = new GoogleSStorePaymentSystem();
		ProductsStorage = new IAPProductsStorage();
		ReadBankProducts();
		ReadNewBankProducts();
	}

	/// <summary>
	/// Special offers are read here rather than in Init. Each call adds them to storage again,
	/// including repeated calls from TryInitializePaymentSystem.
	/// </summary>
	public void InitializePaymentSystem()
	{
        ReadSpecialOffers();
		PaymentSystem.InitializePaymentSystem(this);
	}

	private void ReadBankProducts()
	{
        TextAsset productData = ResourceManager.GetProductData();
		ReadProductsData(productData.text, ProductsStorage.AddBankProduct);
		IsProductsInitialized = true;
	}

	/// <summary>
	/// Same as ReadBankProducts but fills the separate new-bank list and sets the same
	/// IsProductsInitialized flag.
	/// </summary>
	private void ReadNewBankProducts()
	{
        TextAsset productData = ResourceManager.GetResource<TextAsset>("NewStoreProductsData", string.Empty);
		ReadProductsData(productData.text, ProductsStorage.AddNewBankProduct);
		IsProductsInitialized = true;
	}

	/// <summary>
	/// Public and not called from Init, so IsAdditionalProductsInitialized stays false until
	/// another caller runs it.
	/// </summary>
	public void ReadAdditionalProductsData()
	{
        TextAsset productData = AssetBundlesLoader.Instance.GetAdditionalProductsData(null, "AdditionalStoreProductsData");
		ReadProductsData(productData.text, ProductsStorage.AddAdditionalProduct);
		IsAdditionalProductsInitialized = true;
	}

    /// <summary>
    /// Expects a top-level "ProductsData" array. Each element is read as an object, converted by
    /// the payment system and passed to action in array order.
    /// </summary>
    private void ReadProductsData(string productsJson, UnityAction<IAPProduct> action = null)
    {
        var node = new JSONNode();
        node = JSONNode.Parse(productsJson);
        for (int index = 0; index < node["ProductsData"].Count; index++)
        {
            JSONClass nodeProduct = node["ProductsData"][index].AsObject;
            IAPProduct iapProduct = PaymentSystem.CreateProductByStoreData(nodeProduct);
            EventHelper.SafeCall(action, iapProduct);
        }
    }

    private void ReadSpecialOffers()
	{
        IEnumerable<ISpecialOfferProduct> allSpecialOffers = GameController.Instance.SpecialOffers.GetSpecialOffersProducts();
		foreach (var specialOffer in allSpecialOffers)
		{
			IAPProduct iAPProduct = PaymentSystem.CreateProductBySpecialOffer(specialOffer);
			ProductsStorage.AddSpecialOfferProduct(iAPProduct);
		}
	}

	public bool IsInitialized()
	{
        return PaymentSystem.IsInitialized();
	}

	public void BuyProductID(IAPProduct iapProduct)
	{
        // Missing source constants are replaced with defaults (key "none", value -1), so analytics
        // always gets a key and value.
        if (CurrentSourceIDConst == null)
			CurrentSourceIDConst = new IntConstant();
		if (CurrentSourceTypeIDConst == null)
			CurrentSourceTypeIDConst = new IntConstant();
		// Records "Location" only when the active scene is ZooScene; any other scene counts as
		// "Match3".
		string circuit = SceneLoader.Instance.CurrentSceneName == "ZooScene" ? "Location" : "Match3";
		// Analytics is sent before the purchase is started, so it is recorded whatever the store
		// result turns out to be.
		BraredexBackofficeAnalyticsController.Instance.DepositTrigger(iapProduct, CurrentSourceIDConst.key, CurrentSourceIDConst.value, circuit);
		PaymentSystem.BuyProduct(iapProduct);
	}

	public void RestorePurchases()
	{
        PaymentSystem.RestorePurchases();
	}


    public void OnPaymentSystemInitialized()
    {
        IsInit = true;
        GameController.Instance.SpecialOffers.UpdateSpecialOfferNotificationOnDefaultLocation();
    }

    public List<IAPProduct> GetAvaliableProducts()
    {
        return ProductsStorage.GetBankProducts();
    }

    public List<IAPProduct> GetNewAvaliableProducts()
    {
        return ProductsStorage.GetNewBankProducts();
    }

    #region Transaction Log

    /// <summary>
    /// A null product is ignored. Otherwise rewards are granted first, then handlers, the server
    /// and history are told, and offer displays are refreshed last.
    /// </summary>
    public void OnProductPurchased(IAPProduct iapProduct, string purchaseName, string paymentID)
    {
        if (iapProduct == null)
        {
            return;
        }
        iapProduct.RewardsList.ReceiveAllRewards();
		// Reuses the id stored for this product key if one exists, so repeat purchases of the same
		// key report the same internal id.
		string internalID = IapController.Instance.Internal.GetInternalId(iapProduct.Key);

		EventManager.Notify<IAP.IPaymentHandler>(x =>
		{
			x.ResultTransactionProductMovements(iapProduct, iapProduct.RewardsList, MovementSourceTypeId, internalID);
		});

		// PriceUSD is sent as its string form, alongside the localized price and currency.
		Assets.Scripts.Server.Server.Instance.SaveMoney(iapProduct.Key, iapProduct.GetPrice(), iapProduct.GetCurrency(), iapProduct.PriceUSD.ToString());

		StorageController.Instance.IAPHistory.AddNewPurchase(iapProduct.HistoryKey, iapProduct.PriceUSD, iapProduct.OfferVersion, true);

		MonoSingleton<GameController>.Instance.SpecialOffers.UpdateSpecialOfferNotificationOnDefaultLocation();
		MonoSingleton<GameController>.Instance.SpecialOffers.UpdateBankOffers();
		MonoSingleton<GameController>.Instance.SpecialOffers.UpdateCombinedOffers();
    }

    /// <summary>
    /// Call by IAP scripts
    /// </summary>
    public void ShowThankForPurchaseWindow()
    {
        WebGLUtils.AppFocus();
        UIBaseWindow CurWindow = MonoSingleton<UIMainController>.Instance.GetWindow("BankPopup");
        if (CurWindow.CurrentState == UIBaseWindow.WindowState.Opened)
        {
            CurWindow.CloseWindow();
        }
        // Opens the thanks popup with a no-op callback and closes it 20 seconds later through a
        // DOTween delayed call.
        var window = MonoSingleton<UIMainController>.Instance.GetWindow<UIThanksForPurchasePopup>("ThanksForPurchasePopup");
        if (window != null)
        {
            window.OpenPopup(x => { }, false);
            DOVirtual.DelayedCall(20, () => window.CloseWindow());
        }
    }

    #endregion

    #region Initialization

    /// <summary>
    /// Returns true at once if the payment system is already up. Otherwise it starts initialization
    /// and returns whatever IsInitialized reports immediately afterwards.
    /// </summary>
    public bool TryInitializePaymentSystem()
	{
        if (PaymentSystem.IsInitialized())
		{
			return true;
		}

		InitializePaymentSystem();

		return PaymentSystem.IsInitialized();
	}

    #endregion
}
