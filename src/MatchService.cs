/*
 * Drives matches through the "match" service by starting, cycling, adding inputs, joining,
 * fetching the live feature and reading recaps. Every method builds its parameters from the
 * caller's user id via GetDefaultParamters and adds its own keys. All of them send with
 * CallService except GetMatchRecap, which uses the read endpoint. The public kResponse constants
 * name keys that callers can look up in returned packs.
 */
using System.Collections.Generic;

public class MatchService : BaseService
{
	private static string kServiceName = "match";

	public const string kResponseData = "data";

	public const string kResponseMatch = "match";

	public const string kResponseGameState = "game-state";

	public const string kResponsePlayIndex = "event-idx";

	public const string kResponseCycleResult = "cycleResult";

	public const string kResponseMatchId = "match-id";

	public const string kResponseMatchStartTime = "start-time";

	public const string kResponseInputs = "inputs";

	private static string kServiceParamMatchInputKey = "matchInputKey";

	private static string kServiceParamMatchInputValue = "matchInputValue";

	private static string kServiceParamUID1 = "uid1";

	private static string kServiceParamUID2 = "uid2";

	private static string kServiceParamHome = "homeTeamUserId";

	private static string kServiceParamAway = "awayTeamUserId";

	private static string kServiceParamWeekNumber = "weekNumber";

	private static string kServiceParamMatchNumber = "matchNumber";

	private static string kServiceParamMatchId = "matchId";

	/// <summary>
	/// uid1 and uid2 are sent unchanged, alongside the requesting user's uid.
	/// </summary>
	public static void StartMatch(string userId, string uid1, string uid2, ServiceResultHandler callback)
	{
		string serviceMethod = "startMatch";
		Dictionary<string, string> defaultParamters = GetDefaultParamters(userId);
		defaultParamters.Add(kServiceParamUID1, uid1);
		defaultParamters.Add(kServiceParamUID2, uid2);
		CallService(kServiceName, serviceMethod, defaultParamters, callback);
	}

	/// <summary>
	/// Sends exactly the same parameters as StartMatch; the two differ only in the server method
	/// name.
	/// </summary>
	public static void CycleMatch(string userId, string uid1, string uid2, ServiceResultHandler callback)
	{
		string serviceMethod = "cycleMatch";
		Dictionary<string, string> defaultParamters = GetDefaultParamters(userId);
		defaultParamters.Add(kServiceParamUID1, uid1);
		defaultParamters.Add(kServiceParamUID2, uid2);
		CallService(kServiceName, serviceMethod, defaultParamters, callback);
	}

	/// <summary>
	/// The input key and value are free-form strings, sent separately under matchInputKey and
	/// matchInputValue.
	/// </summary>
	public static void AddMatchInput(string userId, string inputKey, string inputValue, ServiceResultHandler callback)
	{
		string serviceMethod = "addMatchInput";
		Dictionary<string, string> defaultParamters = GetDefaultParamters(userId);
		defaultParamters.Add(kServiceParamMatchInputKey, inputKey);
		defaultParamters.Add(kServiceParamMatchInputValue, inputValue);
		CallService(kServiceName, serviceMethod, defaultParamters, callback);
	}

	public static void GetLiveMatchFeature(string userId, ServiceResultHandler callback)
	{
		string serviceMethod = "getLiveMatchFeature";
		Dictionary<string, string> defaultParamters = GetDefaultParamters(userId);
		CallService(kServiceName, serviceMethod, defaultParamters, callback);
	}

	/// <summary>
	/// This is the only call in this class that uses the read endpoint.
	/// </summary>
	public static void GetMatchRecap(string userId, string matchId, ServiceResultHandler callback)
	{
		string serviceMethod = "getMatchRecap";
		Dictionary<string, string> defaultParamters = GetDefaultParamters(userId);
		defaultParamters.Add(kServiceParamMatchId, matchId);
		CallReadService(kServiceName, serviceMethod, defaultParamters, callback);
	}

	public static void SendJoinMatchMessage(string userId, string matchId, ServiceResultHandler callback)
	{
		string serviceMethod = "joinMatch";
		Dictionary<string, string> defaultParamters = GetDefaultParamters(userId);
		defaultParamters.Add(kServiceParamMatchId, matchId);
		CallService(kServiceName, serviceMethod, defaultParamters, callback);
	}

	/// <summary>
	/// Unlike the other services' helpers, takes the uid as an argument instead of reading
	/// SVGameManager.PlayerID, and returns a new dictionary each call.
	/// </summary>
	private static Dictionary<string, string> GetDefaultParamters(string userId)
	{
		return new Dictionary<string, string>
		{
			{
				"uid",
				userId
			}
		};
	}
}
