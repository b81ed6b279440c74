/*
 * Builds requests to the server's roster and personal-trainer methods. Each static method puts the
 * caller's user id and its own arguments into a string dictionary, then passes it with a service
 * and method name to CallService along with the caller's result handler. Collection arguments such
 * as intensity maps, player lists and skill maps are serialized to JSON with MiniJSON and
 * URL-escaped, so each travels as a single string parameter. Several response-key constants alias
 * UserService's, so both classes read the same keys from responses.
 */
using System.Collections.Generic;
using UnityEngine;
using Wellezo.Zdk;
using Wellezo.Zdk.ZMiniJSON;

public class TrainingService : BaseService
{
	/// <summary>
	/// Because these are aliases, changing the UserService value changes the key here as well.
	/// </summary>
	public const string kResponseUser = UserService.kResponseUser;
	public const string kResponsePlayers = "players";
	public const string kResponseSuccess = UserService.kResponseSuccess;
	public const string kResponseTrainingType = UserService.kResponseTrainingType;
	public const string kResponseTrainingEndTime = UserService.kResponseTrainingEndTime;

	public const string kResponseInjuryDaysRemaining = "injuryDaysRemaining";
	public const string kResponseInjuryType = "lastInjuryType";
	public const string kResponseRosterSummary = "rosterSummary";
	public const string kResponseInjuries = "injuries";
	public const string kResponseIsTraining = UserService.kResponseIsTraining;
	public const string kResponseHasPendingSkillPoints = UserService.kResponseHasPendingSkillPoints;
	public const string kResponseCanHarvest = UserService.kResponseCanHarvest;
	public const string kResponsePhysicalEnergy = "physicalEnergy";
	public const string kResponsePendingSkillPoints = "pendingSkillPoints";
	public const string kResponseCost = "cost";
	public const string kResponseReward = "reward";

	/// <summary>
	/// Most methods use "Roster"; SetBatchTrainingIntensity uses the lower-case "roster", and
	/// TrainPlayer calls "PersonalTrainer".
	/// </summary>
	private const string kServiceName = "Roster";
	private const string kServiceNameLower = "roster";

	private const string kServiceParamPlayerId = "playerId";
	private const string kServiceParamPlayerList = "playerList";
	private const string kServiceParamTrackingSource = "trackingSource";
	private const string kServiceParamTrainingType = "trainingType";
	private const string kServiceParamIntensity = "intensity";
	private const string kServiceParamMapping = "intensityMap";
	private const string kServiceParamSkillName = "attr";
	private const string kServiceParamSkillMap = "skillMap";
	private const string kServiceParamTargetOvr = "targetOvr";
	private const string kServiceParamPoints = "points";

	public TrainingService() : base()
	{
	}

	public static void GetTrainingSummary(string userId, ServiceResultHandler callback)
	{
		string serviceMethod = "getTrainingSummary";
		Dictionary<string, string> parms = new Dictionary<string, string>();
		parms.Add(kServiceParamUserId, userId);

		CallService(kServiceName, serviceMethod, parms, callback);
	}

	/// <summary>
	/// Starts training of trainingType for the players in intensityMap; the map is sent as escaped
	/// JSON under intensityMap, the same encoding SetBatchTrainingIntensity uses.
	/// </summary>
	public static void StartTraining(string userId, string trainingType, Dictionary<NFLPlayer, string> intensityMap, ServiceResultHandler callback)
	{
		string serviceMethod = "train";
		Dictionary<string, string> parms = new Dictionary<string, string>();
		parms.Add(kServiceParamUserId, userId);
		parms.Add(kServiceParamTrainingType, trainingType);
		string json = Json.Serialize(intensityMap);
		// EscapeURL percent-encodes the JSON's quotes, braces and commas, so the whole map becomes
		// one plain string value.
		string escapedJson = WWW.EscapeURL(json);
		parms.Add(kServiceParamMapping, escapedJson);

		CallService(kServiceName, serviceMethod, parms, callback);
	}

	public static void SetTrainingIntensity(string userId, string playerId, string intensity, ServiceResultHandler callback)
	{
		string serviceMethod = "setTrainingIntensity";
		Dictionary<string, string> parms = new Dictionary<string, string>();
		parms.Add(kServiceParamUserId, userId);
		parms.Add(kServiceParamPlayerId, playerId);
		parms.Add(kServiceParamIntensity, intensity);

		CallService(kServiceName, serviceMethod, parms, callback);
	}

	/// <summary>
	/// Uses the same map encoding as StartTraining, sent to the lower-case service name.
	/// </summary>
	public static void SetBatchTrainingIntensity(string userId, Dictionary<NFLPlayer, string> intensityMap, ServiceResultHandler callback)
	{
		string serviceMethod = "setBatchTrainingIntensity";
		Dictionary<string, string> parms = new Dictionary<string, string>();
		parms.Add(kServiceParamUserId, userId);
		string json = Json.Serialize(intensityMap);
		string escapedJson = WWW.EscapeURL(json);
		parms.Add(kServiceParamMapping, escapedJson);

		CallService(kServiceNameLower, serviceMethod, parms, callback);
	}

	public static void HarvestSkillPoints(string userId, ServiceResultHandler callback)
	{
		string serviceMethod = "harvestSkillPoints";
		Dictionary<string, string> parms = new Dictionary<string, string>();
		parms.Add(kServiceParamUserId, userId);

		CallService(kServiceName, serviceMethod, parms, callback);
	}

	/// <summary>
	/// Sends the whole player list as escaped JSON, along with the caller's tracking source.
	/// </summary>
	public static void AutoApplyUpgradePoints(string userId, List<NFLPlayer> playerList, string trackingSource, ServiceResultHandler callback)
	{
		string serviceMethod = "autoApplyUpgradePoints";
		Dictionary<string, string> parms = new Dictionary<string, string>();
		parms.Add(kServiceParamUserId, userId);
		parms.Add(kServiceParamTrackingSource, trackingSource);
		string json = Json.Serialize(playerList);
		string escapedJson = WWW.EscapeURL(json);
		parms.Add(kServiceParamPlayerList, escapedJson);

		CallService(kServiceName, serviceMethod, parms, callback);
	}

	/// <summary>
	/// skillMap maps each player to skill names and point counts, and is serialized as nested JSON
	/// objects.
	/// </summary>
	public static void BatchApplyUpgradePoint(string userId, Dictionary<NFLPlayer, Dictionary<string, int>> skillMap, ServiceResultHandler callback)
	{
		string serviceMethod = "batchApplyUpgradePoints";
		Dictionary<string, string> parms = new Dictionary<string, string>();
		parms.Add(kServiceParamUserId, userId);
		string json = Json.Serialize(skillMap);
		string escapedJson = WWW.EscapeURL(json);
		parms.Add(kServiceParamSkillMap, escapedJson);

		CallService(kServiceName, serviceMethod, parms, callback);
	}

	/// <summary>
	/// The player id sent is whatever player.ToString() returns; tagetOvr is sent as its decimal
	/// string, e.g. 80 becomes "80".
	/// </summary>
	public static void TrainPlayer(string userId, NFLPlayer player, int tagetOvr, ServiceResultHandler callback)
	{
		string serviceMethod = "trainPlayer";
		Dictionary<string, string> parms = new Dictionary<string, string>();
		parms.Add(kServiceParamUserId, userId);
		parms.Add(kServiceParamPlayerId, player.ToString());
		parms.Add(kServiceParamTargetOvr, tagetOvr.ToString());

		CallService("PersonalTrainer", serviceMethod, parms, callback);
	}
}
