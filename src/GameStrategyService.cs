/*
 * Saves the player's chosen game strategy to the "GameStrategy" service, tagged with the uid from
 * SVGameManager.PlayerID.
 */
using System.Collections.Generic;

public class GameStrategyService : BaseService
{
	private static string kServiceName = "GameStrategy";

	private static string kServiceParamStrategy = "strategy";

	public static void SaveGameStrategy(string strategy, ServiceResultHandler callback)
	{
		string serviceMethod = "setGameStrategy";
		Dictionary<string, string> defaultParamters = GetDefaultParamters();
		// The strategy string is sent unchanged, so any encoding is up to the caller.
		defaultParamters.Add(kServiceParamStrategy, strategy);
		CallService(kServiceName, serviceMethod, defaultParamters, callback);
	}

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
