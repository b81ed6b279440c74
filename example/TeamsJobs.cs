// The team pickers and the team and player panels, each built as its prefab would hold it, opened as its caller would, clicked and printed.
using System;
using System.Collections.Generic;
using UnityEngine;
using Wellezo.Zdk.ZMiniJSON;
using Object = UnityEngine.Object;

public static class TeamsJobs
{
	/// <summary>
	/// A dialog prefab registered where GetCustomDialogPrefab looks for T, then queued; onLoad gives
	/// it its data before its Start.
	/// </summary>
	public static T QueueDialog<T>(Action<T> setup, Action<T> onLoad = null) where T : Component
	{
		// The prefab is registered under the custom dialog folder plus the type's name, so
		// GetCustomDialogPrefab<T> below returns it. setup runs on the component the registration
		// hands in, before anything is queued.
		ScreenBuilder.Register<T>(SVUIManager.CustomDialogFolder + typeof(T).Name, p =>
		{
			p.gameObject.AddComponent<SVDialog>();
			if (setup != null)
			{
				setup(p);
			}
		});
		T dialog = null;
		SVUIManager.Instance.QueueDialog(SVUIManager.Instance.GetCustomDialogPrefab<T>(), go =>
		{
			dialog = go.GetComponent<T>();
			if (onLoad != null)
			{
				onLoad(dialog);
			}
		});
		// Only one frame is run, so the returned value is still null if the queue has not loaded
		// the dialog within it.
		Host.RunFrame();
		return dialog;
	}

	/// <summary>A reply's result (JSON text) handed to UserManager.UpdateFromResult, as the service calls hand theirs.</summary>
	public static void Reply(string result)
	{
		// If Json.Deserialize returns a list, the cast throws InvalidCastException; if it returns
		// null, UpdateFromResult receives null.
		UserManager.UpdateFromResult((Dictionary<string, object>)Json.Deserialize(result));
	}

	// A prefab field the builder filled with an empty child: the child goes, the field takes value.
	private static GameObject Swap(GameObject filled, GameObject value)
	{
		// DestroyImmediate removes the placeholder at once rather than at the end of the frame, so
		// the prefab never holds both objects.
		Object.DestroyImmediate(filled);
		return value;
	}

	public static TeamScheduleSelectOverlay SchedulePicker(TeamScheduleSelectOverlay.TeamSelectedHandler handler)
	{
		// The button prefab is made before the dialog is queued and carries an
		// SVButtonCallDelegate, like the other clickables built in these jobs.
		TeamScheduleSelectButton button = ScreenBuilder.Prefab<TeamScheduleSelectButton>("teamButton", b => b.gameObject.AddComponent<SVButtonCallDelegate>());
		ProtoTeam current = TeamManager.Instance.GetProtoTeamById(TeamManager.Instance.UserTeamId);
		// The builder's placeholder teamButton is destroyed and replaced by the prefab above;
		// SetData then gets the handler and the user's team through onLoad.
		return QueueDialog<TeamScheduleSelectOverlay>(o => o.teamButton = Swap(o.teamButton, button.gameObject), o => o.SetData(handler, current));
	}

	public static TeamScheduleSelectButton ScheduleButton(TeamScheduleSelectOverlay picker, string teamId)
	{
		// Array.Find returns null when no button's team id matches, and GetComponentsInChildren
		// skips inactive buttons.
		return Array.Find(picker.GetComponentsInChildren<TeamScheduleSelectButton>(), b => b.MyProtoTeam.teamId == teamId);
	}

	[Job("schedule-picker", "Schedule team picker: teams by conference and division, select on the user's team; clicking DAL calls back with DAL and closes")]
	public static void SchedulePickerJob()
	{
		TeamScheduleSelectOverlay picker = SchedulePicker(teamId => Console.WriteLine("handler got " + teamId));
		foreach (TeamScheduleSelectButton button in picker.GetComponentsInChildren<TeamScheduleSelectButton>())
		{
			ProtoTeam team = button.MyProtoTeam;
			Console.WriteLine(team.conference + " " + team.division + " " + team.city.PadRight(14) + button.transform.localPosition);
		}
		Console.WriteLine("select at " + picker.select.transform.localPosition);
		ScreenBuilder.Click(ScheduleButton(picker, "DAL"));
		// One frame lets whatever the click scheduled, such as closing the dialog, take effect
		// before picker is checked.
		Host.RunFrame();
		// Unity's overloaded != treats a destroyed component as null, so this prints False once
		// the overlay has been destroyed.
		Console.WriteLine("picker open: " + (picker != null));
	}

	public static TeamSelectOverlay FavouritePicker()
	{
		return QueueDialog<TeamSelectOverlay>(null);
	}

	[Job("favourite-team", "Favourite team picker: after a reply raised the first player's OVR to .99, clicking the Steelers button sets the user's team to PIT (players and OVR kept) and closes")]
	public static void FavouriteTeamJob()
	{
		// The player object is kept so that, after the team change, it can be compared by
		// reference with the new team's first player.
		NFLPlayer player = TeamManager.Instance.GetNFLTeam().GetPlayerList()[0];
		Console.WriteLine("user's team " + TeamManager.Instance.UserTeamId + ", OVR " + TextFormatter.Ovr(TeamManager.Instance.GetNFLTeam().TeamOvr) + ", " + player.FullName + " " + player.OvrDisplay);
		// The JSON is assembled by concatenation, so the id is inserted as it stands; the single
		// players entry carries only userPlayerId and ovr.
		Reply("{\"players\": [{\"userPlayerId\": \"" + player.UserPlayerId + "\", \"ovr\": 0.99}]}");
		TeamSelectOverlay picker = FavouritePicker();
		Console.WriteLine("after a reply: user's team " + TeamManager.Instance.UserTeamId + ", OVR " + TextFormatter.Ovr(TeamManager.Instance.GetNFLTeam().TeamOvr) + ", " + player.FullName + " " + player.OvrDisplay);
		ScreenBuilder.Click(picker.SteelersButton);
		Host.RunFrame();
		NFLTeam team = UserManager.Instance.GetUserData().nflTeam;
		// The team is read from UserManager's user data rather than from TeamManager, and == on
		// the player compares references.
		Console.WriteLine("user's team " + TeamManager.Instance.UserTeamId + " (" + team.Name + "), OVR " + TextFormatter.Ovr(team.TeamOvr) + ", " + team.GetPlayerList()[0].FullName + " " + team.GetPlayerList()[0].OvrDisplay
			+ " (the same player object: " + (team.GetPlayerList()[0] == player) + "), picker open: " + (picker != null));
	}

	public static TeamSelectorDialog TeamSelector(Action<ProtoTeam> chosen)
	{
		TeamSelectorDialog selector = QueueDialog<TeamSelectorDialog>(d =>
		{
			// The reference row gains a TeamSelectRow, which is passed to ScreenBuilder.Fill.
			ScreenBuilder.Fill(d.ReferenceRow.AddComponent<TeamSelectRow>());
			// The placeholder delegate's object is destroyed and a new SVButtonCallDelegate is put
			// on ContinueButton's own object, so ContinueButtonDelegate and ContinueButton share
			// one GameObject.
			d.ContinueButtonDelegate = Swap(d.ContinueButtonDelegate.gameObject, d.ContinueButton.gameObject).AddComponent<SVButtonCallDelegate>();
		}, d => d.OnTeamChosen += chosen);
		// Five more frames run after QueueDialog's one, so the caller sees the dialog after those
		// updates, with OnTeamChosen already subscribed by onLoad.
		Host.RunFrames(5);
		return selector;
	}

	public static TeamSelectRow[] Rows(TeamSelectorDialog selector)
	{
		return selector.TeamSelectGrid.GetComponentsInChildren<TeamSelectRow>();
	}

	[Job("team-selector", "Team selector list: a row per team; clicking the fifth row highlights it and shows Continue; Continue closes and reports the team")]
	public static void TeamSelectorJob()
	{
		TeamSelectorDialog selector = TeamSelector(team => Console.WriteLine("chosen: " + team.city + " " + team.name));
		Console.Write(Printer.Print(selector.gameObject));
		// Index 4 is the fifth row; with fewer than five rows this throws
		// IndexOutOfRangeException.
		ScreenBuilder.Click(Rows(selector)[4].Button);
		Host.RunFrame();
		Console.WriteLine("after clicking row 5:");
		Console.Write(Printer.Print(selector.gameObject));
		ScreenBuilder.Click(selector.ContinueButton);
		Host.RunFrame();
		Console.WriteLine("selector open: " + (selector != null));
	}

	public static UserTeamUI UserTeamPanel()
	{
		return ScreenBuilder.Build<UserTeamUI>(u =>
		{
			u.teamLogos = new[] { ScreenBuilder.Child<UISprite>(u, "teamLogo") };
			u.teamColorBGs = new[] { ScreenBuilder.Child<UISprite>(u, "teamColorBG") };
		});
	}

	[Job("user-team", "User/team panel: Init with the user's team and data shows name, level, wins, record, team and OVR; again after the season updates' reply (its events, e.g. addXP); a null user hides it")]
	public static void UserTeamJob()
	{
		UserTeamUI panel = UserTeamPanel();
		panel.Init(TeamManager.Instance.UserTeamId, UserManager.Instance.GetUserData());
		Console.Write(Printer.Print(panel.gameObject));
		Console.WriteLine("colour " + panel.teamColorBGs[0].color);
		bool replied = false;
		// The reply's contents are ignored and only its arrival matters; the wait is capped by the
		// second RunUntil argument.
		SeasonClientReadService.GetSeasonUpdates(SVGameManager.PlayerID, r => replied = true);
		Host.RunUntil(() => replied, 5);
		// Init runs again so the panel reflects whatever handling the reply changed.
		panel.Init(TeamManager.Instance.UserTeamId, UserManager.Instance.GetUserData());
		Console.WriteLine("after the season updates' reply, XP " + LegacyLevelManager.Instance.XP + ": level " + panel.userLevel.text + ", badge " + panel.legacyBadge.levelLabel.text);
		// A null user exercises the panel's empty path; the output shows whether the panel is
		// hidden and what its labels kept.
		panel.InitUser(null);
		Console.WriteLine("with no user: shown " + panel.gameObject.activeSelf + ", name \"" + panel.userName.text + "\", wins \"" + panel.winsCount.text + "\"");
	}

	public static UIPlayerBanner Banner()
	{
		return ScreenBuilder.Build<UIPlayerBanner>();
	}

	[Job("player-banner", "Player banner: SetData shows name, OVR, salary, age, position and logo; a reply running out the contract and raising the OVR refreshes it on the next frame; the depth chart's KR shows as returner")]
	public static void PlayerBannerJob()
	{
		UIPlayerBanner banner = Banner();
		NFLTeam team = TeamManager.Instance.GetNFLTeam();
		NFLPlayer player = team.GetPlayerList()[0];
		banner.SetData(player);
		Console.Write(Printer.Print(banner.gameObject));
		// Sets seasonsRemaining to 0 and ovr to 0.86 for this player without touching the banner,
		// so any change printed after the frame comes from the banner's own refresh.
		Reply("{\"players\": [{\"userPlayerId\": \"" + player.UserPlayerId + "\", \"seasonsRemaining\": 0, \"ovr\": 0.86}]}");
		Host.RunFrame();
		Console.WriteLine("after a reply ran out the contract and raised the rating:");
		Console.Write(Printer.Print(banner.gameObject));
		// Each KR player in turn is shown with "KR" as the second argument; an empty KR list
		// prints nothing.
		foreach (string id in team.depthChart.GetPlayerIds("KR"))
		{
			banner.SetData(team.GetPlayer(id), "KR");
			Console.WriteLine("kick returner " + id + " (OVR " + team.GetPlayer(id).OvrDisplay + "):");
			Console.Write(Printer.Print(banner.gameObject));
		}
	}

	public static TeamHealthWidget TeamHealth()
	{
		TeamHealthWidget widget = ScreenBuilder.Build<TeamHealthWidget>();
		// One frame runs before returning, so the widget's start-up has happened before callers
		// set values.
		Host.RunFrame();
		return widget;
	}

	[Job("team-health", "Team health: energy 50 (cost 10) shows the meter, maximize text and button; 100 shows it complete; 2 head injuries of 2 hide the button")]
	public static void TeamHealthJob()
	{
		TeamHealthWidget widget = TeamHealth();
		widget.SetEnergy(50, 10);
		Console.Write(Printer.Print(widget.gameObject));
		widget.SetEnergy(100);
		Console.WriteLine("energy 100, check mark scale " + widget.checkMark.transform.localScale + ":");
		// Thirty frames give the check mark's tween time to run, and its scale is printed before
		// and after.
		Host.RunFrames(30);
		Console.Write(Printer.Print(widget.gameObject));
		Console.WriteLine("check mark scale after the tween " + widget.checkMark.transform.localScale);
		// A fresh widget keeps the injury output separate from the energy state set above.
		widget = TeamHealth();
		widget.SetInjuries(2, 2, 5);
		Console.WriteLine("another widget, 2 injuries, both head injuries:");
		Console.Write(Printer.Print(widget.gameObject));
	}

	public static UIBarValuePair OvrBar()
	{
		UIBarValuePair bar = ScreenBuilder.Build<UIBarValuePair>();
		Host.RunFrame();
		return bar;
	}

	[Job("ovr-bar", "OVR bar: SetValue(78) shows the OVR and its fill in the league level; a value under 0.1 shows the spinner")]
	public static void OvrBarJob()
	{
		UIBarValuePair bar = OvrBar();
		bar.SetValue(78, TeamManager.Instance.UserTeamId);
		Console.Write(Printer.Print(bar.gameObject));
		Console.WriteLine("colour " + bar.barSprite.color);
		bar.SetValue(0.05f);
		Console.Write(Printer.Print(bar.gameObject));
	}
}
