/*
 * Special offers built from JSON. The static factory picks a concrete subclass from the "type"
 * currency, and InitByJSON fills every property, converts millisecond start and end stamps to
 * seconds and sets the cached Expired flag. IsAvailableOnLocation combines the location flags, the
 * player's match-3 level, spending and purchase-history checks, and the cached Expired flag.
 * Expired changes only through RecalculateExpired, which runs during init and from
 * CheckExpiredNow.
 */
using System;
using Assets.Scripts.Core;
using SimpleJSON;

public abstract class SpecialOffer : ISpecialOffer
{
    #region Properties
    
    public string Id { get; private set; }

    public CurrencyType CurrencyType { get; private set; }

    public RewardsList RewardsList { get; private set; }

    public string AssetName { get; private set; }

    public SpecialOfferLocation LocationFlags { get; private set; }

    public int Percent { get; private set; }

    public int MinLevel { get; private set; }

    public bool OneTimePurchase { get; private set; }

    public int DaysWithoutPurchase { get; private set; }

    public int DaysWithoutPurchaseFromLaunch { get; private set; }

    public float WastedMoney { get; private set; }

    public int MinWastedMoney { get; private set; }

    public int MaxWastedMoney { get; private set; }

    public string PurchasedOffer { get; private set; }

    public int Priority { get; private set; }

    public int LastRecoveryTime { get; private set; }

    public int OfferVersion { get; private set; }

    public int StartTime { get; private set; }

    public int EndTime { get; private set; }

    public bool Expired { get; private set; }
    
    #endregion


    #region API

    /// <summary>
    /// Hard currency gives AdvancedStoreSpecialOffer when "segments" has entries, otherwise
    /// StoreSpecialOffer. GameMoney gives GameSpecialOffer, Group gives CombinedSpecialOffer, and
    /// any other type returns null.
    /// </summary>
    public static SpecialOffer CreateSpecialOfferByJSON(JSONNode json)
    {
        CurrencyType currencyType = ((string)json["type"]).GetCurrencyType();
        if (currencyType == CurrencyType.Hard)
        {
            StoreSpecialOffer storeSpecialOffer = json["segments"].Count <= 0
                ? new StoreSpecialOffer()
                : new AdvancedStoreSpecialOffer();
            storeSpecialOffer.InitByJSON(json);
            return storeSpecialOffer;
        }
        else if (currencyType == CurrencyType.GameMoney)
        {
            GameSpecialOffer gameSpecialOffer = new GameSpecialOffer();
            gameSpecialOffer.InitByJSON(json);
            return gameSpecialOffer;
        }
        else if (currencyType == CurrencyType.Group)
        {
            CombinedSpecialOffer combinedSpecialOffer = new CombinedSpecialOffer();
            combinedSpecialOffer.InitByJSON(json);
            return combinedSpecialOffer;
        }

        return null;
    }

    public abstract void Use();

    public virtual string GetLocalizedOldPriceText()
    {
        return "old";
    }

    public virtual string GetLocalizedNewPriceText()
    {
        return "new";
    }

    public virtual string GetPercentText()
    {
        return $"{Percent}%";
    }

    /// <summary>
    /// Checks run in order and the first failure returns false. Example: flags A|B tested with B
    /// gives a non-zero AND, so the offer passes the location check.
    /// </summary>
    public virtual bool IsAvailableOnLocation(SpecialOfferLocation location)
    {
        if ((LocationFlags & location) == 0)
            return false;
        if (GameController.Instance.GetMatch3Level() < MinLevel)
            return false;
        if (!CheckWastedMoney())
            return false;
        if (!CheckDays())
            return false;
        if (!CheckPurchasedOffer())
            return false;
        if (Expired)
            return false;
        return true;
    }

    public bool IsTimedOffer()
    {
        // EndTime stays 0 when "end" is absent or unparsable, which marks an untimed offer.
        return EndTime > 0;
    }

    public int GetSecondsLeft()
    {
        // Goes negative once the end time has passed.
        return EndTime - DateTimeUtils.GetCurrentTime();
    }

    /// <summary>
    /// Returns true only on the call that flips Expired to true; once expired, every later call
    /// returns false.
    /// </summary>
    public bool CheckExpiredNow()
    {
        if (!Expired)
        {
            RecalculateExpired();
            return Expired;
        }

        return false;
    }

    #endregion


    #region Checkers

    private bool CheckWastedMoney()
    {
        // A limit of 0 disables that bound. Example: with Min 10 and a spent ceiling of 9, the
        // check fails.
        if (MinWastedMoney > 0 && StorageController.Instance.IAPHistory.GetTotalMoneySpentCeil() < MinWastedMoney)
            return false;
        if (MaxWastedMoney > 0 && StorageController.Instance.IAPHistory.GetTotalMoneySpentCeil() > MaxWastedMoney)
            return false;
        return true;
    }

    private bool CheckDays()
    {
        int daysWhithoutPurchase = StorageController.Instance.IAPHistory.GetDaysWithoutPurchase();
        if (daysWhithoutPurchase < DaysWithoutPurchase)
            return false;
        // A positive value admits only non-depositors who also have enough days without a
        // purchase.
        if (DaysWithoutPurchaseFromLaunch > 0)
        {
            if (StorageController.Instance.IAPHistory.IsDepositor())
                return false;
            if (daysWhithoutPurchase < DaysWithoutPurchaseFromLaunch)
                return false;
        }

        return true;
    }

    private bool CheckPurchasedOffer()
    {
        // An empty prerequisite always passes; otherwise the named product must already be bought.
        if (String.IsNullOrEmpty(PurchasedOffer))
            return true;
        IAPProduct product = IapController.Instance.ProductsStorage.GetItemByProductKey(PurchasedOffer);
        return StorageController.Instance.IAPHistory.IsProductPurchased(product);
    }

    private void RecalculateExpired()
    {
        // An EndTime of 0 never expires.
        Expired = EndTime > 0 && EndTime <= DateTimeUtils.GetCurrentTime();
    }

    #endregion


    #region private

    protected virtual void InitByJSON(JSONNode json)
    {
        Id = (string)json["id"];
        CurrencyType = ((string)json["type"]).GetCurrencyType();
        RewardsList = new RewardsList(json["rewards"].AsArray);
        AssetName = (string)json["asset"];
        // Case-insensitive, and an unrecognized name throws out of init.
        LocationFlags =
            (SpecialOfferLocation)Enum.Parse(typeof(SpecialOfferLocation), (string)json["location"], true);
        Percent = json["percent"].AsInt;
        MinLevel = json["lvl"].AsInt;
        // Only the exact string "one-time" sets this.
        OneTimePurchase = "one-time".Equals((string)json["purchase"]);
        DaysWithoutPurchase = json["mdwp"].AsInt;
        DaysWithoutPurchaseFromLaunch = json["dwpfl"].AsInt;
        OfferVersion = json["reset"].AsInt;
        WastedMoney = json["wastedMoney"].AsFloat;
        // The same "wastedMoney" key feeds both the float and the int minimum.
        MinWastedMoney = json["wastedMoney"].AsInt;
        MaxWastedMoney = json["wastedMoneyTo"].AsInt;
        PurchasedOffer = (string)json["purchasedOffer"];
        Priority = json["priority"].AsInt;
        long temp;
        // Milliseconds become seconds, so 1500000000000 becomes 1500000000. A failed parse leaves
        // the field at its prior value.
        if (Int64.TryParse((string)json["start"], out temp))
            StartTime = (int)(temp / 1000L);
        if (Int64.TryParse((string)json["end"], out temp))
            EndTime = (int)(temp / 1000L);
        RecalculateExpired();
    }

    #endregion
}
