/// <summary>
/// No unset member, so a default value reads as WINNER.
/// </summary>
public enum PostSeasonWinnerLoser
{
	WINNER = 0,
	LOSER = 1,
}
