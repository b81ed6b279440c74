/// <summary>
/// A kickoff, logged under the kicking side: PlayerId is the kicker.
/// </summary>
public class KickOffStatsEntry : SimStatsEntry
{
	public int KickDistance;
	public bool TouchBack;
	public int ReturnDistance;
	public string ReturnPlayerId;

	public override bool IsEventRelevant(ProtoMatchEvent matchEvent)
	{
		return matchEvent.type == ProtoMatchEvent.PlayTypes.kickoff;
	}

	public override void ProcessEntry(ProtoMatchEvent matchEvent)
	{
		base.ProcessEntry(matchEvent);
		KickDistance = matchEvent.kickDistance;
		TouchBack = matchEvent.touchback;
		ReturnDistance = matchEvent.returnYards;
		ReturnPlayerId = matchEvent.returnerId;
	}
}
