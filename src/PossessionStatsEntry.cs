/// <summary>
/// Game seconds a play took, counted to the side that had the ball.
/// </summary>
public class PossessionStatsEntry : SimStatsEntry
{
	public int PossessionTime;

	public override bool IsEventRelevant(ProtoMatchEvent matchEvent)
	{
		return matchEvent.playTime > 0;
	}

	public override void ProcessEntry(ProtoMatchEvent matchEvent)
	{
		base.ProcessEntry(matchEvent);
		PossessionTime = matchEvent.playTime;
	}
}
