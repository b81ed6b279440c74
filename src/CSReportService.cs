/*
 * Files a report on a player's name through the DapiClientV2 session call "CSReport.create",
 * without going through the service base class.
 */
using System.Collections.Generic;
using Wellezo.Zdk;

public class CSReportService
{
	public const string CATEGORY_PROFILE = "profile";

	public static bool ReportUserName(string reportedZid, string reportedCoachName, System.Action<bool> completeAction)
	{
		return RequestCreate(reportedZid, "profile", "Offensive Name: " + reportedCoachName, completeAction);
	}

	/// <summary>
	/// Returns true only when the request was sent. Ids containing "BOT" report success to
	/// completeAction without sending anything, and a missing session reports failure.
	/// </summary>
	private static bool RequestCreate(string reportedZid, string service, string reason, System.Action<bool> completeAction = null)
	{
		if (reportedZid.Contains("BOT"))
		{
			if (completeAction != null)
			{
				completeAction(obj: true);
			}
			return false;
		}
		if (DapiClientV2.Singleton == null || DapiClientV2.Singleton.CurrentSessionObject == null)
		{
			if (completeAction != null)
			{
				completeAction(obj: false);
			}
			return false;
		}
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		List<int> list = new List<int>();
		list.Add(0);
		dictionary["reporterZid"] = DapiClientV2.Singleton.CurrentSessionObject.Zid.ToString();
		dictionary["reportedZid"] = reportedZid;
		dictionary["service"] = service;
		dictionary["categoryCodes"] = list;
		dictionary["reason"] = reason;
		DapiClientV2.Singleton.CallImmediate("CSReport.create", dictionary, delegate (DapiResponse response)
		{
			if (completeAction != null)
			{
				// Success means the response carries no error.
				completeAction(!response.Error);
			}
		});
		return true;
	}
}
