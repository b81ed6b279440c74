/// <summary>
/// Six states with implicit values; Today is zero and the default, and Unknown is five.
/// </summary>
public enum NextGameState
{
	Today,
	Tomorrow,
	InProgress,
	NextSeason,
	RegularSeasonEnding,
	Unknown,
}
