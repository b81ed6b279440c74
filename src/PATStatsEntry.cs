/// <summary>
/// A try after a touchdown: PlayerId is the kicker, PointsScored 1 for a made kick.
/// </summary>
public class PATStatsEntry : SimStatsEntry
{
	public int PointsScored;

	public override bool IsEventRelevant(ProtoMatchEvent matchEvent)
	{
		return matchEvent.type == ProtoMatchEvent.PlayTypes.pat;
	}

	public override void ProcessEntry(ProtoMatchEvent matchEvent)
	{
		base.ProcessEntry(matchEvent);
		PointsScored = matchEvent.points;
	}
}
