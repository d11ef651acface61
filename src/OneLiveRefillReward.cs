/// <summary>
/// Adds amount hearts, within the hearts cap.
/// </summary>
public class OneLiveRefillReward : BaseReward
{
    public OneLiveRefillReward(int amount)
        : base(amount)
    {
    }

    public override void ReceiveReward()
    {
        MonoSingleton<GameController>.Instance.AddHearts(_amount);
    }

    public override string GetUIPrefabName()
    {
        return "OneLiveRefillReward";
    }
}
