using System;
using System.Globalization;

/// <summary>
/// Game time is Unix time in whole seconds (UTC). GetCurrentTimeInMs gives the same clock in
/// milliseconds, for server requests and analytics.
/// </summary>
public static class DateTimeUtils
{
    private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    public static int GetCurrentTime()
    {
        return (int)(DateTime.UtcNow - UnixEpoch).TotalSeconds;
    }

    public static long GetCurrentTimeInMs()
    {
        return (long)(DateTime.UtcNow - UnixEpoch).TotalMilliseconds;
    }

    /// <summary>
    /// The UTC moment of a time in GetCurrentTime units.
    /// </summary>
    public static DateTime UnixTimeToDateTime(long unixTime)
    {
        return UnixEpoch.AddSeconds(unixTime);
    }

    /// <summary>
    /// Reads a server date such as "2019-03-15 10:00:00" as UTC and returns it in GetCurrentTime
    /// units. A missing or unreadable date gives 0.
    /// </summary>
    public static int ParceDateString(string date)
    {
        DateTime parsed;
        if (string.IsNullOrEmpty(date) || !DateTime.TryParse(date, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out parsed))
        {
            return 0;
        }
        return (int)(parsed - UnixEpoch).TotalSeconds;
    }

    /// <summary>
    /// Reads a date written as the number yyyyMMdd, so 20190315 is 15 March 2019. A number that is
    /// not such a date gives DateTime.MinValue.
    /// </summary>
    public static DateTime ParseIntDate(int date)
    {
        DateTime parsed;
        if (!DateTime.TryParseExact(date.ToString(CultureInfo.InvariantCulture), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out parsed))
        {
            return DateTime.MinValue;
        }
        return parsed;
    }

    /// <summary>
    /// True when today is between minDay and maxDay days after the day of startTime, both
    /// included; the start day itself is day 0. Days are counted by calendar date in UTC.
    /// </summary>
    public static bool IsTimeBetweenDays(int startTime, int minDay, int maxDay)
    {
        int day = (int)(UnixTimeToDateTime(GetCurrentTime()).Date - UnixTimeToDateTime(startTime).Date).TotalDays;
        return day >= minDay && day <= maxDay;
    }

    /// <summary>
    /// Compares the device's local hour with the parts of the day: morning 6-12, day 12-18,
    /// evening 18-22, night 22-6.
    /// </summary>
    public static bool IsTimeOfDay(TimeOfDay timeOfDay)
    {
        int hour = DateTime.Now.Hour;
        TimeOfDay current;
        if (hour >= 6 && hour < 12)
        {
            current = TimeOfDay.Morning;
        }
        else if (hour >= 12 && hour < 18)
        {
            current = TimeOfDay.Day;
        }
        else if (hour >= 18 && hour < 22)
        {
            current = TimeOfDay.Evening;
        }
        else
        {
            current = TimeOfDay.Night;
        }
        return current == timeOfDay;
    }
}
