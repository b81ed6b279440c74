/*
 * Sends back-off impression events to the "BackOff" service through the inherited CallService.
 * Each request starts from a fresh parameter dictionary holding the current player's id.
 */
using System.Collections.Generic;

public class BackOffClientService : BaseService
{
	private const string kServiceName = "BackOff";
	
	private const string kServiceParamBackOffId = "backOffId";
	private const string kServiceParamTrackFlagValue = "flagValue"; // Different than the kServiceParamValue
	
	/// <summary>
	/// The callback is optional and defaults to null.
	/// </summary>
	public static void TrackImpression(string backOffId, BaseService.ServiceResultHandler callback = null)
	{
		string methodName = "trackImpression";
		
		Dictionary<string, string> parameters = GetDefaultParamters();
		parameters.Add(kServiceParamBackOffId, backOffId);
		
		CallService(kServiceName,methodName, parameters, callback);
	}
	
	/// <summary>
	/// Sends the flag value under the flagValue key, together with the back-off id.
	/// </summary>
	public static void TrackImpressionFlag(string backOffId, string value, BaseService.ServiceResultHandler callback)
	{
		string methodName = "trackImpressionFlag";

		Dictionary<string, string> parameters = GetDefaultParamters();
		parameters.Add(kServiceParamBackOffId, backOffId);
		parameters.Add(kServiceParamTrackFlagValue, value);
		
		CallService(kServiceName, methodName, parameters, callback);

	}
	
	/// <summary>
	/// A new dictionary per call lets each method Add its own keys without clashing with earlier
	/// requests.
	/// </summary>
	private static Dictionary<string, string> GetDefaultParamters()
	{
		string userId = SVGameManager.PlayerID.ToString();
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add( kServiceParamUserId, userId);
		
		return parameters;
	}

}
