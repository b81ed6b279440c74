/// <summary>
/// A punt, logged under the kicking side: PlayerId is the punter, YardLine the distance to the opponent's goal.
/// </summary>
public class PuntingStatsEntry : SimStatsEntry
{
	public int KickDistance;
	public bool TouchBack;
	public int YardLine;
	public int ReturnDistance;
	public string ReturnPlayerId;

	public override bool IsEventRelevant(ProtoMatchEvent matchEvent)
	{
		return matchEvent.type == ProtoMatchEvent.PlayTypes.punt;
	}

	public override void ProcessEntry(ProtoMatchEvent matchEvent)
	{
		base.ProcessEntry(matchEvent);
		KickDistance = matchEvent.kickDistance;
		TouchBack = matchEvent.touchback;
		YardLine = matchEvent.yardLine;
		ReturnDistance = matchEvent.returnYards;
		ReturnPlayerId = matchEvent.returnerId;
	}
}
