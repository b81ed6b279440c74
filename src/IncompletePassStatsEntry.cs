/// <summary>
/// An incomplete pass: PlayerId is the passer.
/// </summary>
public class IncompletePassStatsEntry : SimStatsEntry
{
	public override bool IsEventRelevant(ProtoMatchEvent matchEvent)
	{
		return matchEvent.type == ProtoMatchEvent.PlayTypes.incomplete;
	}

	public override void ProcessEntry(ProtoMatchEvent matchEvent)
	{
		base.ProcessEntry(matchEvent);
		PlayerId = matchEvent.passerId;
	}
}
