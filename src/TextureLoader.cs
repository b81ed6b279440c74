using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Loads an image from a URL into the UITexture beside it, then calls back with it (null on failure).
/// </summary>
[RequireComponent(typeof(UITexture))]
public class TextureLoader : MonoBehaviour
{
	private string m_url;

	public string Url
	{
		get { return m_url; }
	}

	public void Load(string url, Action<Texture> onLoaded)
	{
		m_url = url;
		if (string.IsNullOrEmpty(url))
		{
			if (onLoaded != null)
			{
				onLoaded(null);
			}
			return;
		}
		StartCoroutine(LoadRoutine(url, onLoaded));
	}

	private IEnumerator LoadRoutine(string url, Action<Texture> onLoaded)
	{
		WWW www = new WWW(url);
		yield return www;
		// A newer Load replaced this one while it was in flight.
		if (url != m_url)
		{
			yield break;
		}
		Texture texture = string.IsNullOrEmpty(www.error) ? www.texture : null;
		if (texture != null)
		{
			GetComponent<UITexture>().mainTexture = texture;
		}
		if (onLoaded != null)
		{
			onLoaded(texture);
		}
	}
}
