/// <summary>
/// Parts of the local day: morning 6-12, day 12-18, evening 18-22, night 22-6.
/// </summary>
public enum TimeOfDay
{
    Morning,
    Day,
    Evening,
    Night
}
