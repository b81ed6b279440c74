/*
 * Checks the draft feature from its data to its screens. It covers the draft state, points and
 * hook progress set by the sample login and by reply events, the experiment gate, and picks. It
 * also covers the HUD button, prep screen, draft screen and acquired popup that follow that state.
 * Most tests begin with Start, which logs in with sample.json and returns the DraftManager
 * singleton. DraftJobs helpers then open screens, send hook events or fetch a named state, with
 * Host.RunFrame or RunUntil wherever a change takes frames.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Wellezo.Zdk;
using Wellezo.Zdk.ZMiniJSON;
using Xunit;

public class DraftTests
{
	private static DraftManager Start()
	{
		DapiClientV2.Singleton.CurrentSessionObject.SnId = ZDKSNID.NONE;
		// A null login result means startup failed, so the test stops here.
		Assert.NotNull(TestGame.Start(Path.Combine(AppContext.BaseDirectory, "sample.json")));
		return DraftManager.Instance;
	}

	[Fact]
	public void BlobAndReplyEventsSetTheDraftState()
	{
		DraftManager draft = Start();
		Assert.Equal(DraftManager.DraftState.DraftNow, draft.GetDraftState());
		// With 12 points and a max of 4, all three draftable rookies are listed. Compare the later
		// test, where 2 spendable points list only two.
		Assert.Equal(12, draft.GetDraftPoints());
		Assert.Equal(4, draft.GetMaxDraftPoints());
		Assert.Equal(new[] { "r1", "r2", "r3" }, draft.GetDraftablePlayersPerDraftPoints().Select(p => p.RookieId));
		int raised = 0;
		Action count = () => raised++;
		DraftManager.OnDraftPointsChanged += count;
		// The hook events raise the points from 12 to 15 and must fire OnDraftPointsChanged
		// exactly once.
		DraftJobs.SendHookEvents();
		DraftManager.OnDraftPointsChanged -= count;
		Assert.Equal(15, draft.GetDraftPoints());
		Assert.Equal(1, raised);
		Assert.Equal(9, draft.GetDraftHookProgress("draft_hook_scouting"));
		Assert.Equal(2, draft.GetDraftHookProgress("draft_hook_coach"));
	}

	[Fact]
	public void DraftStaysOffBelowExperimentVariantTwo()
	{
		// The config flag is on, yet variant 1 of nfl_draft must leave the draft disabled and its
		// hooks null.
		TestGame.Start(@"{""ZrtCfg.get"": {""success"": true, ""result"": {""zrtCfg"": {""CZRT_FeatureDraftEnabled"": true, ""experiments"": {""nfl_draft"": 1}}}},
			""User.login"": {""success"": true, ""result"": {""currentTime"": 1767225600}}}");
		Assert.False(DraftManager.IsNFLDraftEnabled());
		Assert.Null(DraftManager.Instance.GetDraftHooks());
	}

	[Fact]
	public void ANewUsersDraftTakesHisProgressAndEachPickReportsItsOutcome()
	{
		Start();
		DraftJobs.RegisterPrefabs();
		// A user switch to a user with no draft data yet: his hook progress comes with the replies' events.
		Game.Scene.Reload((Dictionary<string, object>)Json.Deserialize(@"{""currentTime"": 1767225600, ""roster"": {""teamId"": ""CIN""}}"));
		// The reload runs over frames, so the test waits for Done before sending hook events.
		Assert.True(TestGame.RunUntil(() => Game.Scene.Done));
		DraftJobs.SendHookEvents();
		DraftManager draft = DraftManager.Instance;
		Assert.Equal(9, draft.GetDraftHookProgress("draft_hook_scouting"));
		// His first draft: no hook progress and no rookie drafted before.
		TestGame.Reply("Draft.updateDraftInfo", @"{""success"": true, ""result"": {""updateInfo"": {""roundState"": 1, ""draftPoints"": 2, ""draftPointsSpendable"": 2, ""draftablePlayers"": ""r1,r2,r3""}}}");
		// With draftPointsSpendable at 2, only the first two of r1, r2 and r3 are offered.
		DraftJobs.FetchState(null);
		Assert.Equal(new[] { "r1", "r2" }, draft.GetDraftablePlayersPerDraftPoints().Select(p => p.RookieId));
		bool? picked = null;
		draft.DraftNewPlayer("r1", ok => picked = ok);
		Assert.True(TestGame.RunUntil(() => picked != null) && picked.Value);
		Assert.Equal(new[] { "r1" }, draft.MiniCampPlayers.Select(p => p.RookieId));
		// A reply with success false must make the pick's callback receive false.
		TestGame.Reply("Draft.draftPlayer", @"{""success"": false}");
		draft.DraftNewPlayer("r2", ok => picked = ok);
		Assert.True(TestGame.RunUntil(() => picked == false));
	}

	[Fact]
	public void HudButtonFollowsTheStateAndOpensItsScreen()
	{
		Start();
		DraftJobs.RegisterPrefabs();
		DraftButtonScript button = DraftJobs.HudButton();
		Host.RunFrame();
		Assert.True(button.badge.gameObject.activeSelf);
		// The seconds until the draft must lie between 86000 and 86400, which leaves 400 seconds
		// of slack below the upper bound.
		Assert.InRange(DraftManager.Instance.GetSecondsUntilDraft(), 86000, 86400);
		Assert.NotEmpty(button.countdown.labelClockLeft.text);
		// In the DraftNow state the button leads to the DraftButton flow state.
		ScreenBuilder.Click(button.svButton);
		Assert.Equal("DraftButton", GUIFlowManager.Instance.CurrentState);

		// Once the state is Prepare, the badge hides and the drafted r1 sits in minicamp unable to
		// work out. The same button then leads to the DraftPrepButton state instead.
		DraftJobs.FetchState("Prepare");
		Assert.False(button.badge.gameObject.activeSelf);
		DraftPlayer rookie = DraftManager.Instance.MiniCampPlayers[0];
		Assert.Equal("r1", rookie.RookieId);
		Assert.False(rookie.CanWorkout);
		ScreenBuilder.Click(button.svButton);
		Assert.Equal("DraftPrepButton", GUIFlowManager.Instance.CurrentState);

		DraftJobs.FetchState("FirstDraftNotStarted");
		ScreenBuilder.Click(button.svButton);
		// Before the first draft starts, the button opens an unavailable popup. StartsWith allows
		// for a suffix on the instantiated dialog's name.
		Assert.StartsWith("FirstDraftUnavailablePopup", SVUIManager.Instance.TopDialog.name);
	}

	[Fact]
	public void PrepScreenShowsTheHooksAndFollowsTheEvents()
	{
		Start();
		DraftPrepScreenScript prep = DraftJobs.OpenPrep();
		Assert.Equal("12", prep.labelDraftScore.text);
		Assert.Equal("MAX 4", prep.labelDraftScoreMax.text);
		// With 12 points against a max of 4, the screen shows the max group and hides the other.
		Assert.True(prep.maxScoreGroup.activeSelf);
		Assert.False(prep.notMaxScoreGroup.activeSelf);
		// The grid has one row per draft hook, and six matches the six draft hook records the
		// proto data holds.
		Assert.Equal(6, prep.grid.transform.childCount);
		DraftPrepRowCoach coach = DraftJobs.Row<DraftPrepRowCoach>(prep);
		Assert.Equal(2, coach.checkboxes.GetComponentsInChildren<DraftPrepCheckbox>().Count(b => b.spriteChecked.gameObject.activeSelf));
		DraftPrepRowScouting scouting = DraftJobs.Row<DraftPrepRowScouting>(prep);
		// Scouting reads 3/5 with one round done, which is 8 in all. After the events its progress
		// is 9, which reads 4/5: one round of 5 plus 4.
		Assert.Equal("3/5", scouting.progressBarLabel.text);
		Assert.Equal("Completed x1", scouting.labelCompletedAmount.text);
		Assert.True(scouting.labelCompletedAmount.gameObject.activeSelf);

		DraftJobs.SendHookEvents();
		// The open screen follows the events without reopening and goes from 12 to 15.
		Assert.Equal("15", prep.labelDraftScore.text);
		Assert.Equal("4/5", scouting.progressBarLabel.text);
		// The coach row's action button leads to the CoachTransition flow state.
		ScreenBuilder.Click(coach.actionButton);
		Assert.Equal("CoachTransition", GUIFlowManager.Instance.CurrentState);
	}

	[Fact]
	public void DraftScreenRevealsZoomsAndPicks()
	{
		Start();
		DraftButtonScript hud = DraftJobs.HudButton();
		DraftScreenScript screen = DraftJobs.OpenDraft();
		DraftPlayerCell[] cells = screen.draftPlayerGrid.GetComponentsInChildren<DraftPlayerCell>();
		// There are three cells, one per draftable rookie, and none is revealed before a pick.
		Assert.Equal(3, cells.Length);
		Assert.False(cells[0].revealedGroup.activeSelf);
		// Zooming opens the big-card list on the first of three pages.
		DraftJobs.Zoom(screen);
		Assert.Equal("1 of 3", screen.labelPageNumber.text);
		// Each arrow steps one page; the snap grid's focus message at the snap's end agrees.
		Assert.Equal("2 of 3 -> 1 of 3", DraftJobs.PageRightAndBack(screen));
		// Picking from the zoomed card sends draftPlayer for r1. The test waits for a dialog; by
		// then the last cell must be revealed, the first cell highlighted, r1 in minicamp and the
		// state Prepare.
		ScreenBuilder.Click(screen.draftPlayerZoomList.GetComponentInChildren<DraftPlayerCellBig>().draftButton);
		Host.RunUntil(() => SVUIManager.Instance.TopDialog != null);
		Assert.True(cells[2].revealedGroup.activeSelf);
		Assert.Equal("r1", TestGame.Request("Draft", "draftPlayer").Params["rookieId"]);
		Assert.True(cells[0].highlightSprite.gameObject.activeSelf);
		Assert.Equal(new[] { "r1" }, DraftManager.Instance.MiniCampPlayers.Select(p => p.RookieId));
		Assert.Equal(DraftManager.DraftState.Prepare, DraftManager.Instance.GetDraftState());
		// The pick's state change reaches the HUD badge.
		Assert.False(hud.badge.gameObject.activeSelf);
		// The dialog on top is the acquired popup.
		Assert.NotNull(SVUIManager.Instance.TopDialog.GetComponent<DraftPlayerAcquired>());
	}

	[Fact]
	public void DraftScreenWithoutItsManagerAndADestroyedCell()
	{
		Start();
		DraftScreenScript screen = DraftJobs.OpenDraft();
		// A destroyed cell no longer follows its card.
		DraftPlayerCell cell = screen.draftPlayerGrid.GetComponentInChildren<DraftPlayerCell>();
		// Destroy takes effect at the end of the frame, so one frame runs before the reveal.
		UnityEngine.Object.Destroy(cell.gameObject);
		Host.RunFrame();
		ScreenBuilder.Click(screen.buttonReveal);
		Host.RunFrames(40);
		// After the reveal has had 40 frames, the destroyed cell's hidden group is still the one
		// active.
		Assert.True(cell.hiddenGroup.activeSelf);

		// Started while the draft manager is not there, the screen still sets itself up, with no rookies.
		UnityEngine.Object.Destroy(Start());
		// This frame lets the DraftManager destroyed above go away before the screen opens. The
		// screen then shows 0 rookies and a score of 0.
		Host.RunFrame();
		screen = DraftJobs.OpenDraft();
		Assert.Equal("Pick one of these 0 rookies", screen.labelDraftInstructions.text);
		Assert.Equal("0", screen.labelDraftScore.text);
	}

	[Fact]
	public void AcquiredPopupShowsThePickSharesAndClosesToPrep()
	{
		Start();
		// DraftJobs.Pick is expected to leave the acquired popup as the top dialog.
		DraftJobs.Pick(DraftJobs.OpenDraft());
		DraftPlayerAcquired popup = SVUIManager.Instance.TopDialog.GetComponent<DraftPlayerAcquired>();
		Assert.Equal("THE STRIPES PICK", popup.labelHeader.text);
		Assert.Equal("Ben Ward QB Yale", popup.labelFirstName.text + " " + popup.labelLastName.text + " " + popup.labelPosition.text + " " + popup.labelSchool.text);
		// The new rookie's next workout is due in 3500 to 3600 seconds.
		Assert.InRange(DraftManager.Instance.MiniCampPlayers[0].TimeUntilNextWorkout, 3500, 3600);
		ScreenBuilder.Click(popup.shareButton);
		// The share is recorded as a call on DapiClientV2, and its last call must hold the drafted
		// text.
		Assert.Contains("The Stripes drafted Ben Ward", DapiClientV2.Singleton.Calls.Last());
		ScreenBuilder.Click(popup.closeButton);
		// Thirty frames let the popup close before the flow state and the dialog stack are
		// checked.
		Host.RunFrames(30);
		Assert.Equal("DraftPrepButton", GUIFlowManager.Instance.CurrentState);
		Assert.Null(SVUIManager.Instance.TopDialog);
	}
}
