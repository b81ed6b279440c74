/*
 * Calls the "premiumFreeAgent" service to fetch data, sign a player, speed up, or start a search.
 * Each request starts with the current player's uid from SVGameManager.PlayerID and adds a player
 * id and index where needed. Numbers are sent as decimal strings. With a null callback,
 * CallService sends the request write-only.
 */
using System.Collections.Generic;

public class PremiumFreeAgentService : BaseService
{
	private static string kServiceName = "premiumFreeAgent";

	private static string kServicePlayerId = "playerId";

	private static string kIndex = "index";

	private static string kCost = "cost";

	/// <summary>
	/// Even this data fetch goes through CallService rather than the read endpoint, so it returns
	/// data only when a callback is given.
	/// </summary>
	public static void Fetch(ServiceResultHandler callback = null)
	{
		string serviceMethod = "getData";
		Dictionary<string, string> defaultParamters = GetDefaultParamters();
		CallService(kServiceName, serviceMethod, defaultParamters, callback);
	}

	public static void PurchasePlayer(int index, string playerId, ServiceResultHandler callback = null)
	{
		string serviceMethod = "sign";
		Dictionary<string, string> defaultParamters = GetDefaultParamters();
		defaultParamters.Add(kServicePlayerId, playerId);
		defaultParamters.Add(kIndex, index.ToString());
		CallService(kServiceName, serviceMethod, defaultParamters, callback);
	}

	public static void PurchaseShortcut(int index, string playerId, int cost, ServiceResultHandler callback = null)
	{
		string serviceMethod = "speedup";
		Dictionary<string, string> defaultParamters = GetDefaultParamters();
		defaultParamters.Add(kServicePlayerId, playerId);
		defaultParamters.Add(kIndex, index.ToString());
		// The cost supplied by the caller is sent as its decimal string, next to the player id and
		// index.
		defaultParamters.Add(kCost, cost.ToString());
		CallService(kServiceName, serviceMethod, defaultParamters, callback);
	}

	public static void StartSearch(int index, string playerId, ServiceResultHandler callback = null)
	{
		string serviceMethod = "startSearch";
		Dictionary<string, string> defaultParamters = GetDefaultParamters();
		defaultParamters.Add(kServicePlayerId, playerId);
		defaultParamters.Add(kIndex, index.ToString());
		CallService(kServiceName, serviceMethod, defaultParamters, callback);
	}

	/// <summary>
	/// Returns a new dictionary per call, so each request starts from the uid alone.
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
