/// <summary>
/// A tackle on the play: PlayerId is the tackler, of either side.
/// </summary>
public class TackleStatsEntry : SimStatsEntry
{
	public override bool IsEventRelevant(ProtoMatchEvent matchEvent)
	{
		return !string.IsNullOrEmpty(matchEvent.tacklerId);
	}

	public override void ProcessEntry(ProtoMatchEvent matchEvent)
	{
		base.ProcessEntry(matchEvent);
		PlayerId = matchEvent.tacklerId;
	}
}
