/*
 * Popup that lists every product of a chapter-day reward pack, with plus signs between them, and
 * grants all of them on close. DailyRewardNode sets chapter and day before opening it, and those
 * two fields name the pack. CloseWindow reports Accepted, uses and tracks each product, destroys
 * the built items and drops the cached pack.
 */
using System;
using System.Collections.Generic;
using Products;
using UnityEngine;

public class UIDayCompletedRewardPopup : UIPopupWindow
{
    public Transform layout;

    public Transform plusLayout;

    public GameObject plus;

    List<UIDayRewardProduct> gifts;

    public string chapter;

    public int day;

    ProductsPack giftsPack;

    public string PackName
    {
        get
        {
            // For example, chapter "Ch1" and day 3 give "Ch1Day3Reward".
            return $"{chapter}Day{day}Reward";
        }
    }

    public ProductsPack GiftsPack
    {
        get
        {
            // Cached until CloseWindow sets it back to null, so each opening loads the pack for
            // the current chapter and day.
            if (giftsPack == null)
            {
                giftsPack = MonoSingleton<GameController>.Instance.ProductPackStorage.GetPack<ProductsPack>(PackName);
            }
            return giftsPack;
        }
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
        gifts = new List<UIDayRewardProduct>();
        int count = 0;
        foreach (Product gift in GiftsPack.Products)
        {
            var uiProduct = gameObject.InstantiateClone(gift.Source.GetUI(), layout, Sibling.SetAsLastSibling);
            uiProduct.Origin = gift;
            count++;
            // One plus fewer than products: 3 products give 3 items and 2 plus signs.
            if (count < GiftsPack.Products.Count)
            {
                gameObject.InstantiateClone(plus.transform, plusLayout, Sibling.SetAsLastSibling);
            }
        }
    }

    public override void CloseWindow()
    {
        // Accepted is reported before the rewards are used and before base.CloseWindow runs.
        _callback(new PopupCallbackParameters
        {
            CallbackType = PopupCallbackType.Accepted
        });
        base.CloseWindow();
        foreach (Product gift in GiftsPack.Products)
        {
            gift.Use();
            gift.Track(8);
            // Coin analytics are sent only for products whose source is a currency.
            if (gift.Source is CurrencySource)
            {
                TrackCoinsData trackCoinsData = new TrackCoinsData("complete_day", "location");
                MonoSingleton<AnalyticsController>.Instance.TrackCoinsReceived(gift.Count, trackCoinsData);
            }
        }
        // Unity defers Destroy until the end of the frame, so childCount stays fixed during these
        // loops and every index stays valid.
        for (int i = 0; i < layout.childCount; i++)
        {
            Destroy(layout.GetChild(i).gameObject);
        }
        for (int i = 0; i < plusLayout.childCount; i++)
        {
            Destroy(plusLayout.GetChild(i).gameObject);
        }
        // Cleared so the next OpenWindow reloads the pack for the chapter and day set at that
        // time.
        giftsPack = null;
    }
}
