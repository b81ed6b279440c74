// The Social service allows the Client to push an updated set of data for the player. That information includes
// first and last name, profile picture and coach name.
using Wellezo.Zdk;
using Wellezo.Zdk.ZLocalization;
using System.Collections.Generic;
using System.Text;

public class SocialService : BaseService
{
	private const string kServiceName = "Social";

	private const string kServiceParamFirst = "firstName";
	private const string kServiceParamLast = "lastName";
	private const string kServiceParamImage = "picUrl";
	/// <summary>
	/// Sent only when connecting, together with gender and locale.
	/// </summary>
	private const string kServiceAccessToken = "fbToken";
	private const string kServiceParamCoach = "coachName";

	private const string kServiceParamGender = "gender";
	private const string kServiceParamLocale = "locale";

	// Default Constructor
	public SocialService() : base()
	{
	}

	// Update a user's social data
	// @param connect - determines if they're connecting or disconnecting from FB
	public static void UpdateUserData(bool connect, string token)
	{
		// When disconnecting, both names stay empty and the picture falls back to the localized
		// AnonymousImageURL string, so the server receives a cleared profile.
		Dictionary<string, string> parms = GetDefaultParamters();
		string firstName = string.Empty;
		string lastName = string.Empty;
		string pictureUrl = ZLoc.T2(TextFormatter.screenStringPackage, "AnonymousImageURL");

		if (connect)
		{
			string name = WellezoMiSocial.PlayerName;
			char[] separators = new char[] { ' ', '\t', '\r', '\n' };
			// Only the first two words are kept: "Ann Lee Park" gives first "Ann" and last "Lee",
			// a single word leaves the last name empty, and an all-blank name leaves both empty.
			string[] names = name.Split(separators, System.StringSplitOptions.RemoveEmptyEntries);
			if (names.Length > 0)
			{
				firstName = names[0];
			}
			if (names.Length > 1)
			{
				lastName = names[1];
			}
			pictureUrl = WellezoMiSocial.PictureURL;
			parms.Add(kServiceAccessToken, token);

			parms.Add(kServiceParamGender, WellezoMiSocial.Gender);
			parms.Add(kServiceParamLocale, WellezoMiSocial.Locale);
		}

		UserData data = UserManager.Instance.GetUserData();

		// The request is sent only when the first name, last name or picture differs from the
		// stored user data; if nothing changed, the token, gender and locale added above are not
		// sent either.
		if (data.UserFirstName != firstName || data.UserLastName != lastName
			|| data.UserImageURL != pictureUrl)
		{
			data.UserFirstName = firstName;
			data.UserLastName = lastName;
			data.UserImageURL = pictureUrl;

			// Local data is changed and listeners are notified before the request goes out, and
			// the request has no result handler.
			UserManager.RaiseUserManagerUpdated();
			string serviceMethod = "updateData";
			parms.Add(kServiceParamFirst, firstName);
			parms.Add(kServiceParamLast, lastName);
			parms.Add(kServiceParamImage, pictureUrl);

			CallService(kServiceName, serviceMethod, parms, null);
		}
	}

	public static void SetCoachName(string coachName, ServiceResultHandler callback = null)
	{
		// Round-tripping through UTF-8 returns the same text for well-formed strings and turns
		// unpaired surrogate characters into the replacement character; the result is stored
		// locally before the request is sent.
		byte[] bytes = Encoding.UTF8.GetBytes(coachName);
		string sanitizedCoachName = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
		UserManager.Instance.GetUserData().CoachName = sanitizedCoachName;
		string serviceMethod = "setCoachName";
		Dictionary<string, string> parms = GetDefaultParamters();
		parms.Add(kServiceParamCoach, sanitizedCoachName);

		CallService(kServiceName, serviceMethod, parms, callback);
	}
	#region Default parameters
	// Returns the default parameters sent to the server with every request
	private static Dictionary<string, string> GetDefaultParamters()
	{
		// The user id comes from SVGameManager.PlayerID rather than a parameter, stored under the
		// user-id key inherited from BaseService.
		string userId = SVGameManager.PlayerID.ToString();

		Dictionary<string, string> parms = new Dictionary<string, string>();
		parms.Add(kServiceParamUserId, userId);

		return parms;
	}
	#endregion
}
