/// <summary>
/// The daily bonus of a day (1 for the first) was taken.
/// </summary>
public class TrackDailyBonus
{
    public int day;

    public TrackDailyBonus(int day)
    {
        this.day = day;
    }
}
