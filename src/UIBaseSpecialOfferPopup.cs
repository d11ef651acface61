/// <summary>
/// Popup of one special offer, standing alone or as a pack inside the bank window. Its buy button
/// uses the offer.
/// </summary>
public class UIBaseSpecialOfferPopup : UIPopupWindow
{
    protected ISpecialOffer _specialOffer;

    protected SpecialOfferSO _specialOfferSO;

    public virtual void OpenWindow(ISpecialOffer specialOffer, SpecialOfferSO specialOfferSO)
    {
        _specialOffer = specialOffer;
        _specialOfferSO = specialOfferSO;
        OpenWindow();
        UpdateElements();
    }

    public virtual void Init(ISpecialOffer specialOffer, SpecialOfferSO specialOfferSO)
    {
        _specialOffer = specialOffer;
        _specialOfferSO = specialOfferSO;
        UpdateElements();
    }

    public virtual void UpdateElements()
    {
    }

    public virtual void OnBuyButtonClick()
    {
        _specialOffer.Use();
    }

    /// <summary>
    /// A standalone offer popup tells the offers controller it closed, so the next offer can show.
    /// </summary>
    public override void CloseWindow()
    {
        base.CloseWindow();
        if (ParentWindow == null && MonoSingleton<GameController>.Instance.SpecialOffers != null)
        {
            MonoSingleton<GameController>.Instance.SpecialOffers.ReportSpecialOfferWindowStateChange(false);
        }
    }
}
