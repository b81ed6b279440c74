/*
 * Tests for the auction feature, driven through the game's service calls, its auction manager and
 * bid items, and its sell, sold and won screens. xUnit makes a new instance of the class for each
 * test, so each test starts from a freshly loaded sample game. The tests check three kinds of
 * result: requests the fake backend recorded, labels and dialogs after frames are run, and game
 * events or logged stats. Some tests swap the backend's canned replies or its server address, and
 * restore the address in a finally block so later tests are not affected.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class AuctionTests
{
	/// <summary>
	/// The sample game state is read from beside the test binary, so it must be copied to the
	/// output folder.
	/// </summary>
	private static readonly string Sample = Path.Combine(AppContext.BaseDirectory, "sample.json");

	public AuctionTests()
	{
		// A null result from Start fails every test here before its body runs.
		Assert.NotNull(TestGame.Start(Sample));
	}

	/// <summary>
	/// The auction and player ids are fixed, and the numbers are boxed as long, as parsed JSON
	/// gives them. With bidIncrement 0, the test below expects 4000 from the first listing priced
	/// 400000.
	/// </summary>
	private static Dictionary<string, object> Listing(long round, long price, long bid = 0)
	{
		return new Dictionary<string, object> { { "auctionId", "a9" }, { "playerId", "p7" }, { "round", round }, { "currentPrice", price }, { "bidAmount", bid }, { "bidIncrement", 0L }, { "endTime", 1767229200L } };
	}

	/// <summary>
	/// The price is sent as a string, so BidderData must parse it. The tests read it back as the
	/// float BidValue.
	/// </summary>
	private static BidderData Bid(string uid, int price, long round = 1)
	{
		return new BidderData(new Dictionary<string, object> { { "uid", uid }, { "price", price.ToString() }, { "round", round } });
	}

	// What the game logs (stats) while the action runs.
	private static string Logged(Action action)
	{
		// Stderr is swapped for a buffer and restored in finally, so a throwing action cannot
		// leave later tests writing into this buffer.
		TextWriter before = Console.Error;
		StringWriter log = new StringWriter();
		Console.SetError(log);
		try
		{
			action();
		}
		finally
		{
			Console.SetError(before);
		}
		return log.ToString();
	}

	[Fact]
	public void MarketCallsGoThroughServicePhpAndTheBackendRepliesComeBackRaw()
	{
		NFLPlayer player = TeamManager.Instance.GetNFLTeam().GetPlayer("up1");
		// Call hands the service method a callback and returns the reply dictionary it receives.
		// Here "s1" is the id the fake backend gives the new listing.
		Dictionary<string, object> created = AuctionJobs.Call(cb => AuctionService.AddAuction("1001", player, null, "600000", "3", cb));
		Assert.Equal("s1", created.GetDictionary("auction")["auctionId"]);
		Assert.Equal("up1 600000 3", string.Join(" ", TestGame.Request("auction", "create").Params["playerId"], TestGame.Request("auction", "create").Params["startPrice"], TestGame.Request("auction", "create").Params["auctionDuration"]));
		// Passing null as the fourth argument leaves the swapMap parameter out of the request
		// entirely.
		Assert.False(TestGame.Request("auction", "create").Params.ContainsKey("swapMap"));
		AuctionJobs.Call(cb => AuctionService.MakeInitialBid("1001", "a1", "550000", cb));
		// The initial bid amount is sent under currentPrice.
		Assert.Equal("550000", TestGame.Request("auction", "bid").Params["currentPrice"]);
		AuctionJobs.Call(cb => AuctionService.GetBatchStatus("1001", "a1,a2", cb));
		Assert.Equal("service.php", TestGame.Request("auction", "getBatchStatus").Endpoint);
		Dictionary<string, object> bids = AuctionJobs.Call(cb => AuctionService.FetchAuctionBidList("a1", "1", "2", cb));
		Assert.Equal(2, bids.GetList("data").Count);
		// The bid list goes out as a REST GET with round and count in the query, unlike the calls
		// above.
		Assert.Contains(TestGame.Requests, r => r.Line == "GET /auction/a1/bids?round=1&count=2");
	}

	[Fact]
	public void ATimedOutFetchIsTrackedAndABidOnAuctionWithNoAnswerShowsTheNetworkPopup()
	{
		AuctionManager manager = AuctionJobs.LoadedManager();
		// A rate of 1 makes the timeout stat logged on each timeout rather than on a sampled
		// share.
		manager.TimeoutSampleRate = 1f;
		// The canned reply carries a 504 status, and that code shows up as the value of the logged
		// stat.
		TestGame.Reply("GET /auctions/posted", "{\"//status\": 504}");
		Assert.Contains("stat ops/auction/posted/search/timeout/ = 504", Logged(() => AuctionJobs.Call(AuctionService.FetchPostedAuctions)));

		// Nothing answers on port 9 of the local machine, so the status check gets no reply at
		// all.
		SVAuctionServiceManager.ServerAddress = "http://127.0.0.1:9/";
		try
		{
			bool called = false;
			Dictionary<string, object> got = new Dictionary<string, object>();
			manager.CheckAuctionStatus(manager.GetMyBids()["a1"], r => { got = r; called = true; });
			Assert.True(TestGame.RunUntil(() => called));
			// A bid auction that gets no answer passes null to the callback and also raises a
			// popup naming the player.
			Assert.Null(got);
			PopupInstance popup = SVUIManager.Instance.TopDialog.GetComponent<PopupInstance>();
			Assert.Equal("The auction for CB Ian Shaw could not be reached. Please try again.", popup.bodyLabel.text);
			// A watched auction that goes unanswered gives the null reply without a popup.
			popup.GetComponent<SVDialog>().CloseDialog(true);
			called = false;
			manager.CheckAuctionStatus(manager.GetMyWatchedAuctions()["a2"], r => called = true);
			Assert.True(TestGame.RunUntil(() => called));
			Assert.Null(SVUIManager.Instance.TopDialog);
		}
		finally
		{
			// The address is reset so the following tests reach the fake backend again.
			SVAuctionServiceManager.ServerAddress = null;
		}
	}

	[Fact]
	public void AListingFollowsItsBidsWarnsAtTheRoundEndAndPollsWhenTimeIsUp()
	{
		AuctionManager manager = AuctionJobs.LoadedManager();
		AuctionBidItem item = manager.GetMyBids()["a1"];
		Assert.Equal("Ian Shaw 520000 5000", item.GetNFLPlayer().FullName + " " + item.myBid + " " + item.bidIncrement);
		bool fetched = false;
		item.FetchBidList(() => fetched = true);
		Assert.True(TestGame.RunUntil(() => fetched));
		// The fetched list raises myBid from the stored 520000 to the user's 540000 and makes the
		// user the leader.
		Assert.True(item.IsUserLeader());
		Assert.Equal(540000f, item.myBid);
		List<BidderData> placed = new List<BidderData>();
		item.NewBidPlaced += placed.Add;
		// 550000 from another uid takes the lead. 535000 is placed between 540000 and 530000,
		// keeping the round highest first. Both additions raise NewBidPlaced.
		item.ZoomAddBidToBidList(Bid("2004", 550000));
		item.ZoomAddBidToBidList(Bid("2005", 535000));
		Assert.Equal(new List<float> { 550000, 540000, 535000, 530000, 520000 }, item.allRoundsInfo[1].ConvertAll(b => b.BidValue));
		Assert.Equal(2, placed.Count);
		Assert.False(item.IsUserLeader());
		Assert.Equal(550000f, item.GetUpdatedPrice());

		List<string> events = new List<string>();
		Action<string, object> onEvent = (name, data) => events.Add(name);
		SVGameNotifications.GameEvent += onEvent;
		try
		{
			// The first end time falls 20 s outside the warning window and must stay silent. The
			// second falls 5 s inside it and warns once, and the repeated update must not warn
			// again.
			long warnAt = manager.kEndTimeBuffer + manager.roundEndWarningTime;
			item.SetFields(new Dictionary<string, object> { { "endTime", AuctionJobs.ServerNow() + warnAt + 20 } });
			item.UpdateAndGetTimeLeft();
			item.SetFields(new Dictionary<string, object> { { "endTime", AuctionJobs.ServerNow() + warnAt - 5 } });
			item.UpdateAndGetTimeLeft();
			item.UpdateAndGetTimeLeft();
			Assert.Equal(new List<string> { "AuctionRoundEnding" }, events);
		}
		finally
		{
			SVGameNotifications.GameEvent -= onEvent;
		}
		item.SetFields(new Dictionary<string, object> { { "endTime", AuctionJobs.ServerNow() - 5 } });
		// A passed end time clamps the time left to 0. The item becomes over only after a later
		// poll, which the run loop below waits for.
		Assert.Equal(0, item.UpdateAndGetTimeLeft());
		Assert.False(item.IsOver());
		Assert.True(TestGame.RunUntil(item.IsOver));
		Assert.True(item.isWinner);

		// A round with no bids yet comes without its list.
		TestGame.Reply("GET /auction/a1/bids", "{\"status_code\": 0, \"data\": [{\"round\": 2}, {\"round\": 1, \"bids\": [{\"uid\": \"2004\", \"price\": 560000}]}]}");
		fetched = false;
		item.FetchBidList(() => fetched = true);
		Assert.True(TestGame.RunUntil(() => fetched));
		// Round 2 has no bids key, so it gets an empty list and numBids becomes 0. Round 1 is
		// replaced by the single fetched bid.
		Assert.Equal("2 0 0 1", item.roundNum + " " + item.numBids + " " + item.allRoundsInfo[2].Count + " " + item.allRoundsInfo[1].Count);
	}

	[Fact]
	public void SetFieldsKeepsTheHighestOwnBidAndTheStartPriceAndBuildsThePlayer()
	{
		AuctionBidItem item = new AuctionBidItem();
		item.SetFields(Listing(0, 400000, 420000));
		// The round-1 own bid of 410000 is lower than 420000, so myBid keeps the higher one. The
		// price does follow round 1 to 900000.
		item.SetFields(Listing(1, 900000, 410000));
		Assert.Equal(420000f, item.myBid);
		Assert.Equal(4000, item.bidIncrement);
		Assert.Equal(900000f, item.price);
		NFLPlayer player = item.GetNFLPlayer();
		// Player p7 is rebuilt from the sample data, including team, energy, training intensity
		// and contract length.
		Assert.Equal("Ian Shaw PIT 100 " + TrainingIntensity.high, player.FullName + " " + player.TeamId + " " + player.Energy + " " + (TrainingIntensity)player.trainingIntensity);
		Assert.Equal(3, player.SeasonsRemaining);
		Assert.False(item.IsInvalid());
		long deadline = item.auctionDeadline;
		// State 4 counts as over, and a later state 2 takes that back.
		item.SetFields(new Dictionary<string, object> { { "state", 4L } });
		Assert.True(item.IsOver());
		item.SetFields(new Dictionary<string, object> { { "state", 2L } });
		Assert.False(item.IsOver());
		// Updates without an end time keep the deadline.
		Assert.Equal(deadline, item.auctionDeadline);
	}

	[Fact]
	public void BidsOfARoundStayHighestFirstWithoutDuplicatesAndTheLeaderFallsBackToTheRoundBefore()
	{
		AuctionBidItem item = new AuctionBidItem();
		item.SetFields(Listing(0, 100000));
		item.ZoomAddBidToBidList(Bid("2004", 110000, 0));
		// 1001 is the signed-in id the DAPI stub uses when WELLEZO_ZID is unset. The repeated
		// identical bid is dropped, and 105000 goes to the end.
		item.ZoomAddBidToBidList(Bid("1001", 120000, 0));
		item.ZoomAddBidToBidList(Bid("1001", 120000, 0));
		item.ZoomAddBidToBidList(Bid("2004", 105000, 0));
		Assert.Equal(new List<float> { 120000, 110000, 105000 }, item.allRoundsInfo[0].ConvertAll(b => b.BidValue));
		item.SetFields(Listing(1, 120000));
		// Round 1 has no bids yet, so the leader and the price come from round 0's top bid, which
		// is the user's.
		Assert.True(item.IsUserLeader());
		Assert.Equal(120000f, item.GetUpdatedPrice());
		item.ZoomAddBidToBidList(Bid("2004", 125000, 1));
		Assert.False(item.IsUserLeader());
	}

	[Fact]
	public void TheSellScreenPricesFrom60To85PercentInSteps()
	{
		AuctionSellScreenScript screen = AuctionJobs.OpenSellScreen(TeamManager.Instance.GetNFLTeam().GetPlayer("up1"));
		screen.priceSlider.value = 0f;
		Host.RunFrame();
		// The market value is $1,000,000, so the slider ends map to 60% and 85%. Labels refresh
		// only after a frame is run.
		Assert.Equal("$600,000", screen.priceLabel.text);
		screen.priceSlider.value = 1f;
		Host.RunFrame();
		Assert.Equal("$850,000", screen.priceLabel.text);
		ScreenBuilder.Click(screen._priceMinus);
		Host.RunFrame();
		// One minus step takes off 10,000. Two plus steps from 840,000 stop at the 850,000
		// ceiling.
		Assert.Equal("$840,000", screen.priceLabel.text);
		ScreenBuilder.Click(screen._pricePlus);
		ScreenBuilder.Click(screen._pricePlus);
		Host.RunFrame();
		Assert.Equal("$850,000", screen.priceLabel.text);
		Assert.Equal("QB1 $1,000,000 2 years 82", screen._depthPosition.text + " " + screen._marketValue.text + " " + screen._seasonsRemaining.text + " " + screen._ovr.text);
	}

	[Fact]
	public void ConfirmListsThePlayerAndClosesWhenTheReplyComesWhileCancelSendsNothing()
	{
		NFLPlayer player = TeamManager.Instance.GetNFLTeam().GetPlayer("up1");
		AuctionSellScreenScript screen = AuctionJobs.OpenSellScreen(player);
		ScreenBuilder.Click(screen.CancelButton);
		Host.RunFrame();
		// After cancelling, the screen object counts as destroyed, and no create request is sent.
		Assert.True(screen == null);
		Assert.Equal("flow state PLAYER_INFO, current screen PlayerInfoScreen(Clone) shown", AuctionJobs.Flow());
		Assert.Null(TestGame.Request("auction", "create"));

		screen = AuctionJobs.OpenSellScreen(player);
		screen.priceSlider.value = 0f;
		// A time slider at 0.4 gives the auction duration of 3 sent below.
		screen.timeSlider.slider.value = 0.4f;
		Host.RunFrame();
		ScreenBuilder.Click(screen.ConfirmButton);
		// While the reply is pending, the confirm button is hidden and a dialog is shown. Both go
		// away once the reply closes the screen.
		Assert.False(screen.ConfirmButton.gameObject.activeSelf);
		Assert.NotNull(SVUIManager.Instance.TopDialog);
		Assert.True(TestGame.RunUntil(() => screen == null));
		Dictionary<string, string> sent = TestGame.Request("auction", "create").Params;
		Assert.Equal("1001 up1 600000 3", sent["uid"] + " " + sent["playerId"] + " " + sent["startPrice"] + " " + sent["auctionDuration"]);
		Assert.Null(SVUIManager.Instance.TopDialog);
		Assert.Equal("flow state PLAYER_INFO, current screen PlayerInfoScreen(Clone) shown", AuctionJobs.Flow());
		// The new listing is stored under the backend's id "s1" and holds the same player object
		// the screen was opened with.
		Assert.Same(player, AuctionManager.Instance.GetMyAuctionedPlayers()["s1"].GetNFLPlayer());
	}

	[Fact]
	public void TheSoldPopupShowsTheSoldPlayer()
	{
		AuctionJobs.SoldJob();
		AuctionSoldPopup popup = GUIFlowManager.Instance.CurrentScreen.GetComponent<AuctionSoldPopup>();
		// p1 in the sample data is Sam Baker, with an overall rating of 82.
		Assert.Equal("Sam Baker p1 82", popup.playerInformation.labelName.text + " " + popup.playerImage.PlayerId + " " + popup.ovrGroup.ovrLabel.text);
	}

	[Fact]
	public void AWonAuctionShowsTheWonPopupAndCloseRaisesAuctionWonPopupClosedThenAsksForARating()
	{
		PlayerAcquired popup = AuctionJobs.OpenWonPopup();
		// Opening the won popup removes the auction from the user's bids.
		Assert.False(AuctionManager.Instance.GetMyBids().ContainsKey("a1"));
		Assert.Equal("Ian Shaw 78 $540,000", popup.playerInformation.labelName.text + " " + popup.ovrBadge.ovrLabel.text + " " + popup.priceLabel.text);
		List<string> events = new List<string>();
		Action<string, object> onEvent = (name, data) => events.Add(name);
		SVGameNotifications.GameEvent += onEvent;
		try
		{
			ScreenBuilder.Click(popup.closeButton);
		}
		finally
		{
			SVGameNotifications.GameEvent -= onEvent;
		}
		// Clicking close raises exactly this one event. The popup is destroyed a frame later, and
		// the rating dialog then sits on top.
		Assert.Equal(new List<string> { "AuctionWonPopupClosed" }, events);
		Host.RunFrame();
		Assert.True(popup == null);
		Assert.Equal("Enjoying the game?", SVUIManager.Instance.TopDialog.GetComponent<PopupInstance>().titleLabel.text);
	}
}
