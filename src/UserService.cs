/*
 * Wraps the server's User service. Each static method builds a string parameter dictionary headed
 * by the user id, then hands it with a method name to CallService, which reports to the caller's
 * handler. The public constants name keys found in server responses and values used in requests;
 * TrainingService reuses several of them. Login is the only method that gathers data beyond its
 * arguments: it pulls visit-source tracking values and, when a session exists, client and network
 * identifiers that are both sent and logged.
 */
using System.Collections.Generic;
using UnityEngine;
using Wellezo.Zdk;
using Wellezo.Zdk.ZMiniJSON;

public class UserService : BaseService
{
	/// <summary>
	/// Keys read from server responses; TrainingService aliases several of them, so renaming one
	/// changes both classes.
	/// </summary>
	public const string kResponseUser = "user";
	public const string kResponseFeatures = "features";
	public const string kResponseCurrentTime = "currentTime";
	public const string kResponseSuccess = "success";
	public const string kResponseTrainingType = "trainingType";
	public const string kResponseTrainingEndTime = "trainingEndTime";
	public const string kResponseRosterSummary = "rosterSummary";
	public const string kResponseRoster = "roster";
	public const string kResponsePlayers = "players";
	public const string kResponseDepthChart = "depthChart";
	public const string kResponseIsTraining = "isTraining";
	public const string kResponseHasPendingSkillPoints = "hasPendingSkillPoints";
	public const string kResponseCanHarvest = "canHarvest";
	public const string kResponseMessageType = "messageType";
	public const string kResponseMessageCode = "messageCode";
	public const string kResponseMessagePayload = "messagePayload";
	public const string kResponseMessageParams = "messageParams";
	public const string kResponseMessageString = "messageString";
	public const string kResponseMessageTime = "messageTime";
	public const string kResponseMessageId = "messageId";

	public const string kRequestParamAuction = "auction";
	public const string kRequestParamLose = "lose";
	public const string kRequestParamWin = "win";

	private const string kServiceName = "User";
	private const string kServiceParamPlayerId = "playerId";
	private const string kServiceParamTrainingType = "trainingType";
	private const string kServiceParamIntensity = "intensity";
	private const string kServiceParamMapping = "intensityMap";
	private const string kServiceParamVisitSource = "visitSource";
	private const string kServiceParamAffiliate = "affiliate";
	private const string kServiceParamCreative = "creative";
	private const string kServiceParamFamily = "family";
	private const string kServiceParamUserData = "userData";

	// Default Constructor
	public UserService() : base()
	{
	}

	#region UserService functions
	// Login the user and do everything necessary to process the request
	public static void Login(string userId, ServiceResultHandler callback)
	{
		string source = string.Empty;
		string category = string.Empty;
		string subCategory = string.Empty;
		string trackData = string.Empty;

		Dictionary<string, string> parms = new Dictionary<string, string>();
		// userId is already a string, and calling ToString on it throws if it is null.
		parms.Add(kServiceParamUserId, userId.ToString());

		// Each tracking field stays empty unless the visit-source info exists and has that key.
		// The fields are sent under other names: source as visitSource, category as affiliate,
		// subCategory as creative and trackData as family.
		var visitSourceInfo = StatManager.Instance.GetVisitSourceInfo();
		if (visitSourceInfo != null)
		{
			source = visitSourceInfo.GetOrDefault("source", source);
			category = visitSourceInfo.GetOrDefault("category", category);
			subCategory = visitSourceInfo.GetOrDefault("subCategory", subCategory);
			trackData = visitSourceInfo.GetOrDefault("trackData", trackData);
		}

		parms.Add(kServiceParamVisitSource, source);
		parms.Add(kServiceParamAffiliate, category);
		parms.Add(kServiceParamCreative, subCategory);
		parms.Add(kServiceParamFamily, trackData);

		if (DapiClientV2.Singleton.CurrentSessionObject != null)
		{
			// The client id and network id are cast to int and formatted as decimal strings.
			parms.Add("clientId", string.Format("{0}", (int) WellezoConstants.ClientId));
			parms.Add("primarySn", string.Format("{0}", (int) DapiClientV2.Singleton.CurrentSessionObject.SnId));
			parms.Add("primaryZid", DapiClientV2.Singleton.Zid.ToString());
			// The tracking count reads its fields back from parms, so it logs exactly what the
			// login request carries; without a session object, neither these parameters nor the
			// count are produced.
			StatManager.Instance.TrackCount("userlogin", parms["clientId"], parms["primarySn"], parms["primaryZid"], parms[kServiceParamVisitSource], 1);
		}

		CallService(kServiceName, "login", parms, callback);
	}

	// Gets the user's blob so that we can show a summary of what changed since they
	// last logged in
	public static void GetUserBlob(string userId, ServiceResultHandler callback)
	{
		string serviceMethod = "getBlob";
		Dictionary<string, string> parms = new Dictionary<string, string>();
		parms.Add(kServiceParamUserId, userId);

		CallService(kServiceName, serviceMethod, parms, callback);
	}

	// Gets all the user's messages from the server to display in their Messages Box
	public static void GetAllMessages(string userId, ServiceResultHandler callback)
	{
		string serviceMethod = "getAllMessages";
		Dictionary<string, string> parms = new Dictionary<string, string>();
		parms.Add(kServiceParamUserId, userId);

		CallService(kServiceName, serviceMethod, parms, callback);
	}

	// Deletes a single message by id
	public static void DeleteMessage(string userId, string messageId, ServiceResultHandler callback)
	{
		string serviceMethod = "deleteMessage";
		Dictionary<string, string> parms = new Dictionary<string, string>();
		parms.Add(kServiceParamUserId, userId);
		// The request key reuses the messageId response-key constant.
		parms.Add(kResponseMessageId, messageId);

		CallService(kServiceName, serviceMethod, parms, callback);
	}
		
	// Get every blob summary from the user's blob in one call to the server
	public static void GetAllBlobSummaries(string userId, ServiceResultHandler callback)
	{
		string serviceMethod = "getAllBlobSummaries";
		Dictionary<string, string> parms = new Dictionary<string, string>();
		parms.Add(kServiceParamUserId, userId);

		CallService(kServiceName, serviceMethod, parms, callback);
	}

	// Delete the messages matching the given type, code and params from the user's messages box at once
	public static void DeleteMessages(string userId, string messageType, string messageCode, string messageParams, ServiceResultHandler callback)
	{
		string serviceMethod = "deleteMessages";
		Dictionary<string, string> parms = new Dictionary<string, string>();
		parms.Add(kServiceParamUserId, userId);
		parms.Add(kResponseMessageType, messageType);
		parms.Add(kResponseMessageCode, messageCode);
		parms.Add(kResponseMessageParams, messageParams);

		CallService(kServiceName, serviceMethod, parms, callback);
	}

	public static void SetVisitSource(string userId, string visitSource, ServiceResultHandler callback)
	{
		string serviceMethod = "setVisitSource";
		Dictionary<string, string> parms = new Dictionary<string, string>();
		parms.Add(kServiceParamUserId, userId);
		parms.Add(kServiceParamVisitSource, visitSource);

		CallService(kServiceName, serviceMethod, parms, callback);
	}

	/// <summary>
	/// userData is sent as one URL-escaped JSON string under the userData key.
	/// </summary>
	public static void AddNFLSignUpData(string userId, Dictionary<string, string> userData, ServiceResultHandler callback)
	{
		string serviceMethod = "addNFLSignUpData";
		Dictionary<string, string> parms = new Dictionary<string, string>();
		parms.Add(kServiceParamUserId, userId);
		string jsonValues = Json.Serialize(userData);
		string escapedValues = WWW.EscapeURL(jsonValues);
		parms.Add(kServiceParamUserData, escapedValues);

		CallService(kServiceName, serviceMethod, parms, callback);
	}
	#endregion
}
