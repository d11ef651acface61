/*
 * Rewards share an amount and a set of overridable hooks. CreateRewardByType turns a RewardType
 * and an amount into a concrete reward. Callers then grant it with ReceiveReward and display it
 * with the UI methods. Subclasses must supply ReceiveReward and GetUIPrefabName, while the other
 * hooks have defaults.
 */
using System.Xml;

/// <summary>
/// Базовый класс для всех наград.
///     _amount  - количество награды.  
/// </summary>
public abstract class BaseReward
{
    protected int _amount;

    /// <summary>
    /// Chains to the int constructor, so the amount starts at 0.
    /// </summary>
    public BaseReward() : this(0)
    {

    }

    public BaseReward(int amount)
    {
        _amount = amount;
    }

    public int GetAmount()
    {
        return _amount;
    }

    /// <summary>
    /// All four booster reward types map to BoosterReward with the matching BoosterType. Any
    /// RewardType without a case falls back to a CoinsReward with the same amount.
    /// </summary>
    public static BaseReward CreateRewardByType(RewardType rewardType, int amount)
    {
        switch (rewardType)
        {
            case RewardType.Coins:
                return new CoinsReward(amount);
            case RewardType.BoosterHammer:
                return new BoosterReward(BoosterType.Hammer, amount);
            case RewardType.BoosterTwoBombs:
                return new BoosterReward(BoosterType.TwoBombs, amount);
            case RewardType.BoosterLightning:
                return new BoosterReward(BoosterType.Lightning, amount);
            case RewardType.BoosterDynamiteAndLightning:
                return new BoosterReward(BoosterType.DynamiteAndLightning, amount);
            case RewardType.LivesRefill:
                return new LivesRefillReward(amount);
            case RewardType.OneLiveRefill:
                return new OneLiveRefillReward(amount);
            case RewardType.RandomCoins:
                return new RandomCoinsReward(amount);
            case RewardType.UnlimitedLives:
                return new UnlimitedLivesReward(amount);
            default:
                return new CoinsReward(amount);
        }
    }

    /// <summary>
    /// Принять награду (Выдать награду).
    /// </summary>
    public abstract void ReceiveReward();

    /// <summary>
    /// Возвращает путь до префаба Награды с иконкой и тд.
    /// </summary>
    public abstract string GetUIPrefabName();

    public virtual string GetUIPrefabNameSpecialOffers()
    {
        return GetUIPrefabName();
    }

    public virtual string GetUIText()
    {
        // An amount of 1 or less shows no number: 1, 0 or -3 give an empty string, while 5 gives
        // "5".
        return _amount <= 1 ? string.Empty : _amount.ToString();
    }

    /// <summary>
    /// The default reads nothing from the subtree and reports success.
    /// </summary>
    public virtual bool ReadAdditionalParamsFromXml(XmlReader subtree)
    {
        return true;
    }

    public virtual bool IsReceivableFromDCh()
    {
        return true;
    }
}
