// The auction jobs: the market calls, a listing, and the sell, sold and won screens, as the game opens them.
using System;
using System.Collections.Generic;
using UnityEngine;
using Wellezo.Zdk.ZMiniJSON;

/// <summary>
/// Each Job-marked method drives the live auction code through the host. Service calls run to
/// completion through Call, screens open through GUIFlowManager transitions, and results go to
/// standard output as text.
/// </summary>
public static class AuctionJobs
{
	/// <summary>
	/// Both paths are registered with ScreenBuilder and also added to GUIFlowManager.Transitions
	/// under the screen's name. This lets activating that transition by name load the prefab built
	/// here.
	/// </summary>
	public const string SellScreenPath = "UIPrefabFolder/Screens/AuctionSellScreen";
	public const string SoldPopupPath = "UIPrefabFolder/Screens/AuctionSoldPopup";

	/// <summary>
	/// The auction manager, which the start has loaded with the user's auctions from the backend.
	/// </summary>
	public static AuctionManager LoadedManager()
	{
		// Returns the singleton as is and does no loading itself. Jobs that read bids such as a1
		// rely on the manager already holding them.
		return AuctionManager.Instance;
	}

	/// <summary>
	/// Calls the service and runs frames until its callback has run; returns what the callback got.
	/// </summary>
	public static Dictionary<string, object> Call(Action<BaseService.ServiceResultHandler> call)
	{
		// The callback below captures done and got and sets both together. If the callback runs at
		// once, inside call, done is already true before RunUntil starts.
		bool done = false;
		Dictionary<string, object> got = null;
		call(result =>
		{
			got = result;
			done = true;
		});
		// Frames run until the callback has fired. The returned dictionary is whatever the
		// callback was handed, null included, which CallsJob prints as "null".
		Host.RunUntil(() => done);
		return got;
	}

	[Job("auction-calls", "Auction market: create/bid/batch status via service.php, the backend fetches, a timed-out fetch, a bid-on auction with no answer")]
	public static void CallsJob()
	{
		// The uid and player up1 are read once and shared by the create, bid, batch status and
		// search calls.
		string uid = SVGameManager.PlayerID;
		NFLPlayer player = TeamManager.Instance.GetNFLTeam().GetPlayer("up1");
		// Each line runs one service call to completion through Call and prints its result as
		// JSON, so the output order follows the call order.
		Console.WriteLine("create -> " + Json.Serialize(Call(cb => AuctionService.AddAuction(uid, player, null, "600000", "3", cb))));
		Console.WriteLine("bid -> " + Json.Serialize(Call(cb => AuctionService.MakeInitialBid(uid, "a1", "550000", cb))));
		Console.WriteLine("batch status -> " + Json.Serialize(Call(cb => AuctionService.GetBatchStatus(uid, "a1,a2", cb))));
		Console.WriteLine("search -> " + Json.Serialize(Call(cb => AuctionService.RetrieveListing(uid, cb))));
		// Service methods that take only the callback are passed as method groups and converted to
		// the Action that Call expects.
		Console.WriteLine("bid on -> " + Json.Serialize(Call(AuctionService.FetchBidOnAuctions)));
		Console.WriteLine("posted -> " + Json.Serialize(Call(AuctionService.FetchPostedAuctions)));
		Console.WriteLine("fetch a1,a2 -> " + Json.Serialize(Call(cb => AuctionService.FetchAuctions(new List<string> { "a1", "a2" }, cb))));
		Console.WriteLine("bid rank a1 -> " + Json.Serialize(Call(cb => AuctionService.FetchAuctionBidRank("a1", "0", "1", cb))));
		Console.WriteLine("bid list a1 -> " + Json.Serialize(Call(cb => AuctionService.FetchAuctionBidList("a1", "1", "2", cb))));
		Console.WriteLine("watch a2 -> " + Json.Serialize(Call(cb => AuctionService.WatchPlayer("a2", cb))));
		Console.WriteLine("unwatch a2 -> " + Json.Serialize(Call(cb => AuctionService.UnwatchPlayer("a2", cb))));

		Console.WriteLine("The watched list times out (504), every timeout tracked:");
		AuctionManager manager = LoadedManager();
		// The rate is set on the manager before the server moves to its timeout state, so the
		// watched fetch's timeout is among those tracked.
		manager.TimeoutSampleRate = 1f;
		Game.MoveTo("timeout");
		// Flushes standard error before the watched fetch, so error output written so far comes
		// out ahead of that fetch's own output.
		Console.Error.Flush();
		Console.WriteLine("watched -> " + Json.Serialize(Call(AuctionService.FetchWatchedAuctions)));

		Console.WriteLine("The auction backend stops answering; status of bid-on auction a1:");
		// The backend address is overridden only for this one status check. It is reset to null
		// right after, so later calls use the default again.
		SVAuctionServiceManager.ServerAddress = "http://127.0.0.1:9/";
		// Checks the status of a1 taken from the user's bid-on auctions. The result may be null,
		// which the next line prints as "null".
		Dictionary<string, object> status = Call(cb => manager.CheckAuctionStatus(manager.GetMyBids()["a1"], cb));
		SVAuctionServiceManager.ServerAddress = null;
		Console.WriteLine("status -> " + (status == null ? "null" : Json.Serialize(status)));
		Console.Write(Printer.Print(SVUIManager.Instance.TopDialog.gameObject));
	}

	private static void PrintListing(string when, AuctionItem item)
	{
		// One line per listing mixes stored fields (price, myBid, round, state) with computed ones
		// (IsUserLeader, GetUpdatedPrice, IsOver, GetTimeLeft). Printing it before and after a
		// change shows how each one reacts.
		Console.WriteLine(when + ": " + item.auctionId + " " + item.GetNFLPlayer().FullName + " (" + item.GetNFLPlayer().Position + ", age " + item.age + ", OVR " + item.ovr
			+ ") price " + item.price + " my bid " + item.myBid + " increment " + item.bidIncrement + " round " + item.roundNum + " state " + item.state
			+ " leader " + item.IsUserLeader() + " updated price " + item.GetUpdatedPrice() + " over " + item.IsOver() + " time left " + item.GetTimeLeft());
	}

	/// <summary>
	/// The server's time now (the clock the listings' end times are on).
	/// </summary>
	public static long ServerNow()
	{
		// Shifts now back by the server-to-client offset. If ConvertServerTimeToClientTime(now)
		// returned now + 30, this returns now + (now - (now + 30)) = now - 30. That is the server
		// moment whose client time is now, given a constant offset.
		long now = SVTime.CurrentUnix();
		return now + (now - SVTime.ConvertServerTimeToClientTime(now));
	}

	[Job("auction-listing", "Auction listing: fields merged, bids per round highest first, a live bid, the round-end warning and the status poll")]
	public static void ListingJob()
	{
		AuctionManager manager = LoadedManager();
		// The won popup must be registered before the status poll below can open it.
		RegisterWonPopup();
		// a1 comes from the user's bids loaded at start, and every step below changes this same
		// object in place.
		AuctionBidItem item = manager.GetMyBids()["a1"];
		PrintListing("loaded", item);
		// The own bid, 510,000, is below the current price, 525,000. The next print shows how
		// leader and updated price come out for a lower own bid.
		item.SetFields(new Dictionary<string, object> { { "auctionId", "a1" }, { "playerId", "p7" }, { "currentPrice", 525000L }, { "bidAmount", 510000L }, { "round", 1L }, { "endTime", 1767229200L } });
		PrintListing("update with a lower own bid", item);

		// fetched is set only by FetchBidList's callback, and RunUntil keeps running frames until
		// then.
		bool fetched = false;
		item.FetchBidList(() => fetched = true);
		Host.RunUntil(() => fetched);
		// allRoundsInfo maps each round number to its bidders, and printing each list shows the
		// order it holds.
		foreach (KeyValuePair<int, List<BidderData>> round in item.allRoundsInfo)
		{
			Console.WriteLine("round " + round.Key + ": " + string.Join(", ", round.Value.ConvertAll(b => b.UserId + " " + b.BidValue)));
		}
		PrintListing("bid list fetched", item);
		// Subscribed before the live bid is added, so the event is printed if adding it raises
		// one.
		item.NewBidPlaced += bid => Console.WriteLine("NewBidPlaced " + bid.UserId + " " + bid.BidValue);
		// The bid is fed as a raw dictionary, with its price as a string and its round as a long.
		// Round 1 is printed again right after to show where the bid landed.
		item.ZoomAddBidToBidList(new BidderData(new Dictionary<string, object> { { "uid", "2004" }, { "price", "550000" }, { "round", 1L } }));
		Console.WriteLine("round 1: " + string.Join(", ", item.allRoundsInfo[1].ConvertAll(b => b.UserId + " " + b.BidValue)));
		PrintListing("live bid", item);

		// Game events print only while this handler is attached, which covers the three time-left
		// checks and the status poll.
		Action<string, object> onEvent = (name, data) => Console.WriteLine("game event " + name);
		SVGameNotifications.GameEvent += onEvent;
		// The three end times are placed relative to buffer + warning: 20 s beyond it, 5 s inside
		// it, then 5 s already past. Each UpdateAndGetTimeLeft call therefore meets a different
		// case.
		long buffer = manager.kEndTimeBuffer;
		int warning = manager.roundEndWarningTime;
		item.SetFields(new Dictionary<string, object> { { "auctionId", "a1" }, { "endTime", ServerNow() + buffer + warning + 20 }, { "round", 1L } });
		Console.WriteLine("time left " + item.UpdateAndGetTimeLeft());
		item.SetFields(new Dictionary<string, object> { { "auctionId", "a1" }, { "endTime", ServerNow() + buffer + warning - 5 }, { "round", 1L } });
		Console.WriteLine("time left " + item.UpdateAndGetTimeLeft());
		item.SetFields(new Dictionary<string, object> { { "auctionId", "a1" }, { "endTime", ServerNow() - 5 }, { "round", 1L } });
		Console.WriteLine("time left " + item.UpdateAndGetTimeLeft() + "; polling the status");
		// With the end time past, frames run until IsOver reports true, and the handler is
		// detached only after that.
		Host.RunUntil(() => item.IsOver());
		SVGameNotifications.GameEvent -= onEvent;
		PrintListing("after the poll", item);
		// One further frame runs before the remaining bid count and the top dialog are read.
		Host.RunFrame();
		Console.WriteLine("won, so out of my bids (" + manager.GetMyBids().Count + " left) and the popup shows: " + SVUIManager.Instance.TopDialog.name);
	}

	/// <summary>
	/// Opens the sell screen as the player's screen does: over that screen, a transition with the player as metadata.
	/// </summary>
	public static AuctionSellScreenScript OpenSellScreen(NFLPlayer player)
	{
		ScreenBuilder.Register<PlayerInfoScreenStandIn>(GUIFlowManager.Transitions["PLAYER_INFO"]);
		GUIFlowManager.Instance.ActivateStateTransition("PLAYER_INFO", GUIFlowManager.TransitionMetadataType.NFLPlayer, player);
		ScreenBuilder.Register<AuctionSellScreenScript>(SellScreenPath);
		// Adds the transition entry, so the name passed to ActivateStateTransition below resolves
		// to the registered prefab path.
		GUIFlowManager.Transitions["AuctionSellScreen"] = SellScreenPath;
		GUIFlowManager.Instance.ActivateStateTransition("AuctionSellScreen", GUIFlowManager.TransitionMetadataType.NFLPlayer, player, true);
		// One frame runs before the current screen's component is read.
		Host.RunFrame();
		return GUIFlowManager.Instance.CurrentScreen.GetComponent<AuctionSellScreenScript>();
	}

	[Job("auction-sell", "Auction sell screen: price 600,000-850,000 for a 1,000,000 player, +/- one step, Cancel, then Confirm lists him; each closes back to the player's screen")]
	public static void SellJob()
	{
		NFLPlayer player = TeamManager.Instance.GetNFLTeam().GetPlayer("up1");
		AuctionSellScreenScript screen = OpenSellScreen(player);
		Console.Write(Printer.Print(screen.gameObject));
		// The slider is set to its low end, its high end and the middle, and a frame runs before
		// each label read.
		foreach (float value in new[] { 0f, 1f, 0.5f })
		{
			screen.priceSlider.value = value;
			Host.RunFrame();
			Console.WriteLine("slider " + value + " -> " + screen.priceLabel.text);
		}
		// The label is printed after one plus click and again after two minus clicks, each click
		// followed by a frame.
		ScreenBuilder.Click(screen._pricePlus);
		Host.RunFrame();
		Console.WriteLine("+ -> " + screen.priceLabel.text);
		ScreenBuilder.Click(screen._priceMinus);
		Host.RunFrame();
		ScreenBuilder.Click(screen._priceMinus);
		Host.RunFrame();
		Console.WriteLine("- - -> " + screen.priceLabel.text);
		ScreenBuilder.Click(screen.CancelButton);
		Host.RunFrame();
		// Unity's == treats a destroyed object as null, so screen == null tells whether Cancel
		// destroyed the screen. Flow then shows which screen the flow is on.
		Console.WriteLine("Cancel: screen " + (screen == null ? "closed" : "open") + ", " + Flow());

		// The confirm path opens a fresh sell screen through the same helper.
		screen = OpenSellScreen(player);
		// timeSlider holds a UISlider in its slider field, and that slider is moved to 0.4 before
		// Confirm.
		screen.timeSlider.slider.value = 0.4f;
		Host.RunFrame();
		ScreenBuilder.Click(screen.ConfirmButton);
		// The top dialog is printed right after the click, before any frame runs.
		Console.Write(Printer.Print(SVUIManager.Instance.TopDialog.gameObject));
		// Frames run until the screen is destroyed, and only then are the dialog count, the
		// auctioned players and the flow printed.
		Host.RunUntil(() => screen == null);
		Console.WriteLine("Confirm: screen " + (screen == null ? "closed" : "open") + ", dialogs open " + SVUIManager.Instance.GetDialogQueueCopy().Count
			+ ", my auctions " + string.Join(",", AuctionManager.Instance.GetMyAuctionedPlayers().Keys) + ", " + Flow());
	}

	/// <summary>The flow's state, its current screen and whether that screen shows.</summary>
	public static string Flow()
	{
		// A missing or destroyed screen prints as null; otherwise activeSelf tells whether it is
		// shown or hidden.
		GameObject current = GUIFlowManager.Instance.CurrentScreen;
		return "flow state " + GUIFlowManager.Instance.CurrentState + ", current screen " + (current == null ? "null" : current.name + (current.activeSelf ? " shown" : " hidden"));
	}

	[Job("auction-sold", "Auction sold popup: the sold player's card, portrait and OVR")]
	public static void SoldJob()
	{
		// Registered and added to the transitions like the sell screen, then opened directly with
		// up1 as metadata, with no screen opened under it.
		ScreenBuilder.Register<AuctionSoldPopup>(SoldPopupPath);
		GUIFlowManager.Transitions["AuctionSoldPopup"] = SoldPopupPath;
		GUIFlowManager.Instance.ActivateStateTransition("AuctionSoldPopup", GUIFlowManager.TransitionMetadataType.NFLPlayer, TeamManager.Instance.GetNFLTeam().GetPlayer("up1"));
		Host.RunFrame();
		Console.Write(Printer.Print(GUIFlowManager.Instance.CurrentScreen));
	}

	/// <summary>
	/// The won popup's prefab at the path the game loads it from: the dialog with PlayerAcquired and AuctionWon.
	/// </summary>
	public static void RegisterWonPopup()
	{
		// PlayerAcquired is the prefab's main component and is filled by Register. SVDialog and
		// AuctionWon are added in setup, which runs after Fill, so their fields are not filled.
		// The share and continue buttons each get an SVButtonCallDelegate.
		ScreenBuilder.Register<PlayerAcquired>(SVUIManager.CustomDialogFolder + "AuctionWon", p =>
		{
			p.gameObject.AddComponent<SVDialog>();
			p.gameObject.AddComponent<AuctionWon>();
			p.shareButton.AddComponent<SVButtonCallDelegate>();
			p.continueButton.AddComponent<SVButtonCallDelegate>();
		});
	}

	/// <summary>
	/// Polls the status of bid-on auction a1, which the backend says the user won; returns the won popup it opens.
	/// </summary>
	public static PlayerAcquired OpenWonPopup()
	{
		AuctionManager manager = LoadedManager();
		RegisterWonPopup();
		// The status result is not used: the popup is found as the top dialog after one more
		// frame.
		Call(cb => manager.CheckAuctionStatus(manager.GetMyBids()["a1"], cb));
		Host.RunFrame();
		return SVUIManager.Instance.TopDialog.GetComponent<PlayerAcquired>();
	}

	[Job("auction-won", "Auction won popup: a status poll finds bid-on a1 won; the popup shows the player (name, OVR, price); Close raises AuctionWonPopupClosed, then the rate-the-game prompt")]
	public static void WonJob()
	{
		PlayerAcquired popup = OpenWonPopup();
		Console.Write(Printer.Print(popup.gameObject));
		Action<string, object> onEvent = (name, data) => Console.WriteLine("game event " + name);
		// The handler is detached before the next frame, so only game events raised during the
		// click itself are printed. The dialog printed afterwards is whatever is on top after that
		// frame.
		SVGameNotifications.GameEvent += onEvent;
		ScreenBuilder.Click(popup.closeButton);
		SVGameNotifications.GameEvent -= onEvent;
		Host.RunFrame();
		Console.Write(Printer.Print(SVUIManager.Instance.TopDialog.gameObject));
	}
}
