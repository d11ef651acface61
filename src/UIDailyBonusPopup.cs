/*
 * Daily bonus popup built on the advertisement popup, where each day maps to a weighted product
 * pack named DailyBonus followed by the day number. Init refreshes the bonus system when the bonus
 * is already received or unknown, and shows a connection tooltip if that refresh fails while Days
 * is above zero. It then reopens the gifts for the days the controller has recorded, and for an
 * unreceived day it rolls a gift and plays its opening once the window is fully open. ApplyReward
 * closes the window and, for an unreceived bonus, tracks it and either uses an infinite-lives gift
 * at once or plays the send animation and applies the gift after a delay.
 */
using System;
using Products;
using System.Collections;
using UnityEngine;

public class UIDailyBonusPopup : UIAdvertisementPopup
{
    private const string TOOLTIP = "DailyBonus.Tooltip";
    private const string TOOLTIP_BUTTON = "DailyBonus.Tooltip.Button";

    private const string CHECK_CONNECTION = "DailyBonus.Tooltip.CheckConnection";
    private const string CHECK_CONNECTION_BUTTON = "DailyBonus.Tooltip.CheckConnection.Button";

    [System.NonSerialized]
    [Header("DailyBonusPopup")]
    public int rewardDay;

    [System.NonSerialized]
    public int index;
        
    private UIServicePopup m_tooltipPopup;

    public override string PackName
    {
        // For example, rewardDay 3 gives the pack name DailyBonus3.
        get { return string.Format("DailyBonus{0}", rewardDay); }
    }

    public override WeightedProductsPack GiftsPack
    {
        get
        {
            // The pack is looked up again on every access and stored in the inherited giftsPack
            // field.
            giftsPack = GameController.Instance.ProductPackStorage
                .GetPack<WeightedProductsPack>(PackName);
            return giftsPack;
        }
    }

    public UIServicePopup TooltipPopup
    {
        get
        {
            // The window is fetched on first use. Unity's bool check also fetches it again if the
            // cached window was destroyed.
            if (!m_tooltipPopup)
            {
                m_tooltipPopup = UIMainController.Instance.GetWindow<UIServicePopup>("ServicePopup");
            }
            return m_tooltipPopup;
        }
    }

    protected override void Init()
    {
        DailyBonusController dbc = DailyBonusController.Instance;

        // A null Received is treated the same as already received, so it also triggers a refresh.
        if (dbc.Received == null || dbc.Received.Value)
        {
            bool result = dbc.RefreshBonusSystem();

            if (!result && dbc.Days > 0)
            {
                ShowCheckConnectionTooltip();
            }
        }

        //закрашиваем клетки выбранные ранее и не забранные.
        for (int i = 0; i < dbc.index.Count; i++)
        {
            // Entry i belongs to day i+1, using pack DailyBonus{i+1}, and holds the product index
            // chosen for that day.
            var origin = GetOriginByIndex(i, dbc.index[i]);

            if (origin == null)
                continue;

            // A slot that already holds a different product is cleared before the new one is
            // spawned.
            if (Gifts[i].Origin != null && Gifts[i].Origin != origin)
            {
                Gifts[i].Clear();
            }

            Gifts[i].Origin = origin;
            Gifts[i].Spawn();
            Gifts[i].animController.SetBool("Opened", true);
        }

        //закрашиваем сегоднешнюю
        if (dbc.Received != null && !dbc.Received.Value)
        {
            // rewardDay is one-based, which is why the slot is rewardDay - 1, so day 1 uses
            // Gifts[0].
            rewardDay = dbc.day;
            // Picks a random weighted product from this day's pack and stores its position in the
            // index field.
            var origin = GetOrigin();
            if (Gifts[rewardDay - 1].Origin != null && Gifts[rewardDay - 1].Origin != origin)
            {
                Gifts[rewardDay - 1].Clear();
            }

            Gifts[rewardDay - 1].Origin = origin;
            Gifts[rewardDay - 1].Spawn();

            InitGift(Gifts[rewardDay - 1]);
        }
    }

    public void ApplyReward()
    {
        // Does nothing unless the window is completely open.
        if (IsWindowCompletelyOpen())
        {
            CloseWindow();
            
            if (DailyBonusController.Instance.Received != null && !DailyBonusController.Instance.Received.Value)
            {
                var info = new TrackDailyBonus(rewardDay);
                AnalyticsController.Instance.TrackDailyBonus(info);

                UIAnimatedProduct gift = Gifts[rewardDay - 1];

                // Infinite-lives gifts are used straight away, with no send animation and no
                // delay.
                if (gift.Origin.Source is InfinityLivesSource)
                {
                    gift.Origin.Use();

                    TrackAdsAnalytics(gift);
                    DailyBonusController.Instance.ApplyReward();
                    return;
                }

                StartCoroutine(gift.SendGiftEnd());

                Action doApply = () =>
                {
                    ApplyGift(gift);
                    DailyBonusController.Instance.ApplyReward();
                };
                
                // Applying the gift and notifying the controller happen 0.766 seconds after the
                // send animation was started above.
                InvokeHelper.Invoke(doApply, 0.766f);
            }
        }
    }

    protected override Product GetOrigin()
    {
        return GiftsPack.WeightedProducts.GetRandomWeightedItem(out index);
    }

    protected Product GetOriginByIndex(int day, int index)
    {
        WeightedProductsPack pack =
            GameController.Instance.ProductPackStorage.GetPack<WeightedProductsPack>(
                string.Format("DailyBonus{0}", day + 1));

        if (pack)
        {
            // An index beyond the product count falls back to the first product, so index 5 in a
            // 3-product pack returns Products[0]. A missing pack returns null, and Init then skips
            // that day.
            if (pack.Products.Count > index)
            {
                return pack.Products[index];
            }

            return pack.Products[0];
        }

        return null;
    }

    protected override void InitGift(UIAnimatedProduct gift)
    {
        StartCoroutine(PlayAnimation(gift));
    }

    public IEnumerator PlayAnimation(UIAnimatedProduct gift)
    {
        // Holds the gift's opening animation until the window is completely open.
        yield return new WaitUntil(IsWindowCompletelyOpen);
        yield return StartCoroutine(gift.OpenGift());
    }

    public void ShowTooltip()
    {
        TooltipPopup.OpenPopup(null, Language.Get(TOOLTIP, "Common"),
            Language.Get(TOOLTIP_BUTTON, "Common"));
    }

    public void ShowCheckConnectionTooltip()
    {
        TooltipPopup.OpenPopup(null, Language.Get(CHECK_CONNECTION, "Common"),
            Language.Get(CHECK_CONNECTION_BUTTON, "Common"));
    }

    protected override void TrackCoinsAnalytics(UIAnimatedProduct gift)
    {
        // Records the daily bonus as the currency source before sending the coin analytics with
        // the gift's count.
        gift.Origin.Track(CurrencyClientGetSource.DailyBonus);
        
        var coinsObj = new TrackCoinsData("daily_bonus", "location");
        AnalyticsController.Instance.TrackCoinsReceived(gift.Origin.Count, coinsObj);
    }
}
