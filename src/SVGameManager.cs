using System;
using System.Collections.Generic;
using UnityEngine;
using Wellezo.Zdk;

/// <summary>
/// The logged-in user and the components that keep parts of the user blob.
/// </summary>
public class SVGameManager : MonoBehaviour
{
	public const string kBlob = "blob";

	public static string PlayerID;

	public static SVGameManager Instance { get; private set; }

	private List<IUserBlobCallbacks2> m_blobComponents = new List<IUserBlobCallbacks2>();
	private DateTime m_metadataTimeStamp = DateTime.UtcNow;

	private void Awake()
	{
		Instance = this;
	}

	public void RegisterComponentForUserBlob(IUserBlobCallbacks2 component)
	{
		m_blobComponents.Add(component);
	}

	/// <summary>
	/// The server time of the loaded user data (UTC).
	/// </summary>
	public DateTime GetMetadataTimeStamp()
	{
		return m_metadataTimeStamp;
	}

	/// <summary>
	/// Takes the log-in result: its server time, and the blob, whose part under each registered
	/// component's type name goes to that component.
	/// </summary>
	public void RestoreUserBlob(Dictionary<string, object> loginResult)
	{
		long serverTime = loginResult.GetOrDefault(UserService.kResponseCurrentTime, 0L);
		if (serverTime > 0)
		{
			SVTime.SetServerTime(serverTime);
			m_metadataTimeStamp = DateTimeOffset.FromUnixTimeSeconds(serverTime).UtcDateTime;
		}
		Dictionary<string, object> blob = loginResult.GetDictionary(kBlob);
		foreach (IUserBlobCallbacks2 component in m_blobComponents)
		{
			Dictionary<string, object> part = blob.GetDictionary(component.GetType().Name);
			if (part != null)
			{
				component.RestoreFromBlobData(part);
			}
		}
	}
}
