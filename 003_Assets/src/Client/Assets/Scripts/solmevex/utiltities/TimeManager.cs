/*
 * Keeps the offset between the server clock and the local UTC clock, and provides server-adjusted
 * current time plus small date and format helpers. SetServerTimeDifference must be called for
 * Now() to track the server; until then the offset is zero and Now() equals the local clock.
 */
using gartaVel.Engine.Time;
using System;

public class TimeManager
{
    public static TimeSpan DiffWithServer { get; private set; }

    public static void SetServerTimeDifference(string serverTimeString)
    {
        UTCDateTime serverTime = UTCDateTime.Parse(serverTimeString);
        UTCDateTime clientTime = UTCDateTime.Now;

        // Example: server 12:00:05, client 12:00:00 stores +5 s, which Now() adds to every later
        // reading.
        DiffWithServer = serverTime.Subtract(clientTime);
    }

    public static UTCDateTime Now()
    {
        return UTCDateTime.Now.Add(DiffWithServer);
    }

    public static string NowString()
    {
        return ToString(Now());
    }

    public static string ToString(UTCDateTime time)
    {
        // Round-trip-style text with trailing zero fractions trimmed by F and the zone marker
        // appended by K.
        return time.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss.FFFFFFFK");
    }

    public static bool IsTheSameDay(UTCDateTime utcTime, DayOfWeek dayOfWeek)
    {
        if (utcTime.DayOfWeek == dayOfWeek)
        {
            return true;
        }
        return false;
    }

    public static bool IsTheSameDate(UTCDateTime utcTime1, UTCDateTime utcTime2)
    {
        if (utcTime1.DayOfYear == utcTime2.DayOfYear &&
            utcTime1.Year == utcTime2.Year)
        {
            return true;
        }
        return false;
    }

    public static DayOfWeek Yesterday()
    {
        return Now().AddDays(-1).DayOfWeek;
    }

    public static DayOfWeek Today()
    {
        return Now().DayOfWeek;
    }

    public static UTCDateTime GetMidnightOfToday()
    {
        // Adds a day to today's 00:00, so it yields the midnight at which the current day ends.
        return new UTCDateTime(Now().Year, Now().Month, Now().Day, 0, 0, 0).AddDays(1);
    }

    public static string GenTimeStringFromTimeSpan(TimeSpan time)
    {
        // Hours come from TotalHours and are not wrapped at 24: 26 h 5 min 3 s prints as
        // "26:05:03".
        return string.Format("{0:00}:{1:00}:{2:00}", Math.Floor(time.TotalHours), time.Minutes, time.Seconds);
    }
}
