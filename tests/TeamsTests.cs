/*
 * Builds team screens and widgets in a sample game and checks their layout, labels and callbacks.
 * It covers the schedule and favourite pickers, the team selector, the user's team panel, the
 * player banner, the team health widget and the rating bar. Pickers report through a delegate
 * passed in, here a list's Add, and are expected to be destroyed a frame after a choice. Server
 * updates come through TeamsJobs.Reply, and some labels change only after Host.RunFrame.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class TeamsTests
{
	/// <summary>
	/// xUnit makes a new instance per test, so every test starts from a freshly loaded sample game.
	/// </summary>
	public TeamsTests()
	{
		Assert.NotNull(TestGame.Start(Path.Combine(AppContext.BaseDirectory, "sample.json")));
	}

	[Fact]
	public void SchedulePickerLaysOutByConferenceAndDivisionAndReportsTheClickedTeam()
	{
		List<string> picked = new List<string>();
		TeamScheduleSelectOverlay picker = TeamsJobs.SchedulePicker(picked.Add);
		// BAL and CIN share the column at x -170, one row apart, 383 - 288.5 = 94.5; NYG sits in
		// another column at x 56.
		Assert.Equal(new Vector3(-170f, 383f, 0f), TeamsJobs.ScheduleButton(picker, "BAL").transform.localPosition);
		Assert.Equal(new Vector3(-170f, 288.5f, 0f), TeamsJobs.ScheduleButton(picker, "CIN").transform.localPosition);
		Assert.Equal(new Vector3(56f, -118f, 0f), TeamsJobs.ScheduleButton(picker, "NYG").transform.localPosition);
		// The selection marker sits on CIN's button, at the position checked just above.
		Assert.Equal(new Vector3(-170f, 288.5f, 0f), picker.select.transform.localPosition);
		ScreenBuilder.Click(TeamsJobs.ScheduleButton(picker, "DAL"));
		Host.RunFrame();
		Assert.Equal(new List<string> { "DAL" }, picked);
		Assert.True(picker == null);
	}

	[Fact]
	public void FavouritePickerSetsTheUsersTeamKeepingThePlayersAndCloses()
	{
		NFLPlayer player = TeamManager.Instance.GetNFLTeam().GetPlayer("up1");
		// Queued before the picker opens, this reply sets up1's rating to 0.99.
		TeamsJobs.Reply(@"{""players"": [{""userPlayerId"": ""up1"", ""ovr"": 0.99}]}");
		TeamSelectOverlay picker = TeamsJobs.FavouritePicker();
		ScreenBuilder.Click(picker.SteelersButton);
		Host.RunFrame();
		Assert.Equal("PIT", TeamManager.Instance.UserTeamId);
		NFLTeam team = UserManager.Instance.GetUserData().nflTeam;
		// After the switch to PIT, the team is named Steelmen with a rating shown as 77, and up1
		// is the same player object.
		Assert.Equal("Steelmen 77", team.Name + " " + TextFormatter.Ovr(team.TeamOvr));
		Assert.Same(player, team.GetPlayer("up1"));
		Assert.True(picker == null);
	}

	[Fact]
	public void TeamSelectorHighlightsTheClickedRowAndContinueReportsIt()
	{
		List<ProtoTeam> chosen = new List<ProtoTeam>();
		TeamSelectorDialog selector = TeamsJobs.TeamSelector(chosen.Add);
		TeamSelectRow[] rows = TeamsJobs.Rows(selector);
		Assert.Equal(8, rows.Length);
		Assert.Equal(5, selector.transform.childCount); // the template row is gone
		Assert.Equal("Baltimore Ravens bal", rows[0].TeamName1.text + " " + rows[0].TeamName2.text + " " + rows[0].TeamLogo.spriteName);
		// Continue stays hidden until a row is clicked; the click then selects only that row and
		// shows Continue and its highlight.
		Assert.False(selector.ContinueButton.gameObject.activeSelf);
		ScreenBuilder.Click(rows[4].Button);
		Assert.Equal(new[] { false, false, false, false, true, false, false, false }, Array.ConvertAll(rows, r => r.Selected.activeSelf));
		Assert.True(selector.ContinueButton.gameObject.activeSelf && selector.ButtonHighlight.activeSelf);
		ScreenBuilder.Click(selector.ContinueButton);
		Host.RunFrame();
		Assert.Equal(new List<ProtoTeam> { rows[4].Team }, chosen);
		Assert.True(selector == null);
	}

	[Fact]
	public void UserTeamPanelShowsUserAndTeamAndHidesWithoutAUser()
	{
		UserTeamUI panel = TeamsJobs.UserTeamPanel();
		panel.Init("CIN", UserManager.Instance.GetUserData());
		Assert.Equal("Coach Lee 3 2-1 Stripes 73 2", panel.userName.text + " " + panel.winsCount.text + " " + panel.winLossRecord.text + " "
			+ panel.teamNameLabel.text + " " + panel.ovrValue.text + " " + panel.seasonCount.text);
		Assert.Equal("3 3", panel.userLevel.text + " " + panel.legacyBadge.levelLabel.text);
		Assert.Equal("cin", panel.teamLogos[0].spriteName);
		panel.Init("PIT", UserManager.Instance.GetUserData());
		Assert.Equal("70", panel.ovrValue.text);
		// A team without standings shows a 0-0 record and a rating of 0.
		panel.Init("WAS", UserManager.Instance.GetUserData()); // no standings
		Assert.Equal("0-0 0", panel.winLossRecord.text + " " + panel.ovrValue.text);
		// Without a user the wins label reads - and the panel hides.
		panel.InitUser(null);
		Assert.Equal("-", panel.winsCount.text);
		Assert.False(panel.gameObject.activeSelf);
	}

	[Fact]
	public void PlayerBannerShowsThePlayerRefreshesTheFrameAfterAReplyAndShowsAReturnersRating()
	{
		UIPlayerBanner banner = TeamsJobs.Banner();
		banner.SetData(TeamManager.Instance.GetNFLTeam().GetPlayer("up1"));
		Assert.Equal("82 250,000 27 QB1 cin", banner._ovr.ovrLabel.text + " " + banner._salary.text + " " + banner._age.text + " " + banner._position.text + " " + banner._teamLogo.spriteName);
		TeamsJobs.Reply(@"{""players"": [{""userPlayerId"": ""up1"", ""seasonsRemaining"": 0}, {""userPlayerId"": ""up3"", ""ovr"": 0.55, ""ovrReturn"": 0.88}]}");
		// The salary keeps its old text until a frame runs; after that, up1's zero seasons
		// remaining read No contract.
		Assert.Equal("250,000", banner._salary.text);
		Host.RunFrame();
		Assert.Equal("No contract", banner._salary.text);
		// Given KR, the banner shows up3's return rating, 88 from 0.88, in place of 0.55.
		banner.SetData(TeamManager.Instance.GetNFLTeam().GetPlayer("up3"), "KR");
		Assert.Equal("88 KR", banner._ovr.ovrLabel.text + " " + banner._position.text);
		// Worked: 0.13 / 0.15 ≈ 0.867, compared to three decimal places.
		Assert.Equal((0.88f - 0.75f) / 0.15f, banner._ovrProgressBar.bar.fillAmount, 3); // through gold, as the badge
	}

	[Fact]
	public void TeamHealthShowsMaximizeUntilCompleteAndHeadInjuriesWithoutTheButton()
	{
		TeamHealthWidget widget = TeamsJobs.TeamHealth();
		widget.SetEnergy(50, 10);
		Assert.True(widget.energyMeter.gameObject.activeSelf && widget.maximizeButtonObject.activeSelf && !widget.checkMark.activeSelf);
		// The fill is 50 of 100, which is 0.5, and the button label carries the second argument,
		// 10.
		Assert.Equal("Maximize your team before the next game 10 0.5", widget.description.text + " " + widget.maximizeButtonLabel.text + " " + widget.energyMeter.fillBar.fillAmount);
		widget.SetEnergy(100);
		Assert.False(widget.maximizeButtonObject.activeSelf || widget.description.gameObject.activeSelf);
		// At full energy the check mark starts at half scale and reaches full size after 30
		// frames.
		Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), widget.checkMark.transform.localScale);
		Host.RunFrames(30);
		Assert.Equal(Vector3.one, widget.checkMark.transform.localScale);
		widget = TeamsJobs.TeamHealth();
		widget.SetInjuries(2, 2, 5);
		Assert.Equal("Head injuries heal only with time x 2", widget.description.text + " " + widget.injuryLabel.text);
		Assert.True(widget.description.gameObject.activeSelf && widget.headInjuryIcon.activeSelf && !widget.maximizeButtonObject.activeSelf);
	}

	[Fact]
	public void TeamHealthShowsEachViewWithoutThePreviousViewsIndicators()
	{
		TeamHealthWidget widget = TeamsJobs.TeamHealth();
		// Each setter must hide what the previous view turned on: the check and no-injury label
		// after injuries, the head icon after energy, and the no-injury label after confidence.
		widget.SetInjuries(0, 0);
		Assert.True(widget.noInjuryLabel.gameObject.activeSelf && widget.checkMark.activeSelf);
		widget.SetInjuries(2, 2, 5);
		Assert.True(widget.description.gameObject.activeSelf && widget.headInjuryIcon.activeSelf);
		Assert.False(widget.noInjuryLabel.gameObject.activeSelf || widget.checkMark.activeSelf);
		widget.SetEnergy(50, 10);
		Assert.False(widget.headInjuryIcon.activeSelf);
		widget.SetInjuries(0, 0);
		widget.SetConfidence(50, 10);
		Assert.False(widget.noInjuryLabel.gameObject.activeSelf);
	}

	[Fact]
	public void OvrBarFillsThroughTheLeagueLevelAndSpinsBelowATenth()
	{
		UIBarValuePair bar = TeamsJobs.OvrBar();
		// The spinner shows until a value is set.
		Assert.True(bar.loadSpinner.activeSelf);
		bar.SetValue(78, "CIN");
		Assert.Equal("78", bar.barLabel.text);
		// Worked: 38 / 60 ≈ 0.633, so by this formula 40 gives an empty bar and 100 a full one.
		Assert.Equal((78f - 40f) / 60f, bar.barSprite.fillAmount, 3);
		Assert.False(bar.loadSpinner.activeSelf);
		Assert.Equal(TeamManager.Instance.GetProtoTeamById("CIN").GetColor(), bar.barSprite.color);
		// A value of 0.05, below a tenth, clears the label and brings the spinner back.
		bar.SetValue(0.05f);
		Assert.Equal(string.Empty, bar.barLabel.text);
		Assert.True(bar.loadSpinner.activeSelf);
	}
}
