/// <summary>
/// A run: PlayerId is the ball carrier.
/// </summary>
public class RushingStatsEntry : SimStatsEntry
{
	public int YardsGained;

	public override bool IsEventRelevant(ProtoMatchEvent matchEvent)
	{
		return matchEvent.type == ProtoMatchEvent.PlayTypes.rush;
	}

	public override void ProcessEntry(ProtoMatchEvent matchEvent)
	{
		base.ProcessEntry(matchEvent);
		YardsGained = matchEvent.yards;
	}
}
