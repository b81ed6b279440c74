using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Posts the game's service calls to the game server (endpoint, class, method and each parameter as
/// a form field) and hands each reply's text, or null on failure, to its callback on the frame loop.
/// </summary>
public class RequestManager : MonoBehaviour
{
	/// <summary>
	/// The game server's address, ending in '/'; the endpoint is added after it.
	/// </summary>
	public static string ServerAddress = "http://127.0.0.1/";

	public static RequestManager Instance { get; private set; }

	private void Awake()
	{
		Instance = this;
	}

	public void InvokeService(ServiceResponseHandler handler, string endpoint, string serviceClass, string serviceMethod, Dictionary<string, string> serviceParams)
	{
		Post(handler, endpoint, serviceClass, serviceMethod, serviceParams);
	}

	public void InvokeWriteOnlyService(ServiceResponseHandler handler, string endpoint, string serviceClass, string serviceMethod, Dictionary<string, string> serviceParams)
	{
		Post(handler, endpoint, serviceClass, serviceMethod, serviceParams);
	}

	public void InvokeReadService(ServiceResponseHandler handler, string endpoint, string serviceClass, string serviceMethod, Dictionary<string, string> serviceParams)
	{
		Post(handler, endpoint, serviceClass, serviceMethod, serviceParams);
	}

	/// <summary>
	/// A plain GET of a file, such as the fantasy data.
	/// </summary>
	public void FetchURL(string url, Action<string> responseHandler)
	{
		StartCoroutine(Send(new WWW(url), responseHandler));
	}

	private void Post(ServiceResponseHandler handler, string endpoint, string serviceClass, string serviceMethod, Dictionary<string, string> serviceParams)
	{
		WWWForm form = new WWWForm();
		form.AddField("class", serviceClass);
		form.AddField("method", serviceMethod);
		if (serviceParams != null)
		{
			foreach (KeyValuePair<string, string> pair in serviceParams)
			{
				form.AddField(pair.Key, pair.Value ?? string.Empty);
			}
		}
		StartCoroutine(Send(new WWW(ServerAddress + endpoint, form), delegate (string text) { handler(text); }));
	}

	private IEnumerator Send(WWW www, Action<string> handler)
	{
		yield return www;
		string text = null;
		if (string.IsNullOrEmpty(www.error))
		{
			text = www.text;
		}
		else
		{
			Debug.LogWarning("Request to " + www.url + " failed: " + www.error);
		}
		if (handler != null)
		{
			handler(text);
		}
	}
}
