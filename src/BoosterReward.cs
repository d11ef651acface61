/// <summary>
/// A set amount of one booster type: receiving it adds the boosters through GameController, and its
/// UI prefab name is the booster's enum name followed by Reward.
/// </summary>
public class BoosterReward : BaseReward
{
    private BoosterType _boosterType;

    public BoosterReward(BoosterType boosterType, int amount)
        : base(amount)
    {
        _boosterType = boosterType;
    }

    public BoosterType GetBoosterType()
    {
        return _boosterType;
    }

    public override void ReceiveReward()
    {
        MonoSingleton<GameController>.Instance.AddBooster(_boosterType, _amount);
    }

    /// <summary>
    /// One prefab per booster, e.g. "HammerReward".
    /// </summary>
    public override string GetUIPrefabName()
    {
        return _boosterType + "Reward";
    }
}
