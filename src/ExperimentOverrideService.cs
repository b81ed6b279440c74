/*
 * Fetches the user's experiment override blob over the read endpoint, and kResponseOverrides is
 * offered as the key for callers reading the returned pack.
 */
using System.Collections.Generic;

public class ExperimentOverrideService : BaseService
{
	private const string kServiceName = "experimentOverrides";

	public const string kResponseOverrides = "overrides";

	public static void GetOverrideBlob(string userId, ServiceResultHandler callback)
	{
		string serviceClass = kServiceName;
		string serviceMethod = "getOverrideBlob";
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("uid", userId);
		CallReadService(serviceClass, serviceMethod, dictionary, callback);
	}
}
