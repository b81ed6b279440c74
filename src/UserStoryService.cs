// The UserStory service allows the Client to retrieve and mark read the stories that happen to a particular
// user.  As the user goes through the season then homepage stories are placed in their data, which can be retrieved
// in this seervice.  These stories are used to populate the main story board on the homepage, as well
// as force modals.
using Wellezo.Zdk;
using System.Collections.Generic;

/// <summary>
/// Each request identifies the user through SVGameManager.PlayerID, not an argument.
/// </summary>
public class UserStoryService : BaseService
{
	public const string kResponseData = "data";

	private const string kServiceName = "UserStory";
	private const string kServiceParamStoryId = "storyId";
	private const string kServiceParamCategoryId = "categoryId";

	// Default Constructor
	public UserStoryService() : base()
	{
	}

	// Mark a story read
	public static void MarkRead(string storyId, ServiceResultHandler callback)
	{
		string serviceMethod = "markRead";
		Dictionary<string, string> parms = GetDefaultParamters();
		// The story is marked read on the server only; no local state changes here.
		parms.Add(kServiceParamStoryId, storyId);

		CallService(kServiceName, serviceMethod, parms, callback);
	}

	// Mark all stories read
	public static void MarkAllRead(string categoryId, ServiceResultHandler callback)
	{
		string serviceMethod = "markAllRead";
		Dictionary<string, string> parms = GetDefaultParamters();
		// Scope is one category; the server decides which stories match it.
		parms.Add(kServiceParamCategoryId, categoryId);

		CallService(kServiceName, serviceMethod, parms, callback);
	}

	#region Default parameters
	// Returns the default parameters sent to the server with every request
	private static Dictionary<string, string> GetDefaultParamters()
	{
		string userId = SVGameManager.PlayerID.ToString();

		Dictionary<string, string> parms = new Dictionary<string, string>();
		parms.Add(kServiceParamUserId, userId);

		return parms;
	}
	#endregion
}
