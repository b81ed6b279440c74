/*
 * Handles roster changes through the "roster" service: fetching the roster, swapping depth chart
 * positions, renewing contracts and releasing players. Each method sends the caller's uid plus its
 * own keys through CallService, so even GetRoster uses the write path. Swap lists are turned into
 * dictionaries with PlayerSwapData.ToDictionary, serialized as one JSON array and URL-escaped into
 * the single "swapMap" parameter. The public kResponse constants name keys that callers can read
 * from returned packs.
 */
using System.Collections.Generic;
using Wellezo.Zdk.ZMiniJSON;

public class RosterService : BaseService
{
	private static string kServiceName = "roster";
	public const string kResponseUser = "user";
	public const string kResponseSuccess = "success";
	public const string kResponseTrainingType = "trainingType";
	public const string kResponseFeatures = "features";
	public const string kResponseEntities = "entities";
	public const string kResponseRoster = "roster";
	public const string kResponsePlayers = "players";
	public const string kResponseTrainingEndTime = "trainingEndTime";
	public const string kResponseRosterSummary = "rosterSummary";
	public const string kResponseIsTraining = "isTraining";
	public const string kResponseHasPendingSkillPoints = "hasPendingSkillPoints";
	public const string kResponseCanHarvest = "canHarvest";

	private static string kServicePlayerId = "playerId";

	private static string kServiceParamSwapMap = "swapMap";

	private static string kServiceParamTrainingType = "trainingType";

	private static string kServiceParamIntensity = "intensity";

	private static string kServiceParamMapping = "intensityMap";

	private static string kServiceParamContractLength = "contractLength";

	private static string kServiceParamSalary = "salary";

	private static string kServiceParamSigningBonus = "signingBonus";

	public static void GetRoster(string userId, ServiceResultHandler callback)
	{
		string serviceMethod = "getRoster";
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("uid", userId);
		CallService(kServiceName, serviceMethod, dictionary, callback);
	}

	public static void SwapDepthChartPositions(string userId, DepthChart.PlayerSwapData swapData, ServiceResultHandler callback)
	{
		string serviceMethod = "swapDepthChartPositions";
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("uid", userId);
		// A single swap is still wrapped in a one-element list, so swapMap has the same array
		// shape here as in ReleasePlayer.
		string value = Json.Serialize(new List<Dictionary<string, string>>
		{
			swapData.ToDictionary()
		});
		string value2 = UnityEngine.WWW.EscapeURL(value);
		dictionary.Add(kServiceParamSwapMap, value2);
		CallService(kServiceName, serviceMethod, dictionary, callback);
	}

	public static void RenewContract(string userId, NFLPlayer player, int contractLength, int salary, int signingBonus, ServiceResultHandler callback)
	{
		string serviceMethod = "renewContract";
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("uid", userId);
		// The player is identified by player.ToString(), and the three contract terms go as
		// decimal strings.
		dictionary.Add(kServicePlayerId, player.ToString());
		dictionary.Add(kServiceParamContractLength, contractLength.ToString());
		dictionary.Add(kServiceParamSalary, salary.ToString());
		dictionary.Add(kServiceParamSigningBonus, signingBonus.ToString());
		CallService(kServiceName, serviceMethod, dictionary, callback);
	}

	public static void ReleasePlayer(string userId, NFLPlayer player, List<DepthChart.PlayerSwapData> substitutions, ServiceResultHandler callback)
	{
		string serviceMethod = "sackPlayer";
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("uid", userId);
		dictionary.Add(kServicePlayerId, player.ToString());
		// A null substitutions list leaves out swapMap entirely, while an empty list sends an
		// escaped "[]"; each swap becomes one object in the array, so two swaps give a two-element
		// array.
		if (substitutions != null)
		{
			List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
			foreach (DepthChart.PlayerSwapData substitution in substitutions)
			{
				list.Add(substitution.ToDictionary());
			}
			string value = Json.Serialize(list);
			string value2 = UnityEngine.WWW.EscapeURL(value);
			// Uses the same key as SwapDepthChartPositions.
			dictionary.Add(kServiceParamSwapMap, value2);
		}
		CallService(kServiceName, serviceMethod, dictionary, callback);
	}
}
