/// <summary>
/// A sack, logged under the offense: PlayerId is the sacker, YardsGained the (negative) yards.
/// </summary>
public class SackStatsEntry : SimStatsEntry
{
	public int YardsGained;

	public override bool IsEventRelevant(ProtoMatchEvent matchEvent)
	{
		return matchEvent.type == ProtoMatchEvent.PlayTypes.sack;
	}

	public override void ProcessEntry(ProtoMatchEvent matchEvent)
	{
		base.ProcessEntry(matchEvent);
		PlayerId = matchEvent.defenderId;
		YardsGained = matchEvent.yards;
	}
}
