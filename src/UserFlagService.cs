/*
 * Sends flag updates to the server's Flag service, marking each flag locally before the request
 * goes out.
 */
using System.Collections.Generic;
public class UserFlagService : BaseService
{
	private const string kServiceName = "Flag";
	private const string kServiceParamFlag = "flagConfig";

	// Default Constructor
	public UserFlagService() : base()
	{
	}

	// set the new user flag
	public static void SetFlag(string flagId, ServiceResultHandler callback = null)
	{
		// The local flag is set to 1 first, so it holds before, and regardless of, any server
		// response.
		InventoryHelper.SetFlag(flagId, 1);

		string method = "apply";
		Dictionary<string, string> parms = GetDefaultParamters();
		parms.Add(kServiceParamFlag, flagId);

		CallService(kServiceName, method, parms, callback);
	}

	//
	// Default service parameters
	//
	private static Dictionary<string, string> GetDefaultParamters()
	{
		string userId = SVGameManager.PlayerID.ToString();
		Dictionary<string, string> parms = new Dictionary<string, string>();

		parms.Add(kServiceParamUserId, userId);
		return parms;
	}
}
