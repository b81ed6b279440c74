/// <summary>
/// A field goal try, made or missed: PlayerId is the kicker.
/// </summary>
public class FieldGoalAttemptStatsEntry : SimStatsEntry
{
	public override bool IsEventRelevant(ProtoMatchEvent matchEvent)
	{
		return matchEvent.type == ProtoMatchEvent.PlayTypes.fgmade || matchEvent.type == ProtoMatchEvent.PlayTypes.fgmissed;
	}
}
