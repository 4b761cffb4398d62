using System;
using UnityEngine;

/// <summary>
/// The game clock: the device clock until the server's time is read, then the server's time
/// moved on by the time played since.
/// </summary>
public class TimeData
{
    public static bool isTimeSet = false;
    private static DateTime serverTime;
    private static float setRealtime;

    public static DateTime ApplicationNowTime
    {
        get
        {
            if (!isTimeSet) return DateTime.Now;
            return serverTime.AddSeconds(Time.realtimeSinceStartup - setRealtime);
        }
    }

    public static void SetTime(DateTime serverNow)
    {
        serverTime = serverNow;
        setRealtime = Time.realtimeSinceStartup;
        isTimeSet = true;
    }

    public static void RequestTime()
    {
        WebTextRequest.Request(WebURLUtil.MAIN_SERVER + "time", req =>
        {
            DateTime now;
            if (DateTime.TryParse(req.text.Trim(), null, System.Globalization.DateTimeStyles.RoundtripKind, out now))
            {
                SetTime(now.Kind == DateTimeKind.Utc ? now.ToLocalTime() : now);
            }
        }, null);
    }
}
