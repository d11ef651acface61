/*
 * Popup that gives gifts after an absence, choosing its product pack by rewardDay. It tags and
 * tracks coin rewards under the missing-days source. On close there is a one-in-three chance it
 * opens the missing-days tooltip on the lost-connection popup.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using System.Linq;
using Match3Engine;
using Products;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIMissingForNDaysPopup : UIAdvertisementPopup
{
    public int rewardDay;
    public double absenceTotalDays;

    public override WeightedProductsPack GiftsPack
    {
        get
        {
            // Cached on first read, so changing rewardDay afterwards does not reload the pack.
            if (giftsPack == null)
            {
                giftsPack = GameController.Instance.ProductPackStorage.GetPack<WeightedProductsPack>(PackName);
            }

            return giftsPack;
        }
    }

    /// <summary>
    /// rewardDay 3 gives "MissingFor3DaysGifts".
    /// </summary>
    public override string PackName => $"MissingFor{rewardDay}DaysGifts";

    protected override RequestInfo GetRequest(UIBaseProduct gift)
    {
        return base.GetRequest(gift);
    }

    protected override void TrackCoinsAnalytics(UIAnimatedProduct gift)
    {
        gift.Origin.Track(ProductSource.MissingDays);
        TrackCoinsData trackCoinsData = new TrackCoinsData("missing_days", "location");
        AnalyticsController.Instance.TrackCoinsReceived(gift.Origin.Count, trackCoinsData);
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        // The integer Range excludes its upper bound, giving 0, 1 or 2, so the tooltip opens about
        // one time in three.
        var chance = UnityEngine.Random.Range(0, 3);
        if (chance == 0)
        {
            UIMainController.Instance.GetWindow<UILostConnectionPopup>("LostConnection")
                .OpenPopupMissingForNDaysTooltip(x => { });
        }
    }
}
