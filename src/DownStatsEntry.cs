/// <summary>
/// A play from scrimmage on a down (1 to 4).
/// </summary>
public class DownStatsEntry : SimStatsEntry
{
	public int DownNumber;

	public override bool IsEventRelevant(ProtoMatchEvent matchEvent)
	{
		return matchEvent.down > 0;
	}

	public override void ProcessEntry(ProtoMatchEvent matchEvent)
	{
		base.ProcessEntry(matchEvent);
		DownNumber = matchEvent.down;
	}
}
