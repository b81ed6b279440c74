/*
 * Checks the data model filled at login and by server events. It covers team, roster and user
 * data, league records, inventory, gifting, legacy XP and rank-up popups. It also covers the
 * protobuf game data file and the parameters of calls that act on one player. ReplyWithEvents
 * scripts a Flag.apply reply carrying the given events and waits for it, so each event list takes
 * the normal reply path. Sent waits for a request and returns its string parameters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using UnityEngine;
using Wellezo.Zdk;
using Xunit;

public class ModelTests
{
	private static readonly string Sample = Path.Combine(AppContext.BaseDirectory, "sample.json");

	// Sends a Flag.apply whose reply carries the events, and runs frames until its callback ran.
	private static void ReplyWithEvents(string events)
	{
		// The result is empty, so only the events in the envelope change anything.
		TestGame.Reply("Flag.apply", "{\"success\":true,\"result\":{},\"events\":" + events + "}");
		bool done = false;
		UserFlagService.SetFlag("probe", r => done = true);
		Assert.True(TestGame.RunUntil(() => done));
	}

	private static Dictionary<string, string> Sent(string serviceClass, string method)
	{
		Assert.True(TestGame.RunUntil(() => TestGame.Request(serviceClass, method) != null));
		return TestGame.Request(serviceClass, method).Params;
	}

	[Fact]
	public void StartWithATeamFromTheLogInReplyAndTheProtoData()
	{
		Assert.NotNull(TestGame.Start(Sample));
		NFLTeam team = TeamManager.Instance.GetNFLTeam();
		Assert.Equal("Stripes", team.Name);
		Assert.Equal(new List<string> { "up1", "up2", "up3", "up4", "up5" }, team.GetPlayerList().ConvertAll(p => p.ToString()));
		NFLPlayer qb = team.GetPlayer("up1");
		// up1 is a QB with an ovr of 0.82 and 2 upgrade points.
		Assert.Equal("Sam Baker QB 0.82 2", qb.FullName + " " + qb.Position + " " + qb.Ovr + " " + qb.GetSkillsData().upgradePoints);
		Assert.Equal("Coach Lee", UserManager.Instance.GetUserData().UserName);
		Assert.Equal(new List<string> { "BAL", "CIN", "CLE", "PIT" }, TeamManager.Instance.GetTeamsByDivision("AFC", "North").ConvertAll(t => t.teamId));
		Assert.Equal("1-1-1", LeagueManager.Instance.RecordToString("PIT"));
		Assert.Equal("BAL", LeagueManager.Instance.GetMatchForWeek("CIN", 4).homeTeam.teamId);
		// Login leaves 2 energy drinks, which the event test below builds on.
		Assert.Equal(2, InventoryHelper.GetItemCount("energy_drink"));
	}

	[Fact]
	public void ServerEventsReachTheManagersAGiftWithoutParamsIsSkippedAndAPartialUserKeepsTheRest()
	{
		TestGame.Start(Sample);
		var raised = new List<string>();
		Action<string, object> listener = (name, data) => raised.Add(name + ":" + ((ProtoPlayer)data).id);
		int weekEvents = 0;
		Action onWeek = () => weekEvents++;
		SVGameNotifications.GameEvent += listener;
		LeagueManager.UpdateWeekEvent += onWeek;
		try
		{
			// The first gift has no eventParams and must be skipped. The roster escrow's unknown
			// id raises nothing, so only p7 and p8 produce events.
			ReplyWithEvents(@"[{""eventType"": ""gift"", ""eventName"": ""accept""},
				{""eventType"": ""roster"", ""eventName"": ""release_escrow"", ""eventParams"": {""playerIds"": [""p7"", ""unknown""]}},
				{""eventType"": ""wallet"", ""eventName"": ""release_escrow"", ""eventParams"": {""playerIds"": [""p8""]}},
				{""eventType"": ""seasonTask"", ""eventName"": ""taskRun"", ""eventParams"": {""weekNumber"": 3, ""taskData"": {""standings"": {""CIN"": {""wins"": 3, ""losses"": 1}}}}},
				{""eventType"": ""LegacyFeature"", ""eventName"": ""addXP"", ""eventParams"": {""newXP"": 420}},
				{""eventType"": ""gift"", ""eventName"": ""accept"", ""eventParams"": {""rewards"": [{""name"": ""energy_drink"", ""qty"": 3}], ""senderName"": ""Bob"",
					""giftIntervalRemaining"": 4, ""giftLimit"": 5, ""giftTotal"": 19, ""shouldAdd"": true}}]");
		}
		finally
		{
			SVGameNotifications.GameEvent -= listener;
			LeagueManager.UpdateWeekEvent -= onWeek;
		}
		// A roster escrow release raises PlayerDidNotSellError and a wallet one raises
		// AuctionRefunded, each with the ProtoPlayer as its data.
		Assert.Equal(new List<string> { "PlayerDidNotSellError:p7", "AuctionRefunded:p8" }, raised);
		// The season task for week 3 moves the league to week 4, fires UpdateWeekEvent once and
		// sets CIN's record to 3-1.
		Assert.Equal(4, LeagueManager.Instance.CurrentWeek);
		Assert.Equal(1, weekEvents);
		Assert.Equal("3-1", LeagueManager.Instance.RecordToString("CIN"));
		Assert.Equal(420, LegacyLevelManager.Instance.XP);
		Assert.Equal(19, GiftingManager.Inst.RemainingTotal);
		Assert.Equal("Bob", GiftingManager.Inst.ReceivedGifts[0].sender);
		// The gift's 3 energy drinks add to the 2 from login, giving 5.
		Assert.Equal(5, InventoryHelper.GetItemCount("energy_drink"));
		// A user update that carries only coachName changes the name, while XP stays 420 and the
		// drinks stay at 5.
		UserManager.UpdateFromResult(new Dictionary<string, object> { { "user", new Dictionary<string, object> { { "coachName", "X" } } } });
		UserData user = UserManager.Instance.GetUserData();
		Assert.Equal("X 420 5 5 2", user.UserName + " " + LegacyLevelManager.Instance.XP + " " + user.UserLegacyLevel + " " + InventoryHelper.GetItemCount("energy_drink") + " " + InventoryHelper.GetFlag("league_standing_previous"));
	}

	[Fact]
	public void RankUpQueuesOneUpgradePopupPerPlayerAndNoneOnTheTutorialRails()
	{
		TestGame.Start(Sample);
		ScreenBuilder.RegisterPopups();
		string rankUp = @"{""eventType"": ""LeagueFeature"", ""eventName"": ""rankUp"", ""eventParams"": {""newRank"": ""gold"", ""xp"": 50, ""playerId"": ""up1""}}";
		// Two identical rank-ups for up1 must queue one popup, not two.
		ReplyWithEvents("[" + rankUp + "," + rankUp + "]");
		NFLFTUEManager.Instance.SetComplete(false);
		// With the FTUE marked incomplete, the rank-up for up5 must queue nothing.
		ReplyWithEvents("[" + rankUp.Replace("gold", "elite").Replace("up1", "up5") + "]");
		List<SVDialog> dialogs = SVUIManager.Instance.GetDialogQueueCopy();
		Assert.Single(dialogs);
		Assert.Equal("up1", dialogs[0].GetComponent<PlayerUpgradePopup>().GetPlayer().UserPlayerId);
		// The popup is closed so the dialog queue is left empty.
		SVUIManager.Instance.CloseDialog(dialogs[0].gameObject);
	}

	[Fact]
	public void ProtoDataReadsBackSubtypesGradesAndOrders()
	{
		// Read as base ProtoData, the CIN record keeps its ProtoTeam subtype.
		Assert.IsType<ProtoTeam>(SVProtoDatabase.GetDataByType<ProtoData>(false)["CIN"]);
		// Experiment parameters are strings, keyed by variant and then by parameter name.
		Assert.Equal("10", SVProtoDatabase.GetDataByTypeAndId<ProtoExperiment>("nfl_draft_draftpoints").variantSettings["2"].parameters["draft_hook_connect_fb"]);
		ProtoGradeConfig grades = SVProtoDatabase.GetDataByTypeAndId<ProtoGradeConfig>("MiniCampGradeConfig");
		// Worked grades: 0.95 gives A, 0.85 gives B and 0.1 gives D.
		Assert.Equal("A B D", grades.GetGrade(0.95f) + " " + grades.GetGrade(0.85f) + " " + grades.GetGrade(0.1f));
		var hooks = new List<ProtoDraftHook>(SVProtoDatabase.GetDataByType<ProtoDraftHook>(true).Values);
		hooks.Sort(ProtoDraftHook.CompareOrder);
		// Sorted by CompareOrder, the six hooks run from coach to consumables.
		Assert.Equal(new List<string> { "draft_hook_coach", "draft_hook_scouting", "draft_hook_connect_fb", "draft_hook_league_standing", "draft_hook_invite", "draft_hook_consumables" }, hooks.ConvertAll(h => h.id));
		var slides = new List<ProtoMiniCampWorkoutSlide>(SVProtoDatabase.GetDataByType<ProtoMiniCampWorkoutSlide>(true).Values);
		slides.Sort(ProtoMiniCampWorkoutSlide.SortByOrder);
		Assert.Equal(new List<string> { "physical", "playbook", "mentor", "combine", "grade" }, slides.ConvertAll(s => s.id));
		// The shipped data sets contractYearsDefault to 3.
		Assert.Equal(3, (int)SVProtoDatabase.GetSetting("contractYearsDefault"));

		// The test writes a protobuf file holding one ProtoSetting as a List<ProtoData> and points
		// DataFile at it. The next read must return 5 from the new file. The finally restores the
		// shipped path so later tests read the real data.
		string shipped = SVProtoDatabase.DataFile;
		string other = Path.GetTempFileName();
		using (FileStream stream = File.Create(other))
		{
			Serializer.Serialize(stream, new List<ProtoData> { new ProtoSetting { id = "contractYearsDefault", value = 5 } });
		}
		SVProtoDatabase.DataFile = other;
		try
		{
			Assert.Equal(5, (int)SVProtoDatabase.GetSetting("contractYearsDefault"));
		}
		finally
		{
			SVProtoDatabase.DataFile = shipped;
		}
	}

	[Fact]
	public void PlayerCarryingCallsSendTheUserPlayerId()
	{
		TestGame.Start(Sample);
		NFLPlayer player = TeamManager.Instance.GetNFLTeam().GetPlayer("up2");
		player.SetIntensity(TrainingIntensity.rest);
		// The call sends up2's userPlayerId and the intensity name rest.
		Assert.Equal("up2 rest", Sent("Roster", "setTrainingIntensity")["playerId"] + " " + Sent("Roster", "setTrainingIntensity")["intensity"]);
		player.AutoAssignSkills("player_info");
		// The player list is sent as a JSON array of userPlayerIds.
		Assert.Equal("[\"up2\"]", Sent("Roster", "autoApplyUpgradePoints")["playerList"]);
		ConsumableService.UseConsumable(SVGameManager.PlayerID, player, "energy_drink", r => { });
		Assert.Equal("up2", Sent("consumables", "useConsumable")["consumableTarget"]);
		RosterService.ReleasePlayer(SVGameManager.PlayerID, player, new List<DepthChart.PlayerSwapData> { new DepthChart.PlayerSwapData("RB", "up2", "up3") }, r => { });
		// The sackPlayer request carries up2's userPlayerId as playerId.
		Assert.Equal("up2", Sent("roster", "sackPlayer")["playerId"]);
	}

	[Fact]
	public void SocialUpdateGoesOutOnlyWhenTheNameOrPictureChanged()
	{
		TestGame.Start(Sample);
		WellezoMiSocial.PictureURL = "";
		WellezoMiSocial.PlayerName = "Ann Lee";
		SocialService.UpdateUserData(true, "token");
		WellezoMiSocial.PlayerName = "Ann Marie Lee";
		SocialService.UpdateUserData(true, "token");
		// Only one updateData request goes out for the two calls, and it carries the changed name,
		// so the first call sent nothing.
		Assert.Equal("Ann Marie", Sent("Social", "updateData")["firstName"] + " " + Sent("Social", "updateData")["lastName"]);
		Assert.Single(TestGame.Requests.FindAll(r => r.Method == "updateData"));
		// The stored last name follows the value that was sent.
		Assert.Equal("Marie", UserManager.Instance.GetUserData().UserLastName);
	}
}
