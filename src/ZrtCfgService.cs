/*
 * Fetches the client's runtime configuration, returned under the zrtCfg key, via CallReadService
 * with only the current player's id as a parameter.
 */
using Wellezo.Zdk;
using System.Collections.Generic;

public class ZrtCfgService : BaseService
{
	public const string kResponseClientZRuntimeCfg = "zrtCfg";

	private const string kServiceName = "ZrtCfg";

	// Default Constructor
	public ZrtCfgService() : base()
	{
	}

	public static void Get(ServiceResultHandler callback)
	{
		string serviceName = kServiceName;
		string serviceMethod = "get";
		Dictionary<string, string> parms = new Dictionary<string, string>();
		parms.Add(kServiceParamUserId, SVGameManager.PlayerID.ToString());

		CallReadService(serviceName, serviceMethod, parms, callback);
	}
}
