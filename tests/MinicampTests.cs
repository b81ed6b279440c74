/*
 * Checks the minicamp feature: the hub tile, the rookie screen and its tabs, the workout dialog
 * and its slides, the mentor popup and skill auto-assign. Each test logs in with sample.json.
 * MinicampJobs opens screens, fetches camper states and finds the top dialog of a type. Sent waits
 * for a Draft request and returns its string parameters. Rookie is the rookie the workout tests
 * follow: r1, who starts with one of three workouts done, so one workout takes him to two.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MinicampTests
{
	private static readonly string Sample = Path.Combine(AppContext.BaseDirectory, "sample.json");

	private static DraftPlayer Rookie
	{
		get { return MinicampJobs.Rookie; }
	}

	private static Dictionary<string, string> Sent(string method)
	{
		// Requests go out over frames, so it waits until one for this method has been recorded.
		Assert.True(TestGame.RunUntil(() => TestGame.Request("Draft", method) != null));
		return TestGame.Request("Draft", method).Params;
	}

	private static MiniCampWorkoutScreenScript Workout(MiniCampScreenScript screen)
	{
		ScreenBuilder.Click(screen.workoutButton);
		MiniCampWorkoutScreenScript dialog = null;
		// The wait needs both the dialog and WorkoutsComplete at 2, so the helper returns only
		// after the workout has been counted.
		Assert.True(TestGame.RunUntil(() => (dialog = MinicampJobs.TopDialog<MiniCampWorkoutScreenScript>()) != null && Rookie.WorkoutsComplete == 2));
		return dialog;
	}

	[Fact]
	public void HubTileCountsCampersCountsDownAndOpensTheScreenOrTheDraftPopup()
	{
		TestGame.Start(Sample);
		MinicampJobs.RegisterPrefabs();
		MinicampButtonScript tile = ScreenBuilder.Build<MinicampButtonScript>();
		Host.RunFrame();
		// With the default campers no one is ready, so the badge hides and the tile counts down in
		// hours, here 01 HRS.
		MinicampJobs.FetchCampers();
		Assert.False(tile.badge.gameObject.activeSelf);
		Assert.Equal("01 HRS", tile.countdown.labelClockLeft.text + " " + tile.countdown.labelClockLeftUnit.text);
		// With the ready campers the badge shows a count of one and the countdown text clears.
		MinicampJobs.FetchCampers("ready");
		Host.RunFrames(5);
		Assert.Equal("1", tile.badge.countLabel.text);
		Assert.Equal(string.Empty, tile.countdown.labelClockLeft.text);

		ScreenBuilder.Click(tile.svButton);
		Assert.Equal("MiniCampButton", GUIFlowManager.Instance.CurrentState);
		// Emptying the minicamp list turns the same click into a prepare-for-the-draft popup
		// instead of the screen.
		DraftManager.Instance.SyncMiniCampPlayers(new Dictionary<string, object>());
		ScreenBuilder.Click(tile.svButton);
		Host.RunFrame();
		Assert.Equal("PREPARE FOR THE DRAFT", MinicampJobs.TopDialog<PopUp_GenericScript>().headerLabel.text);
	}

	[Fact]
	public void ScreenShowsTheRookieAndItsWorkoutSendsWorkoutRookie()
	{
		TestGame.Start(Sample);
		MiniCampScreenScript screen = MinicampJobs.OpenScreen();
		SwitchButton tab = screen.subNavSlider.Buttons[0];
		// There is one tab per minicamp rookie, labelled with an initial and a last name.
		Assert.Equal("B. Ward|I. Shaw", string.Join("|", screen.subNavSlider.Buttons.Select(b => b._label.text)));
		Assert.True(tab.GetComponent<SVAlertBadgeMiniCamp>().badge.gameObject.activeSelf);
		// Before the workout: one of three done, the button offers a workout, three skill points
		// and one filled check.
		Assert.Equal("1 / 3|WORKOUT NOW|3", screen.workoutFractionLabel.text + "|" + screen.workoutButtonLabel.text + "|" + screen.skillPointsLabel.text);
		Assert.Equal(new[] { "THROWING 58", "SPEED 61" }, screen.skillGrid.GetComponentsInChildren<SkillBarContainer>().Select(s => s.skillLabel.text + " " + s.valueLabel.text));
		Assert.Equal(1, screen.checkGrid.GetComponentsInChildren<CheckScript>().Count(c => c.checkFull.activeSelf));

		Workout(screen);
		Assert.Equal("r1", Sent("workoutRookie")["rookieId"]);
		Host.RunFrame();
		// After it: two of three done and five skill points, so this workout gave two. The button
		// hides and the next-workout clock shows.
		Assert.Equal("2 / 3|5", screen.workoutFractionLabel.text + "|" + screen.skillPointsLabel.text);
		Assert.False(screen.workoutButton.gameObject.activeSelf);
		Assert.True(screen.nextWorkoutClock.gameObject.activeSelf);
		Assert.Equal(2, screen.checkGrid.GetComponentsInChildren<CheckScript>().Count(c => c.checkFull.activeSelf));

		SVUIManager.Instance.CloseDialog(SVUIManager.Instance.TopDialog.gameObject);
		// In the complete state the button becomes a what's-next prompt. Its popup reports
		// minicamp complete and closes on OK, leaving no dialog.
		MinicampJobs.FetchCampers("complete");
		Host.RunFrame();
		Assert.Equal("WHAT'S NEXT?", screen.workoutButtonLabel.text);
		ScreenBuilder.Click(screen.workoutButton);
		Host.RunFrame();
		WhatsNextPopup next = MinicampJobs.TopDialog<WhatsNextPopup>();
		Assert.Equal("MINICAMP COMPLETE", next.titleLabel.text);
		ScreenBuilder.Click(next.okButton);
		Host.RunFrame();
		Assert.Null(SVUIManager.Instance.TopDialog);
		// The 4-workout rookie keeps his four marks after a tab to the 3-workout one and back.
		Assert.Equal(new[] { "Ian Shaw 2 / 4, checks 2 of 4", "Ben Ward 3 / 3, checks 3 of 3", "Ian Shaw 2 / 4, checks 2 of 4" }, new[] { 1, 0, 1 }.Select(t => MinicampJobs.SwitchTab(screen, t)));
	}

	[Fact]
	public void ScreenBacksOutOnceWhenNoCampersAreLeft()
	{
		TestGame.Start(Sample);
		MinicampJobs.OpenScreen();
		int changes = 0;
		Action<string, string> count = (from, to) => changes++;
		GUIFlowManager.StateChanged += count;
		// Round state 0, with empty hook progress and no drafted rookies, leaves no campers.
		TestGame.Reply("Draft.updateDraftInfo", "{\"success\": true, \"result\": {\"updateInfo\": {\"roundState\": 0, \"draftHookProgress\": {}, \"rookiesDraftedThisSeason\": {}}}}");
		MinicampJobs.FetchCampers();
		Host.RunFrames(5);
		GUIFlowManager.StateChanged -= count;
		// Over five frames the screen must back out with exactly one flow-state change.
		Assert.Equal(1, changes);
	}

	[Fact]
	public void WorkoutDialogStepsThroughItsSlidesToTheGradeThenCloses()
	{
		TestGame.Start(Sample);
		MiniCampWorkoutScreenScript dialog = Workout(MinicampJobs.OpenScreen());
		// With no bonus in the reply, the grid holds the physical, playbook, mentor and grade
		// slides in that order.
		Assert.Equal(new[] { "00physical", "01playbook", "02mentor", "03grade" }, dialog.uiGrid.GetComponentsInChildren<MiniCampWorkoutSlide>().Select(s => s.name));
		MiniCampWorkoutSlideMentor mentor = dialog.uiGrid.GetComponentInChildren<MiniCampWorkoutSlideMentor>();
		Assert.Equal("Sam Baker|+0.95|YEARS PRO 6", mentor.mentorInfo.labelName.text + "|" + mentor.pointsEarnedLabel.text + "|" + mentor.skillContainers[0].skillLabel.text + " " + mentor.skillContainers[0].valueLabel.text);
		// After 60 frames the first slide's total reads 0.80.
		Host.RunFrames(60);
		Assert.Equal("0.80", dialog.LabelSkillPointNumber.text);
		// Each next click gets 90 frames. After three clicks the dialog is on the grade slide,
		// with 2.40 points, a meter of 2 and grade A.
		for (int i = 0; i < 3; i++)
		{
			ScreenBuilder.Click(dialog.nextButton);
			Host.RunFrames(90);
		}
		Assert.Equal("2.40|2", dialog.LabelSkillPointNumber.text + "|" + dialog.LabelSkillMeterText.text);
		Assert.Equal("A", dialog.uiGrid.GetComponentInChildren<MiniCampWorkoutSlideComplete>().LabelGrade.text);
		ScreenBuilder.Click(dialog.nextButton);
		Host.RunFrame();
		// Unity's overloaded equality treats a destroyed object as null. Assert.Null would not,
		// since the C# reference itself is still set.
		Assert.True(dialog == null);
	}

	[Fact]
	public void WorkoutDialogKeepsOnlyTheBonusSlideTheResultEarned()
	{
		TestGame.Start(Sample);
		// A reply naming a combine bonus should bring in a 03combine slide with its own label and
		// a hidden dial meter. With these yields and a maximum of 300 skill points, the grade
		// should be C.
		TestGame.Reply("Draft.workoutRookie", "{\"success\": true, \"result\": {\"maxPossibleSkillPoints\": 300, \"bonusName\": \"combine\", \"nextWorkoutTs\": 1767229200,"
			+ " \"yieldAmounts\": {\"physical\": 80, \"playbook\": 60, \"trivia\": 50, \"bonus\": 30}, \"maxAmounts\": {\"trivia\": 100, \"bonus\": 100}}}");
		MiniCampWorkoutScreenScript dialog = Workout(MinicampJobs.OpenScreen());
		MiniCampWorkoutSlideMentor bonus = dialog.uiGrid.GetComponentsInChildren<MiniCampWorkoutSlideMentor>()[1];
		Assert.Equal("03combine|Combine bonus|False", bonus.name + "|" + bonus.bonusLabels[0].text + "|" + bonus.dialMeter.gameObject.activeSelf);
		Assert.Equal("C", dialog.uiGrid.GetComponentInChildren<MiniCampWorkoutSlideComplete>().LabelGrade.text);
	}

	[Fact]
	public void MentorPopupListsThePositionSortsAndAssignsTheMentor()
	{
		// String.Replace puts a backup entry, with ovr 0.9 and playerId p13, in front of each up1
		// entry in the sample.
		string backupQb = "{\"userPlayerId\": \"up6\", \"playerId\": \"p13\", \"ovr\": 0.9, \"skills\": {}},\n\t\t\t{\"userPlayerId\": \"up1\"";
		TestGame.Start(File.ReadAllText(Sample).Replace("{\"userPlayerId\": \"up1\"", backupQb));
		MiniCampScreenScript screen = MinicampJobs.OpenScreen();
		ScreenBuilder.Click(screen.changeMentorButton);
		Host.RunFrames(2);
		SelectMentorPopup popup = MinicampJobs.TopDialog<SelectMentorPopup>();
		Func<string> rows = () => string.Join(",", popup.mentorGrid.GetComponentsInChildren<MentorRow>().Select(r => r.labelName.text + (r.highlight.gameObject.activeSelf ? "*" : "")));
		// The current mentor is listed first and marked. Sorting by OVR moves the 0.9 backup ahead
		// of the 0.82 current mentor, so the sort puts the highest first.
		Assert.Equal("Sam Baker*,Al Young", rows());
		ScreenBuilder.Click(popup.BtnSortOVR);
		Assert.Equal("Al Young,Sam Baker*", rows());
		// Choosing the top row sends assignMentor with p13 and updates the rookie at once. The
		// popup closes on the next frame, after which the screen's mentor image shows p13.
		ScreenBuilder.Click(popup.mentorGrid.GetComponentsInChildren<MentorRow>()[0].button);
		Assert.Equal("p13", Sent("assignMentor")["mentorId"]);
		Assert.Equal("p13", Rookie.MentorId);
		Host.RunFrame();
		Assert.True(popup == null);
		Assert.Equal("p13", screen.mentorImage.PlayerId);
	}

	[Fact]
	public void AutoAssignAsksThenSendsAndDoesNothingWithoutPoints()
	{
		TestGame.Start(Sample);
		MiniCampScreenScript screen = MinicampJobs.OpenScreen();
		ScreenBuilder.Click(screen.autoAssignButton);
		Host.RunFrame();
		PopupInstance popup = MinicampJobs.TopDialog<PopupInstance>();
		// Auto-assign asks for confirmation first, and only OK sends the request.
		Assert.Equal("Spend all of Ben Ward's skill points?", popup.bodyLabel.text);
		ScreenBuilder.Click(popup.okButton);
		Assert.Equal("r1", Sent("autoAssignRookieSkillPoints")["rookieId"]);
		// Skill points reach 0 once the reply lands. With none left, a second click opens no
		// dialog.
		Assert.True(TestGame.RunUntil(() => screen.skillPointsLabel.text == "0"));
		ScreenBuilder.Click(screen.autoAssignButton);
		Host.RunFrame();
		Assert.Null(SVUIManager.Instance.TopDialog);
	}
}
