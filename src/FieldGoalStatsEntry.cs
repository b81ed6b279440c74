/// <summary>
/// A made field goal: PlayerId is the kicker, YardsGained the kick's distance.
/// </summary>
public class FieldGoalStatsEntry : SimStatsEntry
{
	public int YardsGained;

	public override bool IsEventRelevant(ProtoMatchEvent matchEvent)
	{
		return matchEvent.type == ProtoMatchEvent.PlayTypes.fgmade;
	}

	public override void ProcessEntry(ProtoMatchEvent matchEvent)
	{
		base.ProcessEntry(matchEvent);
		YardsGained = matchEvent.kickDistance;
	}
}
