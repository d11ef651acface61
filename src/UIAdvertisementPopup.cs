using System.Collections.Generic;
using Products;

/// <summary>
/// A popup that presents a gift from the products pack PackName. Opening picks the gift and plays
/// its opening; taking it closes the popup, plays the sending animation and grants it; keeping it
/// for later leaves it in the lives inbox.
/// </summary>
public abstract class UIAdvertisementPopup : UIPopupWindow
{
    /// <summary>
    /// How long the sending animation plays before the gift is granted.
    /// </summary>
    private const float SEND_DURATION = 0.766f;

    public List<UIAnimatedProduct> Gifts = new List<UIAnimatedProduct>();

    protected WeightedProductsPack giftsPack;

    public abstract string PackName { get; }

    public virtual WeightedProductsPack GiftsPack
    {
        get
        {
            if (giftsPack == null)
            {
                giftsPack = GameController.Instance.ProductPackStorage.GetPack<WeightedProductsPack>(PackName);
            }
            return giftsPack;
        }
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
        Init();
    }

    /// <summary>
    /// Shows a newly picked gift in the first cell.
    /// </summary>
    protected virtual void Init()
    {
        UIAnimatedProduct gift = Gifts[0];
        Product origin = GetOrigin();
        if (gift.Origin != null && gift.Origin != origin)
        {
            gift.Clear();
        }
        gift.Origin = origin;
        gift.Spawn();
        InitGift(gift);
    }

    protected virtual Product GetOrigin()
    {
        int index;
        return GiftsPack.WeightedProducts.GetRandomWeightedItem(out index);
    }

    protected virtual void InitGift(UIAnimatedProduct gift)
    {
        StartCoroutine(gift.OpenGift());
    }

    /// <summary>
    /// Take button: closes the popup and grants the gift once it has been sent.
    /// </summary>
    public void TakeGift()
    {
        if (!IsWindowCompletelyOpen())
        {
            return;
        }
        UIAnimatedProduct gift = Gifts[0];
        CloseWindow();
        StartCoroutine(gift.SendGiftEnd());
        // Granted by InvokeHelper, which keeps running after this window is deactivated.
        InvokeHelper.Invoke(() => ApplyGift(gift), SEND_DURATION);
    }

    /// <summary>
    /// Later button: the gift waits in the lives inbox.
    /// </summary>
    public void KeepGift()
    {
        if (!IsWindowCompletelyOpen())
        {
            return;
        }
        MonoSingleton<RequestsManager>.Instance.AddRequest(GetRequest(Gifts[0]));
        CloseWindow();
    }

    /// <summary>
    /// The inbox entry for a gift: its pack and its index in the pack.
    /// </summary>
    protected virtual RequestInfo GetRequest(UIBaseProduct gift)
    {
        return new RequestInfo(PackName, GiftsPack.GetBaseProducts().IndexOf(gift.Origin));
    }

    protected void ApplyGift(UIAnimatedProduct gift)
    {
        gift.Origin.Use();
        TrackAdsAnalytics(gift);
        if (gift.Origin.Source is CurrencySource)
        {
            TrackCoinsAnalytics(gift);
        }
    }

    protected void TrackAdsAnalytics(UIAnimatedProduct gift)
    {
        gift.Origin.Track(AnalyticsConstants.GS_PRODUCT_ACTION_RECEIVED_AS_REWARD, PackName);
    }

    protected abstract void TrackCoinsAnalytics(UIAnimatedProduct gift);
}
