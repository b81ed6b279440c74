using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Wellezo.Zdk;

/// <summary>
/// The first scene's object: creates the managers, runs the startup initializers, logs the
/// signed-in user in and hands out the user blob. A user switch loads the chosen user the same way
/// (Reload).
/// </summary>
public class GameStart : MonoBehaviour
{
	/// <summary>
	/// The managers the first scene holds, created in this order.
	/// </summary>
	public static List<Type> Managers = new List<Type> { typeof(RequestManager), typeof(SVGameManager), typeof(SVZRuntime), typeof(ExperimentManager),
		typeof(SVProtoDatabase), typeof(TeamManager), typeof(LeagueManager), typeof(UserManager), typeof(LegacyLevelManager), typeof(GiftingManager), typeof(NFLFTUEManager),
		typeof(DraftManager), typeof(TrainingManager), typeof(ScoutingManager), typeof(PremiumFreeAgentManager), typeof(NotificationManager), typeof(AuctionManager) };

	/// <summary>
	/// Set when log-in has ended and the user has loaded (cleared while a reload runs): LoginResult
	/// holds the result, or stays null if it failed.
	/// </summary>
	public bool Done;
	public Dictionary<string, object> LoginResult;

	private void Start()
	{
		SVGameManager.PlayerID = DapiClientV2.Singleton.Zid.ToString();
		StartCoroutine(Run());
	}

	/// <summary>
	/// Loads the user a switch has just logged in as (SVGameManager.PlayerID) as the start does: the
	/// managers made anew, their initializers run (runtime config, practice summary, ...) and the
	/// log-in result handed out, so each IUserBlobCallbacks2 the blob has no part for keeps its empty
	/// state.
	/// </summary>
	public void Reload(Dictionary<string, object> loginResult)
	{
		foreach (Type manager in Managers)
		{
			Destroy(GetComponent(manager));
		}
		Done = false;
		LoginResult = loginResult;
		StartCoroutine(Run());
	}

	/// <summary>
	/// Going to the background, the game schedules its reminders from its state; coming back, it
	/// drops them.
	/// </summary>
	private void OnApplicationPause(bool paused)
	{
		if (LoginResult == null)
		{
			return;
		}
		NotificationManager.Instance.CancelAll();
		if (paused)
		{
			LocalNotifications.Generate(SVTime.CurrentUnix(), 0);
		}
	}

	private IEnumerator Run()
	{
		// First, as it clears the event handler table.
		ServerEventHandlers.Init();
		foreach (Type manager in Managers)
		{
			gameObject.AddComponent(manager);
		}
		yield return StartCoroutine(SVStartupManager.RunInitializers(this));
		// A reload is given the log-in result.
		bool replied = LoginResult != null;
		if (!replied)
		{
			UserService.Login(SVGameManager.PlayerID, delegate (Dictionary<string, object> result)
			{
				LoginResult = result;
				replied = true;
			});
		}
		while (!replied)
		{
			yield return null;
		}
		if (LoginResult == null)
		{
			Debug.LogError("Log-in failed: refused or no reply from the game server at " + RequestManager.ServerAddress);
		}
		else
		{
			SVGameManager.Instance.RestoreUserBlob(LoginResult);
			UserManager.UpdateFromResult(LoginResult);
			SVEngineNotifications.RaiseGameDidLoad();
			yield return StartCoroutine(AuctionManager.Instance.LoadAuctions());
		}
		Done = true;
	}
}
