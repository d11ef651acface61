/// <summary>
/// Fills the hearts up to the maximum; the amount is not used.
/// </summary>
public class LivesRefillReward : BaseReward
{
    public LivesRefillReward(int amount)
        : base(amount)
    {
    }

    public override void ReceiveReward()
    {
        MonoSingleton<GameController>.Instance.RefillHearts();
    }

    public override string GetUIPrefabName()
    {
        return "LivesRefillReward";
    }
}
