/*
 * Builds the practice screens on a sample game and checks what they show and send. It covers the
 * player grid's rows, sorting, filtering and intensity clicks, and the running-practice state. It
 * also covers the activity button and the trainer, injury and intensity popups. Requests are read
 * back from TestGame.Requests, and server replies are fed in through TeamsJobs.Reply.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PracticeTests
{
	private static readonly string Sample = Path.Combine(AppContext.BaseDirectory, "sample.json");

	private static List<NFLPlayer> Players()
	{
		return TeamManager.Instance.GetNFLTeam().GetPlayerList();
	}

	/// <summary>
	/// First throws when no row carries that name, so a missing player fails the test here.
	/// </summary>
	private static TrainingRow RowOf(UIPlayerGrid grid, string name)
	{
		return PracticeJobs.Rows(grid).First(r => r._playerInformation.labelName.text == name);
	}

	/// <summary>
	/// The condition never holds, so RunUntil runs out its 0.3 limit, which gives queued requests
	/// time to go out. The result lists playerId=intensity for each setTrainingIntensity request,
	/// in the order sent.
	/// </summary>
	private static List<string> SentIntensities()
	{
		TestGame.RunUntil(() => false, 0.3f);
		return TestGame.Requests.Where(r => r.Method == "setTrainingIntensity").Select(r => r.Params["playerId"] + "=" + r.Params["intensity"]).ToList();
	}

	[Fact]
	public void GridRowsShowSkillPointsHealthAndIntensityAndANameSortRepeatedReverses()
	{
		TestGame.Start(Sample);
		UIPlayerGrid grid = PracticeJobs.Grid(Players());
		// A healthy player shows energy and intensity; an injured one shows days out and the rest
		// label instead of an intensity.
		Assert.Equal(new[] { "Sam Baker  skill 40%  energy 90%       intensityMedium", "Tom Reed   skill 0%   injured 3 DAYS   rest label" },
			new[] { PracticeJobs.Describe(RowOf(grid, "Sam Baker")), PracticeJobs.Describe(RowOf(grid, "Tom Reed")) });
		// The expected orders run by surname. The first sort puts Reed on top, and the repeat
		// reverses to Baker, Cole, Hale, Mills, Reed.
		grid.Sort(NFLPlayer.SortByName);
		Assert.Equal("Tom Reed", PracticeJobs.Rows(grid)[0]._playerInformation.labelName.text);
		grid.Sort(NFLPlayer.SortByName);
		Assert.Equal(new[] { "Sam Baker", "Ray Cole", "Max Hale", "Joe Mills", "Tom Reed" }, PracticeJobs.Rows(grid).Select(r => r._playerInformation.labelName.text));
		// The reply gives up1, Sam Baker, no skill points and two injury days; his row shows this
		// only after a frame.
		TeamsJobs.Reply(@"{""players"": [{""userPlayerId"": ""up1"", ""skillPoints"": 0, ""upgradePoints"": 1, ""injuryDaysRemaining"": 2}]}");
		Host.RunFrame();
		Assert.Equal("Sam Baker  skill 0%   injured 2 DAYS   rest label", PracticeJobs.Describe(RowOf(grid, "Sam Baker")));
	}

	[Fact]
	public void IntensityClickSendsTheNextIntensityForAFitPlayerAndTheRowRefreshesOnce()
	{
		TestGame.Start(Sample);
		UIPlayerGrid grid = PracticeJobs.Grid(Players());
		int earned = 0;
		Action<string> count = a => earned++;
		SVGameNotifications.PlayerManagementAction += count;
		// Both rows are clicked, but only fit Sam Baker counts. That gives one management event
		// and one request, and his intensity moves from medium to high.
		ScreenBuilder.Click(RowOf(grid, "Sam Baker")._changeIntensityButton);
		ScreenBuilder.Click(RowOf(grid, "Tom Reed")._changeIntensityButton);
		Host.RunFrames(5);
		SVGameNotifications.PlayerManagementAction -= count;
		Assert.Equal(1, earned);
		Assert.Equal("intensityHigh", RowOf(grid, "Sam Baker").trainingIntensity.spriteName);
		Assert.Equal(new List<string> { "up1=high" }, SentIntensities());
	}

	[Fact]
	public void FilterOverMoreMatchesThanRowsFillsThePoolAndAClickOnAPlayerAReloadDroppedOpensNothing()
	{
		TestGame.Start(Sample);
		// Thirty players over five proto ids (i % 5 + 1 gives p1 to p5), more than the grid's
		// eight pooled rows.
		List<NFLPlayer> roster = Enumerable.Range(1, 30).Select(i => new NFLPlayer(new Dictionary<string, object> { { "userPlayerId", "x" + i }, { "playerId", "p" + (i % 5 + 1) } })).ToList();
		UIPlayerGrid grid = PracticeJobs.Grid(roster);
		grid.Filter(null);
		Assert.Equal(8, PracticeJobs.Rows(grid).Count);
		// The reload drops x1, whose row is clicked next. The click raises only the skills
		// substate and reaches no further state.
		grid.ReloadPlayers(roster.Skip(1).ToList());
		List<string> states = new List<string>();
		Action<string, string> note = (from, to) => states.Add(to);
		GUIFlowManager.StateChanged += note;
		ScreenBuilder.Click(PracticeJobs.Rows(grid)[0]._playerSkillsButton);
		GUIFlowManager.StateChanged -= note;
		Assert.Equal(new[] { "substateskills" }, states);
	}

	[Fact]
	public void WhileThePracticeRunsTheSummaryIsReadAndIntensityClicksDoNothing()
	{
		// Start also takes the JSON text itself; the replacement turns the sample's idle training
		// fields into a scrimmage under way.
		string data = File.ReadAllText(Sample).Replace("\"isTraining\": false, \"trainingType\": \"\", \"trainingEndTime\": 0", "\"isTraining\": true, \"trainingType\": \"Scrimmage\", \"trainingEndTime\": 1767229325");
		TestGame.Start(data);
		TrainingManager training = TrainingManager.Instance;
		Assert.Equal("True Scrimmage", training.IsTraining + " " + training.CurrentTrainingActivity);
		Assert.InRange(training.ServerPracticeDurationRemaining, 3700, 3725);
		UIPlayerGrid grid = PracticeJobs.Grid(Players());
		ScreenBuilder.Click(RowOf(grid, "Sam Baker")._changeIntensityButton);
		Assert.Empty(SentIntensities());
	}

	[Fact]
	public void SkillsClickOpensThePlayerInfoListStartingAtThatPlayer()
	{
		TestGame.Start(Sample);
		UIPlayerGrid grid = PracticeJobs.Grid(Players());
		ScreenBuilder.Click(RowOf(grid, "Ray Cole")._playerSkillsButton);
		Assert.Equal("PLAYER_INFO skills", GUIFlowManager.Instance.CurrentState + " " + PlayerInfoScreenStandIn.LastSubstate);
		// The list begins at the clicked player, up3, and wraps around the roster order.
		Assert.Equal(new[] { "up3", "up4", "up5", "up1", "up2" }, PlayerInfoScreenStandIn.LastList.Select(p => p.UserPlayerId));
	}

	[Fact]
	public void ActivityButtonShowsTitleMinutesAndTheClock()
	{
		TrainingButton button = PracticeJobs.ActivityButton();
		// 3600 seconds show as 60 MIN, and ShowTimeClock(3725) splits into 1 hour, 2 minutes and 5
		// seconds, two digits each.
		button.SetupUI("Scrimmage", "bg", "icon", 3600);
		button.ShowTimeClock(3725);
		Assert.Equal("Scrimmage 60 MIN 01/02/05", button.Title.text + " " + button.durationLabel.text + " " + button.HoursLabel.text + "/" + button.MinutesLabel.text + "/" + button.SecondsLabel.text);
	}

	[Fact]
	public void TrainerStartsAboveTheRatingPricesTheTargetAndConfirmSendsItAndCloses()
	{
		TestGame.Start(File.ReadAllText(Sample).Replace("\"ovr\": 0.58", "\"ovr\": 0.59")); // 0.59f * 100f is 58.999996
		NFLPlayer player = TeamManager.Instance.GetNFLTeam().GetPlayer("up4");
		// The shown rating rounds the 58.999996 up instead of truncating it.
		Assert.Equal("59", player.OvrDisplay);
		// A target equal to the current rating is refused.
		Assert.False(TrainingManager.Instance.ApplyPersonalTrainerPurchase(player, 59, 0));
		TrainerPopup popup = PracticeJobs.Trainer(player);
		popup._upgradeSlider.value = 0f;
		// Slider 0 offers the next rating, 60, for 25; 0.95 offers 67 for 200, and confirm sends
		// that target.
		Assert.Equal("60 25", popup._upgradeLabel.text + " " + popup._costLabel.text);
		popup._upgradeSlider.value = 0.95f;
		Assert.Equal("67 200", popup._upgradeLabel.text + " " + popup._costLabel.text);
		ScreenBuilder.Click(popup.ConfirmButton);
		Assert.True(TestGame.RunUntil(() => TestGame.Request("PersonalTrainer", "trainPlayer") != null && popup == null));
		Assert.Equal("up4 67", TestGame.Request("PersonalTrainer", "trainPlayer").Params["playerId"] + " " + TestGame.Request("PersonalTrainer", "trainPlayer").Params["targetOvr"]);
	}

	[Fact]
	public void InjuryPopupShowsTheInjury()
	{
		TestGame.Start(Sample);
		TrainingInjuryPopup popup = PracticeJobs.InjuryPopup();
		popup.SetData(TeamManager.Instance.GetNFLTeam().GetPlayer("up4"));
		Assert.Equal("Tom Reed|INJURED: HAMSTRING|Out 3 days", popup.playerName.text + "|" + popup.injuryText.text + "|" + popup.lengthText.text);
		Assert.Contains("Hamstring", popup.descriptionText.text);
	}

	[Fact]
	public void IntensityPopupSetsStartersAndBackupsFromTheirSliders()
	{
		TestGame.Start(Sample);
		ChangeIntensityPopup popup = PracticeJobs.IntensityPopup(3, 1);
		ScreenBuilder.Click(popup.OkButton);
		// The cast prints the values as names; four players are expected at high and up5 at low.
		Assert.Equal("high high high high low", string.Join(" ", Players().Select(p => (TrainingIntensity)p.trainingIntensity)));
		Assert.Contains("up5=low", SentIntensities());
	}
}
