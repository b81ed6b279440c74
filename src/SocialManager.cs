using System;
using System.Collections.Generic;
using Wellezo.Zdk;

/// <summary>
/// The player's social network link: whether the session is signed in with Facebook, the premium
/// currency offered for connecting (runtime config CZRT_FBConnectIncentiveAmount), and connecting
/// through the sign-in service.
/// </summary>
public class SocialManager
{
	public static readonly SocialManager Instance = new SocialManager();

	public static bool IsFacebookAuthenticated
	{
		get
		{
			DapiSession session = DapiClientV2.Singleton.CurrentSessionObject;
			return session != null && session.SnId == ZDKSNID.FACEBOOK;
		}
	}

	public static int GetFBIncentivePremiumCurrencyAmount()
	{
		return SVZRuntime.Values.GetOrDefault("CZRT_FBConnectIncentiveAmount", 0);
	}

	public static bool IsEligibleForFBIncentive()
	{
		return !IsFacebookAuthenticated && GetFBIncentivePremiumCurrencyAmount() > 0;
	}

	/// <summary>Signs the session in with the network; the callback gets whether it worked.</summary>
	public void Connect(ZDKSNID network, Action<bool> callback)
	{
		DapiClientV2.Singleton.CallImmediate("auth.connect", new Dictionary<string, object> { { "snid", (int)network } }, delegate (DapiResponse response)
		{
			if (!response.Error)
			{
				DapiClientV2.Singleton.CurrentSessionObject.SnId = network;
			}
			if (callback != null)
			{
				callback(!response.Error);
			}
		});
	}
}
