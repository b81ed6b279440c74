using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Wellezo.Zdk.ZMiniJSON;

// The local reminders the game schedules as it goes to the background.
public static class NotificationJobs
{
	// JSON with ' for " and now+N for a server time N seconds after the reply's currentTime.
	private static object Data(string text, long now)
	{
		return Json.Deserialize(Regex.Replace(text.Replace('\'', '"'), @"now\+(\d+)", m => (now + long.Parse(m.Groups[1].Value)).ToString()));
	}

	/// <summary>
	/// Restarts the game on the sample's state (this week's game, an auction watched that ends in
	/// two hours) with a practice under way, a rookie on workout cooldown, a scouted match, a free
	/// agent on offer and the reminder experiments set; the experiments JSON may change them.
	/// </summary>
	public static void StartWithReminders(string experiments = "{}")
	{
		Dictionary<string, string> replies = Game.Server.Replies;
		Dictionary<string, object> login;
		lock (replies)
		{
			login = (Dictionary<string, object>)Json.Deserialize(replies["User.login"]);
			Dictionary<string, object> result = (Dictionary<string, object>)login["result"];
			long now = (long)result["currentTime"];
			result["blob"] = Data(@"{'DraftManager': {'draftHookProgress': {}, 'nextRoundSeason': 2, 'nextRoundWeek': 5, 'draftablePlayers': 'r2',
				'rookiesDraftedThisSeason': {'r1': {'rookieId': 'r1', 'workoutsComplete': 1, 'maxWorkouts': 5, 'nextWorkoutTs': now+10800}}},
				'ScoutingManager': {'enabled': true, 'matchReminders': ['4:BAL:CIN']},
				'PremiumFreeAgentManager': {'scouts': [{'state': 'Available', 'endTime': now+172800, 'availableTime': 172800, 'player': {'playerId': 'p7', 'ovr': 0.9}}]}}", now);
			replies["User.login"] = Json.Serialize(login);
			replies["Roster.getTrainingSummary"] = Json.Serialize(Data("{'success': true, 'result': {'isTraining': true, 'trainingType': 'Scrimmage', 'trainingEndTime': now+2700}}", now));
			Dictionary<string, object> variants = (Dictionary<string, object>)Data("{'nfl_draft': 2, 'nfl_notif_draft': 2, 'nfl_notif_minicamp': 2, 'nfl_notif_1day': 2, 'nfl_notif_7day': 2, 'nfl_notif_contract': 2}", now);
			foreach (KeyValuePair<string, object> setting in (Dictionary<string, object>)Json.Deserialize(experiments))
			{
				variants[setting.Key] = setting.Value;
			}
			replies["ZrtCfg.get"] = Json.Serialize(new Dictionary<string, object> { { "success", true }, { "result", new Dictionary<string, object> { { "zrtCfg", new Dictionary<string, object> { { "CZRT_FeatureDraftEnabled", true }, { "experiments", variants } } } } } });
		}
		Game.StartScene();
	}

	[Job("notifications", "Local reminders: the game paused with a game this week, practice under way, a rookie on cooldown, an auction ending and the contract reminders on")]
	public static void NotificationsJob()
	{
		StartWithReminders();
		Host.Pause(true);
		long now = SVTime.CurrentUnix();
		foreach (NotificationManager.LocalNotification n in NotificationManager.Instance.Scheduled)
		{
			Console.WriteLine(("+" + (n.fireTime - now) + "s").PadRight(10) + n.subtype.ToString().PadRight(18) + "tier " + n.tier + "  " + n.id.PadRight(28) + n.message);
		}
		Host.Pause(false);
		Console.WriteLine("back in front: " + NotificationManager.Instance.Scheduled.Count + " scheduled");
	}
}
