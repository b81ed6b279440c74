/*
 * Opens the game's popups in a sample game and drives them with clicks and frames: the recap, the
 * what's-new slides, the cloud-save conflict and the toaster. Closed popups are checked with ==,
 * because Unity's overloaded equality reports a destroyed object as null and Assert.Null would
 * not. The conflict test runs one helper against several server scenarios chosen with Game.MoveTo,
 * and checks which user ends up loaded.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class PopupTests
{
	public PopupTests()
	{
		Assert.NotNull(TestGame.Start(Path.Combine(AppContext.BaseDirectory, "sample.json")));
		// Registered after the game starts, for every test in this class.
		PopupJobs.RegisterPrefabs();
	}

	[Fact]
	public void RecapShowsTheScoresTheLogosAndTheOutcome()
	{
		// The first score goes to the away label and the second to the home one, so 7, 14 shows
		// VICTORY next to the home name STRIPES.
		FTUERecapPopupScript popup = PopupJobs.Recap(7, 14);
		Assert.Equal("14 7 VICTORY STRIPES", popup.homeScore.text + " " + popup.awayScore.text + " " + popup.outcomeLabel.text + " " + popup.homeName.text);
		Assert.Equal("pit cin", popup.awayIcon.mainTexture.name + " " + popup.homeIcon.mainTexture.name);
		Assert.Equal(-1f, popup.arrow.transform.localScale.x);
		Assert.Equal(TeamManager.Instance.GetProtoTeamById("CIN").GetColor(), popup.arrow.color);
		popup.RemovePopup();
		// A tie shows TIE, and once a frame has run the arrow is destroyed.
		popup = PopupJobs.Recap(10, 10);
		Host.RunFrame();
		Assert.Equal("TIE", popup.outcomeLabel.text);
		Assert.True(popup.arrow == null);
	}

	[Fact]
	public void WhatsNewPagesThroughItsSlidesAndClosesOnTheLast()
	{
		WhatsNewPopup popup = PopupJobs.WhatsNew();
		Host.RunFrames(30);
		// Three slides give three dots, and the active dot follows the slide index, 0 then 1. The
		// button reads Next until the last slide, where it becomes Continue.
		Assert.Equal("Auctions Next 3 0", popup.headerLabel.text + " " + popup.buttonLabel.text + " " + popup.dotGrid.transform.childCount + " " + PopupJobs.ActiveDot(popup));
		ScreenBuilder.Click(popup.continueButton);
		Host.RunFrames(30);
		Assert.Equal("Minicamp Next 1", popup.headerLabel.text + " " + popup.buttonLabel.text + " " + PopupJobs.ActiveDot(popup));
		ScreenBuilder.Click(popup.continueButton);
		Host.RunFrames(30);
		Assert.Equal("Draft Continue", popup.headerLabel.text + " " + popup.buttonLabel.text);
		ScreenBuilder.Click(popup.continueButton);
		Host.RunFrame();
		Assert.True(popup == null);
	}

	// Opens the conflict between this device's user and 2002, clicks the button, answers Yes and
	// waits for the log-in's reply and a switch's load; returns the user id it sent.
	private static string Choose(bool reset, Func<BlobConflictPopup, SVButtonCallDelegate> button, bool refused = false)
	{
		// The device blob carries whichever user is signed in. reset decides whether the
		// start-new-game button is shown.
		BlobConflictPopup.OpenDialog(PopupJobs.Blob(SVGameManager.PlayerID, "Coach Lee", "Stripes", 4), PopupJobs.Blob("2002", "Coach Ray", "Steelmen", 9), reset);
		BlobConflictPopup popup = SVUIManager.Instance.TopDialog.GetComponent<BlobConflictPopup>();
		Assert.Equal("Coach Ray, Steelmen, level 9", popup.m_blobInCloud.detailsLabel.text);
		Assert.Equal(reset, popup.m_buttonStartNewGame.gameObject.activeSelf);
		bool loaded = false;
		// Subscribed before the click so the load after Yes cannot be missed, and removed once the
		// wait ends.
		Action onLoaded = () => loaded = true;
		UserManager.UserManagerUpdated += onLoaded;
		ScreenBuilder.Click(button(popup));
		ScreenBuilder.Click(SVUIManager.Instance.TopDialog.GetComponent<SVGenericMultifunctionDialog>().button0);
		// Yes closes the confirmation at once, before the log-in's reply.
		Assert.DoesNotContain(SVUIManager.Instance.GetDialogQueueCopy(), d => d.GetComponent<SVGenericMultifunctionDialog>() != null);
		// A refused log-in loads nothing, so that case waits only for the dialogs to close.
		Assert.True(TestGame.RunUntil(() => refused ? SVUIManager.Instance.TopDialog == null : loaded && Game.Scene.Done));
		UserManager.UserManagerUpdated -= onLoaded;
		Assert.True(SVUIManager.Instance.TopDialog == null);
		// A new game sends an empty uid.
		return TestGame.Request("User", "login").Params["uid"];
	}

	[Fact]
	public void BlobConflictLoadsOnlyTheChosenUserAndARefusedLogInKeepsThePreviousOne()
	{
		// The device's user 1001: a practice under way, a rookie in camp, scouting and free agent reminders.
		NotificationJobs.StartWithReminders();
		PopupJobs.RegisterPrefabs();
		Assert.Equal("1001", Choose(false, p => p.m_blobOnDevice.UseButton));
		// In this scenario the log-in for 2002 is refused. The id stays 1001, and the previous
		// user's practice, camp rookie and scouting reminder stay in place.
		Game.MoveTo("refused");
		Assert.Equal("2002", Choose(false, p => p.m_blobInCloud.UseButton, true));
		Assert.Equal("1001", SVGameManager.PlayerID);
		Assert.True(TrainingManager.Instance.IsTraining && DraftManager.Instance.MiniCampPlayers.Count == 1 && ScoutingManager.Instance.GetMatchReminders().Count == 1);

		// The cloud's user 2002 has no draft blob and no practice.
		Game.MoveTo("2002");
		Assert.Equal("2002", Choose(false, p => p.m_blobInCloud.UseButton));
		Assert.Equal("2002 Coach Ray", SVGameManager.PlayerID + " " + UserManager.Instance.GetUserData().CoachName);
		Assert.Empty(DraftManager.Instance.MiniCampPlayers);
		Assert.Empty(DraftManager.Instance.GetDraftablePlayers());
		Assert.False(TrainingManager.Instance.IsTraining);
		Assert.Empty(ScoutingManager.Instance.GetMatchReminders());
		Assert.Empty(PremiumFreeAgentManager.Instance.GetScoutList());
		// Pausing schedules reminders, and none may come from the previous user's practice, camp,
		// scouting or free agents.
		Host.Pause(true);
		Assert.DoesNotContain(NotificationManager.Instance.Scheduled, n => n.subtype == NotificationSubtype.Practice || n.subtype == NotificationSubtype.MiniCamp
			|| n.subtype == NotificationSubtype.Scouting || n.subtype == NotificationSubtype.PremiumFreeAgent);
		Host.Pause(false);

		Game.MoveTo("3003");
		Assert.Equal("", Choose(true, p => p.m_buttonStartNewGame));
		Assert.Equal("3003", SVGameManager.PlayerID);
	}

	[Fact]
	public void ToasterGoesAfterItsTimeOnATapAndOnAStateChange()
	{
		ToasterContent toast = PopupJobs.Toast("a", null, false);
		// A toast without a tap handler must go by itself within the limit passed to RunUntil.
		Assert.True(TestGame.RunUntil(() => toast == null, 5));
		bool tapped = false;
		toast = PopupJobs.Toast("b", () => tapped = true, false);
		Host.RunFrame();
		ScreenBuilder.Click(toast._button);
		Host.RunFrame();
		Assert.True(tapped && toast == null);
		// With true as the third argument, the toast is expected to go when the GUI state changes.
		toast = PopupJobs.Toast("c", null, true);
		Host.RunFrame();
		GUIFlowManager.RaiseStateChanged("Home", "Roster");
		Host.RunFrame();
		Assert.True(toast == null);
	}
}
