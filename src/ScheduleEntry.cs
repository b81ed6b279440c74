/// <summary>
/// One week of a team's schedule: the match (home and away team, start time) or a bye or a week
/// whose opponent is not known yet.
/// </summary>
public class ScheduleEntry
{
	public int weekNumber;
	public bool isByeWeek;
	public bool isTBDWeek;
	public ProtoTeam homeTeam;
	public ProtoTeam awayTeam;
	public long timestamp;

	public string UniqueKey
	{
		get { return weekNumber + ":" + (homeTeam != null ? homeTeam.teamId : "") + ":" + (awayTeam != null ? awayTeam.teamId : ""); }
	}
}
