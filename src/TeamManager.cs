using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The league's teams (ProtoTeam records) and the user's team, built from a server reply's
/// "roster" (teamId), "players" and "depthChart".
/// </summary>
public class TeamManager : MonoBehaviour
{
	public static TeamManager Instance { get; private set; }

	private ProtoUserTeam m_userTeam;
	private NFLTeam m_team;

	private void Awake()
	{
		Instance = this;
	}

	public string UserTeamId
	{
		get { return m_userTeam != null ? m_userTeam.teamId : null; }
	}

	public NFLTeam GetNFLTeam()
	{
		return m_team;
	}

	public ProtoTeam GetProtoTeamById(string teamId)
	{
		return GetAllTeams().Find(team => team.teamId == teamId);
	}

	/// <summary>A new list of every team, by id.</summary>
	public List<ProtoTeam> GetAllTeams()
	{
		List<ProtoTeam> teams = new List<ProtoTeam>(SVProtoDatabase.GetDataByType<ProtoTeam>(true).Values);
		teams.Sort((a, b) => string.CompareOrdinal(a.id, b.id));
		return teams;
	}

	public List<ProtoTeam> GetTeamsByDivision(string conference, string division)
	{
		return GetAllTeams().FindAll(team => team.conference == conference && team.division == division);
	}

	/// <summary>The division names: North, South, East, West.</summary>
	public static List<string> GetDivisionStrings()
	{
		List<string> names = new List<string>(Enum.GetNames(typeof(Division)));
		names.Remove(Division.UNSET.ToString());
		return names;
	}

	public bool IsLocalUserPlayer(NFLPlayer player)
	{
		return player != null && m_team != null && m_team.GetPlayer(player.UserPlayerId, true, true) != null;
	}

	/// <summary>
	/// With a "roster" the user's team is built anew from it and "players"/"depthChart"; with
	/// "players" alone the players already on the team take their new values.
	/// </summary>
	public void UpdateFromResult(Dictionary<string, object> result)
	{
		Dictionary<string, object> roster = result.GetDictionary("roster");
		List<Dictionary<string, object>> players = result.GetList<Dictionary<string, object>>("players");
		if (roster != null)
		{
			m_userTeam = new ProtoUserTeam();
			m_userTeam.teamId = roster.GetOrDefault("teamId", string.Empty);
			m_userTeam.roster = new List<ProtoUserPlayer>();
			m_userTeam.depthChart = result.GetDictionary("depthChart") ?? new Dictionary<string, object>();
			foreach (Dictionary<string, object> player in players ?? new List<Dictionary<string, object>>())
			{
				m_userTeam.roster.Add(new ProtoUserPlayer(player));
			}
			m_team = new NFLTeam(GetProtoTeamById(m_userTeam.teamId), m_userTeam, null, null);
		}
		else if (players != null && m_team != null)
		{
			foreach (Dictionary<string, object> data in players)
			{
				NFLPlayer player = m_team.GetPlayer(data.GetOrDefault("userPlayerId", string.Empty), true, true);
				if (player != null)
				{
					player.UpdateData(data);
				}
			}
		}
	}

	/// <summary>Makes the league team teamId the user's; the players stay the ones held.</summary>
	public void SetUserTeam(string teamId)
	{
		if (m_userTeam == null)
		{
			m_userTeam = new ProtoUserTeam();
		}
		m_userTeam.teamId = teamId;
		m_team = m_team ?? new NFLTeam(null, m_userTeam, null, null);
		m_team.protoTeam = GetProtoTeamById(teamId);
	}
}
