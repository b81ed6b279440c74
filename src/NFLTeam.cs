using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A team with its players: the league team (ProtoTeam) and the user's roster and depth chart
/// (ProtoUserTeam). Players put up for auction (escrow) and drafted rookies are kept apart and
/// are only included when asked for.
/// </summary>
public class NFLTeam
{
	public ProtoTeam protoTeam;
	public DepthChart depthChart;

	private List<NFLPlayer> m_players = new List<NFLPlayer>();
	private List<NFLPlayer> m_escrowPlayers;
	private List<NFLPlayer> m_rookies;

	public NFLTeam(ProtoTeam protoTeam, ProtoUserTeam userTeam, List<NFLPlayer> escrowPlayers, List<NFLPlayer> rookies)
	{
		this.protoTeam = protoTeam;
		m_escrowPlayers = escrowPlayers ?? new List<NFLPlayer>();
		m_rookies = rookies ?? new List<NFLPlayer>();
		if (userTeam != null)
		{
			depthChart = new DepthChart(userTeam.depthChart);
			if (userTeam.roster != null)
			{
				foreach (ProtoUserPlayer userPlayer in userTeam.roster)
				{
					NFLPlayer player = new NFLPlayer(userPlayer.properties);
					player.Team = this;
					m_players.Add(player);
				}
			}
		}
	}

	public string TeamId
	{
		get { return protoTeam != null ? protoTeam.teamId : null; }
	}

	public string Name
	{
		get { return protoTeam != null ? protoTeam.name : string.Empty; }
	}

	public string Icon
	{
		get { return protoTeam != null ? protoTeam.icon : string.Empty; }
	}

	public Color Color
	{
		get { return protoTeam != null ? protoTeam.GetColor() : Color.white; }
	}

	/// <summary>The mean OVR of the roster on the 0-100 scale, 0 without players.</summary>
	public float TeamOvr
	{
		get
		{
			float sum = 0f;
			foreach (NFLPlayer player in m_players)
			{
				sum += player.Ovr;
			}
			return m_players.Count > 0 ? sum * 100f / m_players.Count : 0f;
		}
	}

	/// <summary>The player by his user player id, or by his catalogue player id (as a rookie's mentor is kept).</summary>
	public NFLPlayer GetPlayer(string userPlayerId, bool includeEscrow = false, bool includeRookies = false)
	{
		return GetPlayerList(includeEscrow, includeRookies).Find(p => p.UserPlayerId == userPlayerId || p.PlayerId == userPlayerId);
	}

	public List<NFLPlayer> GetPlayerList(bool includeEscrow = false, bool includeRookies = false)
	{
		List<NFLPlayer> list = new List<NFLPlayer>(m_players);
		if (includeEscrow)
		{
			list.AddRange(m_escrowPlayers);
		}
		if (includeRookies)
		{
			list.AddRange(m_rookies);
		}
		return list;
	}

	/// <summary>The team name in title case, as a story names it.</summary>
	public string NameAsTitle
	{
		get { return System.Globalization.CultureInfo.InvariantCulture.TextInfo.ToTitleCase(Name.ToLowerInvariant()); }
	}

	public List<NFLPlayer> GetPlayersByPosition(string position, bool includeEscrow, bool includeRookies)
	{
		return GetPlayerList(includeEscrow, includeRookies).FindAll(p => p.Position == position);
	}

	/// <summary>
	/// True when the player heads the depth chart (the team's, unless another is given) at his position.
	/// </summary>
	public bool IsStarter(NFLPlayer player, DepthChart chart = null)
	{
		chart = chart ?? depthChart;
		List<string> ids = chart != null && player != null ? chart.GetPlayerIds(player.Position) : null;
		return ids != null && ids.Count > 0 && ids[0] == player.UserPlayerId;
	}

	/// <summary>
	/// The team's player at the position with the highest attribute ("energy", "confidence", else
	/// OVR); null when none plays there.
	/// </summary>
	public NFLPlayer GetTopPlayerByPositionAndAttribute(string position, string attribute)
	{
		NFLPlayer top = null;
		foreach (NFLPlayer player in m_players)
		{
			if (player.Position == position && (top == null || Attribute(player, attribute) > Attribute(top, attribute)))
			{
				top = player;
			}
		}
		return top;
	}

	private static float Attribute(NFLPlayer player, string attribute)
	{
		return attribute == "energy" ? player.Energy : attribute == "confidence" ? player.Confidence : player.Ovr;
	}
}
