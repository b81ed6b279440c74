/*
 * Parses server replies and routes them. Each request sent through CallService or CallReadService
 * comes back as raw text to RawResponseHandler. The handler deserializes the JSON, takes the
 * result pack when the call succeeded, and raises the static OOSErrorEvent for recognised error
 * codes. It then passes any events carried in the reply to ServerEventManager and finally gives
 * the result pack to the caller's callback. The callback is skipped once the error event has
 * fired, so an OOSErrorEvent subscriber takes over that reply. Subclasses build parameter
 * dictionaries and call the two protected senders, and CheckSequence is a ping built the same way.
 */
using System;
using System.Collections.Generic;
using Wellezo.Zdk.ZMiniJSON;

public class BaseService
{
	public delegate void OOSErrorHandler(OOSCode errorCode, Dictionary<string, object> response = null);

	/// <summary>
	/// Gets the reply's "result" object, or null when the reply failed, had no result, or was not a
	/// JSON object.
	/// </summary>
	public delegate void ServiceResultHandler(Dictionary<string, object> resultPack);

	public const string kServiceParamUserId = "uid";
	public const string kServiceParamTeamId = "teamId";

	public const string kPackData = "data";
	public const string kResponseMessage = "message";
	public const string kResponseMessages = "messages";
	private const string kPackSuccess = "success";
	private const string kResponseResult = "result";
	private const string kResponseException = "exception";
	private const string kResponseEvents = "events";
	private const string kResponseEventType = "eventType";
	private const string kResponseEventName = "eventName";
	private const string kResponseEventParams = "eventParams";
	private const string kResponseErrorCode = "error";

	private const string kClientServiceEndpoint = "service.php";
	private const string kReadServiceEndpoint = "readService.php";
	private const string kSystemServiceEndpoint = "systemService.php";

	/// <summary>
	/// Static, so one subscriber list serves every service subclass; with no subscriber, errors
	/// fall through to the normal callback.
	/// </summary>
	public static event OOSErrorHandler OOSErrorEvent;

	protected static void RawResponseHandler(string rawResponse, ServiceResultHandler callback = null)
	{
		Dictionary<string, object> dictionary = Json.Deserialize(rawResponse) as Dictionary<string, object>;
		Dictionary<string, object> dictionary2 = null;
		bool flag = false;
		if (dictionary != null)
		{
			if (WellezoUtil.GetOrDefault(dictionary, "success", false))
			{
				dictionary2 = WellezoUtil.GetDictionary(dictionary, "result");
			}
			int @int = WellezoUtil.GetOrDefault(dictionary, "error", 0);
			// Codes not defined in OOSCode become Unknown, and the strict greater-than test below
			// never reports Unknown.
			OOSCode oOSCode = OOSCode.Unknown;
			if (Enum.IsDefined(typeof(OOSCode), @int))
			{
				oOSCode = (OOSCode)@int;
			}
			// SequenceRepeat is reported only when a callback exists; once the event fires, flag
			// stops the callback from running.
			if (oOSCode > OOSCode.Unknown && BaseService.OOSErrorEvent != null && (oOSCode != OOSCode.SequenceRepeat || callback != null))
			{
				BaseService.OOSErrorEvent(oOSCode, dictionary);
				flag = true;
			}
			List<Dictionary<string, object>> list2 = WellezoUtil.GetList<Dictionary<string, object>>(dictionary, "events");
			if (list2 != null && list2.Count > 0)
			{
				foreach (Dictionary<string, object> item2 in list2)
				{
					string orDefault2 = WellezoUtil.GetOrDefault(item2, "eventType", string.Empty);
					string orDefault3 = WellezoUtil.GetOrDefault(item2, "eventName", string.Empty);
					Dictionary<string, object> dictionary3 = WellezoUtil.GetDictionary(item2, "eventParams");
					// The key is the type followed by the name with no separator, e.g. "user" and
					// "Sync" give "userSync"; events run even when the call failed.
					ServerEventManager.HandleEvent(orDefault2 + orDefault3, dictionary3);
				}
			}
		}
		if (callback != null && !flag)
		{
			callback(dictionary2);
		}
	}

	/// <summary>
	/// Yields true only if the ping's pack has both "source" and "sequence"; responseHandler is not
	/// called when OOSErrorEvent took the reply.
	/// </summary>
	public static void CheckSequence(Action<bool> responseHandler)
	{
		string serviceMethod = "ping";
		string serviceClass = "ping";
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("uid", SVGameManager.PlayerID.ToString());
		CallService(serviceClass, serviceMethod, dictionary, delegate (Dictionary<string, object> resultPack)
		{
			bool obj = false;
			if (resultPack != null && resultPack.ContainsKey("source") && resultPack.ContainsKey("sequence"))
			{
				obj = true;
			}
			responseHandler(obj);
		});
	}

	/// <summary>
	/// A null callback selects the write-only send; in both cases the reply still passes through
	/// RawResponseHandler, so errors and events are handled.
	/// </summary>
	protected static void CallService(string serviceClass, string serviceMethod, Dictionary<string, string> serviceParams = null, ServiceResultHandler callback = null)
	{
		if (callback == null)
		{
			RequestManager.Instance.InvokeWriteOnlyService(delegate (string responseText)
			{
				RawResponseHandler(responseText, callback);
			}, "service.php", serviceClass, serviceMethod, serviceParams);
		}
		else
		{
			RequestManager.Instance.InvokeService(delegate (string responseText)
			{
				RawResponseHandler(responseText, callback);
			}, "service.php", serviceClass, serviceMethod, serviceParams);
		}
	}

	protected static void CallReadService(string serviceClass, string serviceMethod, Dictionary<string, string> serviceParams = null, ServiceResultHandler callback = null)
	{
		RequestManager.Instance.InvokeReadService(delegate (string responseText)
		{
			RawResponseHandler(responseText, callback);
		}, "readService.php", serviceClass, serviceMethod, serviceParams);
	}
}
