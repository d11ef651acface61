/// <summary>
/// Between 1 and amount coins, drawn when the reward is received.
/// </summary>
public class RandomCoinsReward : BaseReward
{
    public RandomCoinsReward(int amount)
        : base(amount)
    {
    }

    public override void ReceiveReward()
    {
        int coins = UnityEngine.Random.Range(1, _amount + 1);
        MonoSingleton<GameController>.Instance.AddRewardCoins(coins);
    }

    public override string GetUIPrefabName()
    {
        return "RandomCoinsReward";
    }
}
