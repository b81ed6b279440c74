/*
 * Collects fantasy skill points through the "Fantasy" service, and downloads a versioned data file
 * directly by URL.
 */
using System;
using System.Collections.Generic;

public class FantasyService : BaseService
{
	private static string kServiceName = "Fantasy";

	private static string kMethodNameCollect = "collectSkillPoints";

	private const string CZRT_FANTASY_DATA_BASE_URL = "CZRT_FantasyDataBaseURL";

	private const string kFantasyDataFileExtension = ".json";

	private const string kFantasyDataDefaultBaseUrl = "http://cdn.example/nflmanager/fantasy-feature/FantasyData.";

	public static void CollectFantasyPoints(string userId, ServiceResultHandler callback)
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("uid", userId);
		CallService(kServiceName, kMethodNameCollect, dictionary, callback);
	}

	public static void FetchFantasyData(string version, Action<string> responseHandler)
	{
		// The base URL comes from the runtime value CZRT_FantasyDataBaseURL when it is present,
		// otherwise from the built-in default.
		string orDefault = WellezoUtil.GetOrDefault(SVZRuntime.Values, "CZRT_FantasyDataBaseURL", "http://cdn.example/nflmanager/fantasy-feature/FantasyData.");
		// For example, version "3" yields the base followed by "3.json".
		string text = orDefault + version + ".json";
		if (string.IsNullOrEmpty(text))
		{
			responseHandler(null);
		}
		else
		{
			// The raw text goes straight to responseHandler without passing through
			// RawResponseHandler, so no error event or server events apply.
			RequestManager.Instance.FetchURL(text, responseHandler);
		}
	}
}
