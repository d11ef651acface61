/// <summary>
/// Reward kinds that BaseReward.CreateRewardByType turns into reward objects.
/// </summary>
public enum RewardType
{
    Coins,
    BoosterHammer,
    BoosterTwoBombs,
    BoosterLightning,
    BoosterDynamiteAndLightning,
    LivesRefill,
    OneLiveRefill,
    RandomCoins,
    UnlimitedLives
}
