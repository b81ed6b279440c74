/*
 * Sends consumable-use requests to the "consumables" service through CallService, either for one
 * player or for a batch.
 */
using System.Collections.Generic;
using Wellezo.Zdk.ZMiniJSON;

public class ConsumableService : BaseService
{
	private static string kServiceName = "consumables";
	public const string kResponseUser = "user";
	public const string kResponseSuccess = "success";

	private static string kServiceParamConsumableTarget = "consumableTarget";
	private static string kServiceParamConsumableName = "consumableName";
	private static string kServiceParamConsumableAmount = "consumableAmount";

	public static void UseConsumable(string userId, NFLPlayer player, string consumableName, ServiceResultHandler callback)
	{
		string serviceMethod = "useConsumable";
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("uid", userId);
		// The single-player call identifies the target by player.ToString(), while the batch call
		// below uses UserPlayerId values.
		dictionary.Add(kServiceParamConsumableTarget, player.ToString());
		dictionary.Add(kServiceParamConsumableName, consumableName);
		CallService(kServiceName, serviceMethod, dictionary, callback);
	}

	public static void UseConsumables(string userId, List<NFLPlayer> players, string consumableName, int itemQty, ServiceResultHandler callback)
	{
		string serviceMethod = "useConsumables";
		List<string> list = new List<string>();
		foreach (NFLPlayer player in players)
		{
			list.Add(player.UserPlayerId);
		}
		// The ids become a JSON array, e.g. ids "7" and "9" give ["7","9"], which is then
		// URL-escaped to fit one string parameter; an empty list sends an escaped "[]".
		string value = Json.Serialize(list);
		string value2 = UnityEngine.WWW.EscapeURL(value);
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("uid", userId);
		dictionary.Add(kServiceParamConsumableTarget, value2);
		dictionary.Add(kServiceParamConsumableName, consumableName);
		// The quantity is sent as its decimal string.
		dictionary.Add(kServiceParamConsumableAmount, itemQty.ToString());
		CallService(kServiceName, serviceMethod, dictionary, callback);
	}
}
