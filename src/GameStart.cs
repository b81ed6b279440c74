using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Wellezo.Zdk;

/// <summary>
/// The first scene's object: creates the managers, runs the startup initializers, logs the
/// signed-in user in and hands out the user blob.
/// </summary>
public class GameStart : MonoBehaviour
{
	/// <summary>
	/// The managers the first scene holds, created in this order.
	/// </summary>
	public static List<Type> Managers = new List<Type> { typeof(RequestManager), typeof(SVGameManager), typeof(SVZRuntime), typeof(ExperimentManager),
		typeof(SVProtoDatabase), typeof(TeamManager), typeof(LeagueManager), typeof(UserManager), typeof(LegacyLevelManager), typeof(GiftingManager), typeof(NFLFTUEManager),
		typeof(DraftManager), typeof(TrainingManager), typeof(ScoutingManager), typeof(PremiumFreeAgentManager), typeof(NotificationManager) };

	/// <summary>
	/// Set when log-in has ended: LoginResult holds the result, or stays null if it failed.
	/// </summary>
	public bool Done;
	public Dictionary<string, object> LoginResult;

	private void Start()
	{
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
		SVGameManager.PlayerID = DapiClientV2.Singleton.Zid.ToString();
		yield return StartCoroutine(SVStartupManager.RunInitializers(this));
		bool replied = false;
		UserService.Login(SVGameManager.PlayerID, delegate (Dictionary<string, object> result)
		{
			LoginResult = result;
			replied = true;
		});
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
		}
		Done = true;
	}
}
