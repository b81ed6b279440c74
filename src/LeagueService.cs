/*
 * Asks the "League" service to find a beginner league and join the given team to it, using the uid
 * the caller supplies rather than SVGameManager.PlayerID.
 */
using System.Collections.Generic;

public class LeagueService : BaseService
{
	private static string kServiceName = "League";
	public const string kPackLeagueId = "leagueId";
	public const string kPackTeamId = "teamId";
	public const string kPackSeasonId = "seasonId";
	private static string kServiceParamLeagueId = "leagueId";
	private static string kServiceParamWeekNumberId = "weekNumber";
	private static string kServiceParamMatchNumberId = "matchNumber";

	public static void FindAndJoinBeginnerLeague(string userId, string teamId, ServiceResultHandler callback)
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("uid", userId);
		// The team id uses the same "teamId" key as BaseService.kServiceParamTeamId.
		dictionary.Add("teamId", teamId);
		CallService(kServiceName, "findAndJoinBeginnerLeague", dictionary, callback);
	}
}
