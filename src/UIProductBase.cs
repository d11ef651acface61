using TMPro;

/// <summary>
/// A bank product: shows its price and buys it on click.
/// </summary>
public class UIProductBase : UIObject<IAPProduct>
{
    public TMP_Text priceTextElement;

    protected override void OnOriginSet()
    {
        priceTextElement.text = StoreSpecialOffer.FormatPrice(Origin.GetPrice(), Origin.GetCurrency());
    }

    public virtual void OnButtonClick()
    {
        MonoSingleton<IapController>.Instance.BuyProductID(Origin);
    }
}
