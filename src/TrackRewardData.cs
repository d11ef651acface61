/// <summary>
/// Plain data holder with three string fields and three int fields and no behaviour.
/// </summary>
public class TrackRewardData
{
    public string rewardId;
    public string categoryId;
    public string sourceTypeId;
    public int amount;

    public int levelId;
    public int levelMatId;
}
