using System;

public class NoticeDatas
{
	public static DateTime ApplicationNowTime
	{
		get { return TimeData.ApplicationNowTime; }
	}

	/// <summary>
	/// Whole milliseconds since the Unix epoch.
	/// </summary>
	public static long GetApplicationMilliSecond(DateTime time)
	{
		return (time.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).Ticks / TimeSpan.TicksPerMillisecond;
	}
}
