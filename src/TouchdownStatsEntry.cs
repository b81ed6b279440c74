/// <summary>
/// A touchdown, logged under the side that had the ball at the snap: PlayerId is the scorer, the returner or defender when the other side scored.
/// </summary>
public class TouchdownStatsEntry : SimStatsEntry
{
	public string QBPlayerId;

	public override bool IsEventRelevant(ProtoMatchEvent matchEvent)
	{
		return matchEvent.touchdown;
	}

	public override void ProcessEntry(ProtoMatchEvent matchEvent)
	{
		base.ProcessEntry(matchEvent);
		QBPlayerId = matchEvent.passerId;
		if (EventType == ProtoMatchEvent.PlayTypes.punt || EventType == ProtoMatchEvent.PlayTypes.kickoff)
		{
			PlayerId = matchEvent.returnerId;
		}
		else if (EventType == ProtoMatchEvent.PlayTypes.interception || EventType == ProtoMatchEvent.PlayTypes.fumble)
		{
			PlayerId = matchEvent.defenderId;
		}
	}
}
