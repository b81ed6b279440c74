using System;
using System.Collections.Generic;

/// <summary>
/// One premium free agent slot: the player a scout found, waiting (Backlog) until he is offered,
/// then Available to sign for AvailableTime seconds. Its end time is the server's time the current
/// state ends.
/// </summary>
public class PremiumFreeAgentScout
{
	public enum StateEnum
	{
		Empty,
		Backlog,
		Available
	}

	private StateEnum m_state;
	private long m_endTime;
	private NFLPlayer m_player;

	/// <summary>
	/// Seconds the player stays on offer once available.
	/// </summary>
	public long AvailableTime { get; private set; }

	public PremiumFreeAgentScout(Dictionary<string, object> data)
	{
		m_state = (StateEnum)Enum.Parse(typeof(StateEnum), data.GetOrDefault("state", "Empty"), true);
		m_endTime = data.GetOrDefault("endTime", 0L);
		AvailableTime = data.GetOrDefault("availableTime", 0L);
		Dictionary<string, object> player = data.GetDictionary("player");
		m_player = player != null ? new NFLPlayer(player) : null;
	}

	public StateEnum GetState()
	{
		return m_state;
	}

	/// <summary>
	/// Seconds until the current state ends, 0 once it has.
	/// </summary>
	public long GetTimeRemaining()
	{
		return Math.Max(0, SVTime.ConvertServerTimeToClientTime(m_endTime) - SVTime.CurrentUnix());
	}

	public NFLPlayer GetNFLPlayer()
	{
		return m_player;
	}

	/// <summary>
	/// How much better (a fraction) the player is than the user's best at his position; 1 when the
	/// user has none there.
	/// </summary>
	public float UpgradeOverCurrentPosition()
	{
		NFLTeam team = TeamManager.Instance.GetNFLTeam();
		NFLPlayer current = team != null ? team.GetTopPlayerByPositionAndAttribute(m_player.Position, "ovr") : null;
		return current == null || current.Ovr <= 0f ? 1f : (m_player.Ovr - current.Ovr) / current.Ovr;
	}
}
