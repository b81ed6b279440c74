/// <summary>
/// Single member None, which is zero and so also the default.
/// </summary>
public enum NotificationAggregation
{
	None,
}
