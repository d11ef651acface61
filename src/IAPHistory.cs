using System;
using System.Collections.Generic;
using Assets.Scripts.Core;
using UnityEngine;

/// <summary>
/// The player's real-money purchases and the special offers shown to them, kept in the save.
/// </summary>
[Serializable]
public class IAPHistory
{
    [Serializable]
    public class Purchase
    {
        public string key;
        public float priceUSD;
        public int offerVersion;
        public int time;
    }

    [Serializable]
    public class OfferView
    {
        public string id;
        public int offerVersion;
        public int startTime;
    }

    private const int SecondsInDay = 86400;

    public List<Purchase> purchases = new List<Purchase>();
    public List<OfferView> viewedOffers = new List<OfferView>();

    /// <summary>
    /// When the history was started, for the days without purchase of a player who never paid.
    /// </summary>
    public int startTime;

    /// <summary>
    /// Dollars spent, and purchases made inside a match-3 level and outside one, since the level
    /// statistics were last reset. Not saved.
    /// </summary>
    [NonSerialized] public float Gross;
    [NonSerialized] public int DepositsOnLvl;
    [NonSerialized] public int DepositsBeforeLevel;

    public IAPHistory()
    {
        startTime = DateTimeUtils.GetCurrentTime();
    }

    /// <summary>
    /// Records a purchase of the product with history key key; with save the player's save is
    /// written at once.
    /// </summary>
    public void AddNewPurchase(string key, float priceUSD, int offerVersion, bool save)
    {
        purchases.Add(new Purchase
        {
            key = key,
            priceUSD = priceUSD,
            offerVersion = offerVersion,
            time = DateTimeUtils.GetCurrentTime()
        });

        Gross += priceUSD;
        if (MonoSingleton<SceneLoader>.HasInstance && MonoSingleton<SceneLoader>.Instance.CurrentSceneName == "Match3Scene")
        {
            DepositsOnLvl++;
        }
        else
        {
            DepositsBeforeLevel++;
        }

        if (save && MonoSingleton<StorageController>.HasInstance)
        {
            MonoSingleton<StorageController>.Instance.SaveAll(true);
        }
    }

    /// <summary>
    /// True when the product was bought in its current offer version; false for no product.
    /// </summary>
    public bool IsProductPurchased(IAPProduct product)
    {
        if (product == null)
        {
            return false;
        }
        return purchases.Exists(x => x.key == product.HistoryKey && x.offerVersion == product.OfferVersion);
    }

    /// <summary>
    /// Records that the offer was shown, in its current version and period.
    /// </summary>
    public void AddOfferView(SpecialOffer offer)
    {
        if (offer == null || IsOfferViewed(offer))
        {
            return;
        }
        viewedOffers.Add(new OfferView { id = offer.Id, offerVersion = offer.OfferVersion, startTime = offer.StartTime });
    }

    public bool IsOfferViewed(SpecialOffer offer)
    {
        return viewedOffers.Exists(x => x.id == offer.Id && x.offerVersion == offer.OfferVersion && x.startTime == offer.StartTime);
    }

    /// <summary>
    /// Whole days since the last purchase, or since the history started for a player who never
    /// paid.
    /// </summary>
    public int GetDaysWithoutPurchase()
    {
        int from = startTime;
        foreach (Purchase purchase in purchases)
        {
            from = Math.Max(from, purchase.time);
        }
        return Math.Max(0, (DateTimeUtils.GetCurrentTime() - from) / SecondsInDay);
    }

    /// <summary>
    /// Total spent in US dollars, rounded up: 4.99 + 0.99 gives 6.
    /// </summary>
    public int GetTotalMoneySpentCeil()
    {
        float total = 0f;
        foreach (Purchase purchase in purchases)
        {
            total += purchase.priceUSD;
        }
        return Mathf.CeilToInt(total);
    }

    public bool IsDepositor()
    {
        return purchases.Count > 0;
    }
}
