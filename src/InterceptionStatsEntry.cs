/// <summary>
/// An interception, logged under the offense: PlayerId is the interceptor.
/// </summary>
public class InterceptionStatsEntry : SimStatsEntry
{
	public string PassingPlayer;
	public string OffensePlayer;

	public override bool IsEventRelevant(ProtoMatchEvent matchEvent)
	{
		return matchEvent.type == ProtoMatchEvent.PlayTypes.interception;
	}

	public override void ProcessEntry(ProtoMatchEvent matchEvent)
	{
		base.ProcessEntry(matchEvent);
		PlayerId = matchEvent.defenderId;
		PassingPlayer = matchEvent.passerId;
		OffensePlayer = matchEvent.playerId;
	}
}
