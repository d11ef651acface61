/// <summary>
/// Infinite lives for amount seconds, added to a running period.
/// </summary>
public class UnlimitedLivesReward : BaseReward
{
    public UnlimitedLivesReward(int amount)
        : base(amount)
    {
    }

    public override void ReceiveReward()
    {
        MonoSingleton<GameController>.Instance.UseInfinityLives(_amount);
    }

    public override string GetUIPrefabName()
    {
        return "UnlimitedLivesReward";
    }
}
