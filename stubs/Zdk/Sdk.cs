// Plain stand-ins for the SDK's sign-in (DAPI) and social services and its constants.
using System;
using System.Collections.Generic;

namespace Wellezo.Zdk
{
	/// <summary>Social networks a session can be signed in with.</summary>
	public enum ZDKSNID
	{
		NONE = 0,
		FACEBOOK = 1,
	}

	public static partial class WellezoConstants
	{
		public const int ClientId = 1;
		public const string NFLScreen = "NFLScreen";
		public const string Dialogs = "Dialogs";
		public const string kCashEmbedIcon = "$";
	}

	public class DapiResponse
	{
		public bool Error;
		public object Data;
	}

	/// <summary>The signed-in session; its id comes from the WELLEZO_ZID environment variable (default 1001).</summary>
	public class DapiSession
	{
		public string Zid;
		public ZDKSNID SnId;
	}

	/// <summary>Stand-in for the sign-in service client: one signed-in session, calls logged and answered without error.</summary>
	public class DapiClientV2
	{
		public static DapiClientV2 Singleton = new DapiClientV2();

		public DapiSession CurrentSessionObject;

		/// <summary>The calls made, as "method json".</summary>
		public readonly List<string> Calls = new List<string>();

		public DapiClientV2()
		{
			string zid = Environment.GetEnvironmentVariable("WELLEZO_ZID");
			CurrentSessionObject = new DapiSession { Zid = string.IsNullOrEmpty(zid) ? "1001" : zid, SnId = ZDKSNID.NONE };
		}

		public string Zid
		{
			get { return CurrentSessionObject == null ? null : CurrentSessionObject.Zid; }
		}

		public void CallImmediate(string method, Dictionary<string, object> parameters, Action<DapiResponse> callback)
		{
			string line = method + " " + ZMiniJSON.Json.Serialize(parameters);
			Calls.Add(line);
			Console.WriteLine("DAPI " + line);
			if (callback != null)
			{
				callback(new DapiResponse { Error = CurrentSessionObject == null });
			}
		}
	}

	/// <summary>Stand-in for the social network profile of the signed-in player (empty until a test sets it).</summary>
	public static class WellezoMiSocial
	{
		public static string PlayerName = string.Empty;
		public static string PictureURL = string.Empty;
		public static string Gender = string.Empty;
		public static string Locale = "en_US";
	}
}

namespace Wellezo
{
	// The SDK's root and utility namespaces: DraftScreenScript imports them and uses nothing from them.
	internal static class Placeholder
	{
	}
}

namespace Wellezo.Core.Util
{
	internal static class Placeholder
	{
	}
}
