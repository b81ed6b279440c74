/*
 * Wraps the "Draft" service calls. Each public method starts from a parameter dictionary holding
 * the current player's uid, adds its own keys and sends through CallService, so leaving the
 * callback null sends the request write-only.
 */
using System.Collections.Generic;

public class DraftClientService : BaseService
{
	private static string kServiceName = "Draft";

	private static string kServiceParamRookieId = "rookieId";

	private static string kServiceParamMentorId = "mentorId";

	private static string kServiceParamSkill = "skill";

	public static void DraftPlayer(string rookieId, ServiceResultHandler callback = null)
	{
		string serviceMethod = "draftPlayer";
		Dictionary<string, string> defaultParamters = GetDefaultParamters();
		defaultParamters.Add(kServiceParamRookieId, rookieId);
		CallService(kServiceName, serviceMethod, defaultParamters, callback);
	}

	public static void TestDraftHook(string hookId, ServiceResultHandler callback = null)
	{
		string serviceMethod = "TestDraftHook";
		Dictionary<string, string> defaultParamters = GetDefaultParamters();
		// The hook id is sent under the literal key "hookId".
		defaultParamters.Add("hookId", hookId);
		CallService(kServiceName, serviceMethod, defaultParamters, callback);
	}

	public static void AssignMentor(string rookieId, string mentorId, ServiceResultHandler callback = null)
	{
		string serviceMethod = "assignMentor";
		Dictionary<string, string> defaultParamters = GetDefaultParamters();
		defaultParamters.Add(kServiceParamRookieId, rookieId);
		// Both ids go in one request; Dictionary.Add throws if a key is repeated, so neither may
		// be "uid".
		defaultParamters.Add(kServiceParamMentorId, mentorId);
		CallService(kServiceName, serviceMethod, defaultParamters, callback);
	}

	public static void WorkoutRookie(string rookieId, ServiceResultHandler callback = null)
	{
		string serviceMethod = "workoutRookie";
		Dictionary<string, string> defaultParamters = GetDefaultParamters();
		defaultParamters.Add(kServiceParamRookieId, rookieId);
		CallService(kServiceName, serviceMethod, defaultParamters, callback);
	}

	public static void ApplyRookieSkillPoint(string rookieId, string skill, ServiceResultHandler callback = null)
	{
		string serviceMethod = "applyRookieSkillPoint";
		Dictionary<string, string> defaultParamters = GetDefaultParamters();
		defaultParamters.Add(kServiceParamRookieId, rookieId);
		// The skill string is sent as given, with no check against known skill names.
		defaultParamters.Add(kServiceParamSkill, skill);
		CallService(kServiceName, serviceMethod, defaultParamters, callback);
	}

	public static void AutoAssignRookieSkillPoints(string rookieId, ServiceResultHandler callback = null)
	{
		string serviceMethod = "autoAssignRookieSkillPoints";
		Dictionary<string, string> defaultParamters = GetDefaultParamters();
		// Unlike ApplyRookieSkillPoint, no skill is named here; only the rookie is sent.
		defaultParamters.Add(kServiceParamRookieId, rookieId);
		CallService(kServiceName, serviceMethod, defaultParamters, callback);
	}

	public static void UpdateDraftInfo(ServiceResultHandler callback = null)
	{
		string serviceMethod = "updateDraftInfo";
		Dictionary<string, string> defaultParamters = GetDefaultParamters();
		// Sends only the uid.
		CallService(kServiceName, serviceMethod, defaultParamters, callback);
	}

	/// <summary>
	/// Builds a fresh dictionary on each call, so keys added for one request never carry into the
	/// next; the uid is read from SVGameManager.PlayerID at call time.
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
