/// <summary>
/// One stat a play gives, logged by SimStatsObject under the event's team. Each concrete kind needs
/// a public parameterless constructor: SimStatsObject creates them by reflection.
/// </summary>
public abstract class SimStatsEntry
{
	public ProtoMatchEvent.PlayTypes EventType;
	public string PlayerId;

	public abstract bool IsEventRelevant(ProtoMatchEvent matchEvent);

	public virtual void ProcessEntry(ProtoMatchEvent matchEvent)
	{
		EventType = matchEvent.type;
		PlayerId = matchEvent.playerId;
	}

	public override string ToString()
	{
		return GetType().Name + " " + EventType + " " + PlayerId;
	}
}
