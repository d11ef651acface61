using SimpleJSON;

/// <summary>
/// One store the game sells through. IapController talks to the store only through this.
/// </summary>
public interface IPaymentSystem
{
    void InitializePaymentSystem(IapController iapController);

    bool IsInitialized();

    void BuyProduct(IAPProduct iapProduct);

    void RestorePurchases();

    int GetPaymentMethodId();

    IAPProduct CreateProductByStoreData(JSONNode jsonClass);

    IAPProduct CreateProductBySpecialOffer(ISpecialOfferProduct specialOfferProduct);
}
