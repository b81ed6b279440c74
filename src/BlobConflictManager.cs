using System.Collections.Generic;
using UnityEngine;
using Wellezo.Zdk;

/// <summary>
/// Settles a conflict between the save on the device and the one in the cloud: the user keeps one,
/// or starts over, and the game logs in again through the user service as the chosen user and
/// loads that user's data as the start does (GameStart.Reload); a refused log-in leaves the
/// previous user playing. In reset mode (the device is leaving the account) the device keeps its
/// own id as well.
/// </summary>
public class BlobConflictManager : MonoBehaviour
{
	private static BlobConflictManager s_instance;

	public static BlobConflictManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new GameObject("BlobConflictManager").AddComponent<BlobConflictManager>();
			}
			return s_instance;
		}
	}

	public void KeepCurrentUserId(bool reset)
	{
		LogIn(SVGameManager.PlayerID);
	}

	public void SwitchUserIDs(string otherUserId, bool reset)
	{
		LogIn(otherUserId);
	}

	/// <summary>
	/// Forgets the device's saved state and logs in with no user id: the server makes a new user,
	/// whose id the reply gives.
	/// </summary>
	public void StartNewGame()
	{
		PlayerPrefs.DeleteAll();
		LogIn(string.Empty);
	}

	private void LogIn(string userId)
	{
		UserService.Login(userId, delegate (Dictionary<string, object> result)
		{
			// The dialogs still up (a confirmation, the progress popup) go either way.
			for (SVDialog top = SVUIManager.Instance.TopDialog; top != null; top = SVUIManager.Instance.TopDialog)
			{
				top.CloseDialog(true);
			}
			if (result == null)
			{
				Debug.LogError("BlobConflictManager: log-in as '" + userId + "' failed");
				return;
			}
			SVGameManager.PlayerID = userId;
			if (string.IsNullOrEmpty(userId))
			{
				SVGameManager.PlayerID = result.GetDictionary(UserService.kResponseUser).GetOrDefault("uid", userId);
			}
			// The chosen game loads as from the start.
			FindObjectOfType<GameStart>().Reload(result);
		});
	}
}
