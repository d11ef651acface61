/// <summary>
/// Where coins came from or went: the source or item (a level, a booster, a building skin) and
/// its category ("match3", "boosters", "building", ...).
/// </summary>
public class TrackCoinsData
{
    public string itemId;
    public string categoryId;

    public TrackCoinsData(string itemId, string categoryId)
    {
        this.itemId = itemId;
        this.categoryId = categoryId;
    }
}
