/*
 * Sends a create call to the "request" service with a request id and name, a list of receiver ids
 * and four tracking fields; the public constants serve as the parameter keys.
 */
using System.Collections.Generic;
using Wellezo.Zdk.ZMiniJSON;

public class RequestService : BaseService
{
	public const string SERVICE_NAME = "request";

	public const string REQUEST_CREATE = "create";

	public const string REQUEST_NAME = "requestName";

	public const string REQUEST_ID = "requestId";

	public const string REQUEST_PIDS = "playerIds";

	public const string REQUEST_UID = "uid";

	public const string REQUEST_SENDER = "senderName";

	public const string TRACK_CATEGORY = "category";

	public const string TRACK_SUBCATEGORY = "subcategory";

	public const string TRACK_FAMILY = "family";

	public const string TRACK_GENUS = "genus";

	/// <summary>
	/// The private constructor keeps the class static-only, so every use goes through
	/// SendRequestResponse.
	/// </summary>
	private RequestService()
	{
	}

	public static void SendRequestResponse(string playerId, string requestid, List<string> receiverIds, string requestName, string category, string subcategory, string family, string genus, ServiceResultHandler callback)
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		// Receiver ids become a JSON array that is then URL-escaped so the list fits one string
		// parameter, the same way consumable and roster lists are sent.
		string value = Json.Serialize(receiverIds);
		string value2 = UnityEngine.WWW.EscapeURL(value);
		dictionary.Add("requestId", requestid);
		dictionary.Add("requestName", requestName);
		dictionary.Add("playerIds", value2);
		dictionary.Add("uid", playerId);
		dictionary.Add("category", category);
		dictionary.Add("subcategory", subcategory);
		dictionary.Add("family", family);
		dictionary.Add("genus", genus);
		CallService("request", "create", dictionary, callback);
	}
}
