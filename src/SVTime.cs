using System;

/// <summary>
/// Unix time on this device, and server times moved onto it by the offset seen at log-in.
/// </summary>
public static class SVTime
{
	private static long m_serverOffset;

	public static long CurrentUnix()
	{
		return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	public static void SetServerTime(long serverNow)
	{
		m_serverOffset = serverNow - CurrentUnix();
	}

	public static long ConvertServerTimeToClientTime(long serverTime)
	{
		return serverTime - m_serverOffset;
	}

	public static DateTime ToLocalDateTime(long timestamp)
	{
		return DateTimeOffset.FromUnixTimeSeconds(timestamp).LocalDateTime;
	}

	/// <summary>
	/// True once the current time has reached the timestamp.
	/// </summary>
	public static bool beyondTimestamp(long timestamp)
	{
		return CurrentUnix() >= timestamp;
	}

	public static void GetTimeBreakdown(long seconds, out int days, out int hours, out int minutes, out int sec)
	{
		days = (int)(seconds / 86400);
		hours = (int)(seconds % 86400 / 3600);
		minutes = (int)(seconds % 3600 / 60);
		sec = (int)(seconds % 60);
	}
}
