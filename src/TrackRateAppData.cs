/// <summary>
/// The rate-the-app screen was opened: from where, and by whom.
/// </summary>
public class TrackRateAppData
{
    public string screenSource;
    public string triggeredBy;

    public TrackRateAppData(string screenSource, string triggeredBy)
    {
        this.screenSource = screenSource;
        this.triggeredBy = triggeredBy;
    }
}
