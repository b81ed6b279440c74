/// <summary>
/// A first down gained by a completion or a run, on down DownNumber.
/// </summary>
public class FirstDownStatsEntry : SimStatsEntry
{
	public int DownNumber;

	public override bool IsEventRelevant(ProtoMatchEvent matchEvent)
	{
		return (matchEvent.type == ProtoMatchEvent.PlayTypes.pass || matchEvent.type == ProtoMatchEvent.PlayTypes.rush) && matchEvent.down > 0 && matchEvent.yards >= matchEvent.distance;
	}

	public override void ProcessEntry(ProtoMatchEvent matchEvent)
	{
		base.ProcessEntry(matchEvent);
		DownNumber = matchEvent.down;
	}
}
