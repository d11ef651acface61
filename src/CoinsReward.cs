/// <summary>
/// Grants its constructed amount as coins via the game controller, shown with the CoinsReward UI
/// prefab.
/// </summary>
public class CoinsReward : BaseReward
{
    public CoinsReward(int amount)
        : base(amount)
    {
    }

    public override void ReceiveReward()
    {
        MonoSingleton<GameController>.Instance.AddRewardCoins(_amount);
    }

    public override string GetUIPrefabName()
    {
        return "CoinsReward";
    }
}
