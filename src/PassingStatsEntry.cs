/// <summary>
/// A completed pass: PlayerId is the receiver.
/// </summary>
public class PassingStatsEntry : SimStatsEntry
{
	public string QuarterBackId;
	public int YardsGained;

	public override bool IsEventRelevant(ProtoMatchEvent matchEvent)
	{
		return matchEvent.type == ProtoMatchEvent.PlayTypes.pass;
	}

	public override void ProcessEntry(ProtoMatchEvent matchEvent)
	{
		base.ProcessEntry(matchEvent);
		QuarterBackId = matchEvent.passerId;
		YardsGained = matchEvent.yards;
	}
}
