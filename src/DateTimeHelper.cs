/*
 * Local-clock helpers: seconds left until 23:59:59.999 today, plus the current time or a time
 * built from ticks.
 */
using System;

public class DateTimeHelper
{

    public static int TimeEndOfDay()
    {
        var nowTime = GetTimeNow();

        var endOfday = new DateTime(nowTime.Year, nowTime.Month, nowTime.Day, 23, 59, 59, 999);

        // The cast truncates, so at 23:00:00 the 3599.999-second span gives 3599.
        return (int)(endOfday - nowTime).TotalSeconds;
    }

    public static DateTime GetTimeNow()
    {
        return DateTime.Now;
    }
    public static DateTime GetTimeNow(long ticks)
    {
        return new DateTime(ticks);
    }


}
