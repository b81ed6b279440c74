using System.Collections.Generic;

/// <summary>
/// One match: its two sides (SimData) and the stats its played events add up to (SimStats).
/// </summary>
public class GameSimMatch
{
	public GameSimObject SimData;
	public SimStatsObject SimStats;

	public GameSimMatch(GameSimObject simData)
	{
		SimData = simData;
		SimStats = new SimStatsObject(simData);
	}

	/// <summary>
	/// A match from a match reply's "match" node: "home" and "away" each a teamId with its
	/// "players" (as the roster reply gives them), then each of "events" played in order.
	/// </summary>
	public GameSimMatch(Dictionary<string, object> match) : this(ReadTeams(match))
	{
		foreach (Dictionary<string, object> matchEvent in match.GetList("events") ?? new List<Dictionary<string, object>>())
		{
			SimStats.ProcessSimEvent(ProtoMatchEvent.ParseFromDict(matchEvent));
		}
	}

	private static GameSimObject ReadTeams(Dictionary<string, object> match)
	{
		GameSimObject simData = new GameSimObject();
		simData.HomeNFLTeam = ReadTeam(match.GetDictionary("home"));
		simData.AwayNFLTeam = ReadTeam(match.GetDictionary("away"));
		simData.HomeTeam = simData.HomeNFLTeam.protoTeam;
		simData.AwayTeam = simData.AwayNFLTeam.protoTeam;
		return simData;
	}

	private static NFLTeam ReadTeam(Dictionary<string, object> side)
	{
		ProtoUserTeam userTeam = new ProtoUserTeam();
		userTeam.teamId = side.GetOrDefault("teamId", string.Empty);
		userTeam.roster = new List<ProtoUserPlayer>();
		foreach (Dictionary<string, object> player in side.GetList("players") ?? new List<Dictionary<string, object>>())
		{
			userTeam.roster.Add(new ProtoUserPlayer(player));
		}
		return new NFLTeam(TeamManager.Instance.GetProtoTeamById(userTeam.teamId), userTeam, null, null);
	}
}
