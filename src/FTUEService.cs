/*
 * Reports first-time-experience step progress to the "FTUE" service, tagging each call with the
 * current player's uid from SVGameManager.PlayerID.
 */
using System.Collections.Generic;

public class FTUEService : BaseService
{
	private static string kServiceName = "FTUE";

	private static string kServiceParamStepId = "stepId";

	/// <summary>
	/// The callback is optional here, so a step can be completed write-only; CollectFTUEStep below
	/// has no default, so callers must pass one.
	/// </summary>
	public static void CompleteFTUEStep(string stepId, ServiceResultHandler callback = null)
	{
		string serviceMethod = "completeFTUEStep";
		Dictionary<string, string> defaultParamters = GetDefaultParamters();
		defaultParamters.Add(kServiceParamStepId, stepId);
		CallService(kServiceName, serviceMethod, defaultParamters, callback);
	}

	public static void CollectFTUEStep(string stepId, ServiceResultHandler callback)
	{
		string serviceMethod = "collectFTUEStep";
		Dictionary<string, string> defaultParamters = GetDefaultParamters();
		defaultParamters.Add(kServiceParamStepId, stepId);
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
