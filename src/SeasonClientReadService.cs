/*
 * Fetches season updates for the given user from the "season" service over the read endpoint.
 */
using System.Collections.Generic;

public class SeasonClientReadService : BaseService
{
	private const string kServiceName = "season";

	public static void GetSeasonUpdates(string userId, ServiceResultHandler callback)
	{
		string serviceMethod = "getSeasonUpdates";
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("uid", userId);
		CallReadService("season", serviceMethod, dictionary, callback);
	}
}
