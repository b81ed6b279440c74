using UnityEngine;

/// <summary>
/// Whether the device has a network connection.
/// </summary>
public static class SVNetStatus
{
	public static bool IsOnline()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
}
