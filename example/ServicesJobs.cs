using System;
using System.Collections.Generic;
using UnityEngine;
using Wellezo.Zdk.ZMiniJSON;

// The services job: calls once each the service wrappers that nothing in the game calls yet.
public static class ServicesJobs
{
	/// <summary>
	/// Program.Main finds this method by reflection and runs it when the first argument is
	/// "services", and only after log-in has succeeded.
	/// </summary>
	[Job("services", "call once each the service wrappers nothing in the game calls, print what each callback got")]
	public static void Services()
	{
		// Read once so every request sends the same id; StartMatch and CycleMatch each get it in
		// two argument positions.
		string uid = SVGameManager.PlayerID;
		// The fantasy data file is fetched from the server stand-in.
		SVZRuntime.Values["CZRT_FantasyDataBaseURL"] = RequestManager.ServerAddress + "fantasy/FantasyData.";
		// Each lambda receives Call's done delegate and hands it, unchanged, the single value its
		// wrapper's callback got, so Call can treat every wrapper alike.
		Call("BaseService.CheckSequence", done => BaseService.CheckSequence(ok => done(ok)));
		Call("BackOffClientService.TrackImpression", done => BackOffClientService.TrackImpression("offer_1", r => done(r)));
		Call("BackOffClientService.TrackImpressionFlag", done => BackOffClientService.TrackImpressionFlag("offer_1", "1", r => done(r)));
		Call("CSReportService.ReportUserName", done => CSReportService.ReportUserName("2002", "Coach Rude", ok => done(ok)));
		Call("DraftClientService.TestDraftHook", done => DraftClientService.TestDraftHook("hook_1", r => done(r)));
		Call("DraftClientService.AssignMentor", done => DraftClientService.AssignMentor("rookie_1", "mentor_1", r => done(r)));
		Call("DraftClientService.ApplyRookieSkillPoint", done => DraftClientService.ApplyRookieSkillPoint("rookie_1", "speed", r => done(r)));
		Call("DraftClientService.AutoAssignRookieSkillPoints", done => DraftClientService.AutoAssignRookieSkillPoints("rookie_1", r => done(r)));
		Call("ExperimentOverrideService.GetOverrideBlob", done => ExperimentOverrideService.GetOverrideBlob(uid, r => done(r)));
		Call("FTUEService.CompleteFTUEStep", done => FTUEService.CompleteFTUEStep("step_1", r => done(r)));
		Call("FTUEService.CollectFTUEStep", done => FTUEService.CollectFTUEStep("step_1", r => done(r)));
		Call("FantasyService.CollectFantasyPoints", done => FantasyService.CollectFantasyPoints(uid, r => done(r)));
		Call("FantasyService.FetchFantasyData", done => FantasyService.FetchFantasyData("1", text => done(text)));
		Call("GameStrategyService.SaveGameStrategy", done => GameStrategyService.SaveGameStrategy("balanced", r => done(r)));
		Call("LeagueService.FindAndJoinBeginnerLeague", done => LeagueService.FindAndJoinBeginnerLeague(uid, "team_1", r => done(r)));
		Call("MatchService.StartMatch", done => MatchService.StartMatch(uid, uid, "1002", r => done(r)));
		Call("MatchService.CycleMatch", done => MatchService.CycleMatch(uid, uid, "1002", r => done(r)));
		Call("MatchService.AddMatchInput", done => MatchService.AddMatchInput(uid, "strategy", "run", r => done(r)));
		Call("MatchService.GetLiveMatchFeature", done => MatchService.GetLiveMatchFeature(uid, r => done(r)));
		Call("MatchService.GetMatchRecap", done => MatchService.GetMatchRecap(uid, "match_1", r => done(r)));
		Call("MatchService.SendJoinMatchMessage", done => MatchService.SendJoinMatchMessage(uid, "match_1", r => done(r)));
		Call("PaymentHistoryService.HasTransaction", done => PaymentHistoryService.HasTransaction(uid, "tx_1", r => done(r)));
		Call("PremiumFreeAgentService.Fetch", done => PremiumFreeAgentService.Fetch(r => done(r)));
		Call("PremiumFreeAgentService.PurchasePlayer", done => PremiumFreeAgentService.PurchasePlayer(0, "player_1", r => done(r)));
		Call("PremiumFreeAgentService.PurchaseShortcut", done => PremiumFreeAgentService.PurchaseShortcut(0, "player_1", 10, r => done(r)));
		Call("PremiumFreeAgentService.StartSearch", done => PremiumFreeAgentService.StartSearch(0, "player_1", r => done(r)));
		Call("PromoService.CompletePromo", done => PromoService.CompletePromo(uid, "promo_1", r => done(r)));
		Call("PurchaseService.MakePurchase", done => PurchaseService.MakePurchase(uid, "package_1", r => done(r)));
		Call("RequestService.SendRequestResponse", done => RequestService.SendRequestResponse(uid, "req_1", new List<string> { "1002", "1003" }, "help", "social", "gift", "", "", r => done(r)));
		Call("ScoutingService.ScoutMatch", done => ScoutingService.ScoutMatch("match_1", r => done(r)));
		Call("ScoutingService.ScheduleNotification", done => ScoutingService.ScheduleNotification("match_1", r => done(r)));
		Call("SeasonClientReadService.GetSeasonUpdates", done => SeasonClientReadService.GetSeasonUpdates(uid, r => done(r)));
		Call("UserService.GetUserBlob", done => UserService.GetUserBlob(uid, r => done(r)));
		Call("UserService.GetAllMessages", done => UserService.GetAllMessages(uid, r => done(r)));
		Call("UserService.DeleteMessage", done => UserService.DeleteMessage(uid, "msg_1", r => done(r)));
		Call("UserService.GetAllBlobSummaries", done => UserService.GetAllBlobSummaries(uid, r => done(r)));
		Call("UserService.DeleteMessages", done => UserService.DeleteMessages(uid, "gift", "1", "", r => done(r)));
		Call("UserService.SetVisitSource", done => UserService.SetVisitSource(uid, "email", r => done(r)));
		Call("UserService.AddNFLSignUpData", done => UserService.AddNFLSignUpData(uid, new Dictionary<string, string> { { "favoriteTeam", "team_1" } }, r => done(r)));
		Call("UserStoryService.MarkRead", done => UserStoryService.MarkRead("story_1", r => done(r)));
		Call("UserStoryService.MarkAllRead", done => UserStoryService.MarkAllRead("news", r => done(r)));
	}

	/// <summary>
	/// Makes one call, runs frames until its callback has run, and prints what it got.
	/// </summary>
	private static void Call(string name, Action<Action<object>> call)
	{
		// Only the callback sets this, so it stays false when the wrapper never calls back, which
		// tells a missing reply apart from a reply of null.
		bool replied = false;
		object got = null;
		// If the wrapper calls back synchronously, replied is already true before any frame is
		// run.
		call(delegate (object value) { got = value; replied = true; });
		// No limit argument is passed here, so the wait ends at whatever bound Host.RunUntil
		// applies by default.
		Host.RunUntil(() => replied);
		// Strings and bools are printed with ToString and everything else through Json.Serialize;
		// a reply of true, for example, prints as "Name -> True".
		Console.WriteLine(name + " -> " + (replied ? (got is string || got is bool ? got.ToString() : Json.Serialize(got)) : "no reply"));
	}
}
