/*
 * Sends scouting requests to the "Scouting" service with the current player's uid from
 * SVGameManager.PlayerID.
 */
using System.Collections.Generic;

public class ScoutingService : BaseService
{
	private static string kServiceName = "Scouting";

	private static string kServiceUniqueKey = "uniqueKey";

	public static void ScoutMatch(string uniqueKey, ServiceResultHandler callback = null)
	{
		string serviceMethod = "scoutMatch";
		Dictionary<string, string> defaultParamters = GetDefaultParamters();
		defaultParamters.Add(kServiceUniqueKey, uniqueKey);
		CallService(kServiceName, serviceMethod, defaultParamters, callback);
	}

	public static void ScheduleNotification(string matchId, ServiceResultHandler callback = null)
	{
		string serviceMethod = "scheduleNotification";
		Dictionary<string, string> defaultParamters = GetDefaultParamters();
		// The match id is sent under "uniqueKey", the same key ScoutMatch uses for its unique key.
		defaultParamters.Add(kServiceUniqueKey, matchId);
		CallService(kServiceName, serviceMethod, defaultParamters, callback);
	}

	/// <summary>
	/// Returns a new dictionary per call, so each request's keys start from the uid alone.
	/// </summary>
	private static Dictionary<string, string> GetDefaultParamters()
	{
		string value = SVGameManager.PlayerID.ToString();
		return new Dictionary<string, string>
		{
			{
				"uid",
				value
			}
		};
	}
}
