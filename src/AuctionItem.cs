/*
 * Holds the client-side state of one auction lot and keeps it in step with server data. SetFields
 * copies a property dictionary into the public fields and builds the player object once. Bids then
 * arrive through ZoomAddBidToBidList or FetchBidList and are stored per round in allRoundsInfo,
 * while the user's own unconfirmed bids wait in pendingBids until a matching bid comes back. A
 * caller polling UpdateAndGetTimeLeft drives the countdown: at zero it either asks AuctionManager
 * for the auction status, with requests spaced out and capped, or waits for Zoom and falls back to
 * polling after a grace period. Queries such as IsUserLeader and GetUpdatedPrice treat the first
 * entry of the current or previous round's list as the highest bid.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

#pragma warning disable 0219
#pragma warning disable 0649
#pragma warning disable 0414
public class AuctionItem
{
	// Note we are defining an event named NewBidPlaced, of the EventHandler delegate type
	public event NewBidPlacedEventHandler NewBidPlaced;
	/// <summary>
	/// Keys read from the property dictionaries passed to SetFields and from bid list payloads;
	/// note that kSellerId reads the "ownerId" key.
	/// </summary>
	public const string kPlayerId = "playerId";
	public const string kEntity = "entity";
	public const string kAuctionId = "auctionId";
	public const string kSellerId = "ownerId";
	public const string kBuyerId = "buyerId";
	public const string kEndTime = "endTime";
	public const string kIsAuctionOver = "isAuctionOver";
	public const string kBidAmount = "bidAmount";
	public const string kPreviousBidAmount = "previousBidAmount";
	public const string kIsProcessed = "isProcessed";
	public const string kCanBid = "canBid";
	public const string kIsWinner = "isWinner";
	public const string kAge = "age";
	public const string kTimeRemaining = "timeRemaining";

	public const long kExpirationThreshold = 60 * 60 * 4; // 4 hrs in seconds

	public const string kBidListUid = "uid";
	public const string kBidListTime = "time";
	public const string kBidIncrement = "bidIncrement";
	public const string kCurrentPrice = "currentPrice";
	public const string kRound = "round";
	public const string kBids = "bids";
	public const string kState = "state";
	public const string kWage = "wage";
	private static readonly string kLogGroup = "AuctionItem";

	/// <summary>
	/// IsOver treats the closed, reserved and claimed codes as finished, and SetFields falls back
	/// to the active code when the state key is absent.
	/// </summary>
	public const int kAuctionActiveState = 2;
	public const int kAuctionClosedState = 3;
	public const int kAuctionReservedState = 4;
	public const int kAuctionClaimedState = 5;

	/// <summary>
	/// IsInvalid marks a lot as invalid when its player is younger than this or when no player
	/// object has been built.
	/// </summary>
	public const int kMinValidAge = 21;
	/// <summary>
	/// EndRound moves _pollingStartTime this many seconds ahead after each status request, which
	/// keeps requests apart.
	/// </summary>
	protected const long kPollingCallDelay = 5; // 5 s delay
	/// <summary>
	/// Compared against _pollRequestsMade, which only ResetNumPollRequestsMade sets back to zero.
	/// </summary>
	protected const int kMaxPollCalls = 15; // Max of 15 poll requests per round


	public string playerId;
	public string sellerId;
	public string profileImageUrl;
	/// <summary>
	/// The user's highest known bid; SetFields, SetupRoundsInfo and HasUserPlacedBidInRound only
	/// ever raise it.
	/// </summary>
	public float myBid = 0;
	public float price;
	public float ovr;
	public float wage;
	/// <summary>
	/// Unix seconds on the client clock, already reduced by the end-time buffer in SetFields.
	/// </summary>
	public long auctionDeadline;
	/// <summary>
	/// Zero means unset; SetFields then derives it as one percent of the start price, truncated,
	/// e.g. a start price of 250 gives 2.
	/// </summary>
	public int bidIncrement = 0;
	public string auctionId;
	public bool isAuctionOver;
	public bool canBid;
	public bool isWinner;
	public int numBids;
	public int age;

	/// <summary>
	/// Taken from the first positive price SetFields sees and not changed afterwards.
	/// </summary>
	protected float _startPrice;
	protected float _bidIncrementMultiplier = .01f;
	/// <summary>
	/// Cleared while a status request from EndRound is outstanding and set again in its callback,
	/// so only one request is in flight at a time.
	/// </summary>
	protected bool _canMakeServiceCall = true;

	// Local vars to determine reset of the countdown timer
	public int roundNum = -1;
	/// <summary>
	/// Starts at 1, which matches none of the state constants, so IsOver stays false until
	/// SetFields runs.
	/// </summary>
	public int state = 1;
	public float myPreviousBid = 0;
	/// <summary>
	/// Set whenever pending bids are removed; this class only ever sets it.
	/// </summary>
	public bool needsUIRefresh;
	public bool canRemoveFromPending;

	/// <summary>
	/// Turned off by PerformTimeUpdateTasks when Zoom has not answered within the wait period,
	/// which makes UseZoom false and sends the lot to polling.
	/// </summary>
	public bool useZoomForThis = true;

	/// <summary>
	/// Bids keyed by round number; lists built by InsertInBidList are kept in descending bid order,
	/// and readers treat index 0 as the round leader.
	/// </summary>
	public Dictionary<int, List<BidderData>> allRoundsInfo;
	public Dictionary<int, List<BidderRankData>> allBidRankInfo;
	/// <summary>
	/// The user's own bids that have been sent but not yet matched in a bid list, newest first.
	/// </summary>
	public List<BidderData> pendingBids;

	protected NFLPlayer _nflPlayer;
	/// <summary>
	/// Earliest Unix time at which EndRound may send another status request.
	/// </summary>
	protected long _pollingStartTime;
	/// <summary>
	/// Moment the countdown reached zero while using Zoom; the fallback to polling is measured from
	/// here.
	/// </summary>
	protected long _waitingForZoomStartTime;
	protected int _pollRequestsMade;
	/// <summary>
	/// Seconds left as of the last PerformTimeUpdateTasks call, clamped at zero.
	/// </summary>
	protected int _timeLeft;
	protected TeamManager _teamManager;
	protected UserManager _userManager;
	/// <summary>
	/// This flag and the warning flag are true only on the update where the count crosses its
	/// threshold, so the actions they trigger run once.
	/// </summary>
	protected bool _timeJustHitZero;
	protected bool _timeJustHitWarningTime;
	protected bool _temporarySwitchToPoll = false;
	/// <summary>
	/// When set, blocks the fallback to polling after the Zoom wait period.
	/// </summary>
	protected bool _finalSwitchToZoom = false;
	/// <summary>
	/// The last dictionary passed to SetFields, held by reference.
	/// </summary>
	protected Dictionary<string, object> _cloneProperties;

	/// <summary>
	/// Caches the singleton instances once; later calls keep the existing references.
	/// </summary>
	protected void InitManagers()
	{
		if (_userManager == null)
		{
			_userManager = UserManager.Instance;
		}
		if (_teamManager == null)
		{
			_teamManager = TeamManager.Instance;
		}
	}

	/// <summary>
	/// Can be applied repeatedly: identifiers, wage, bid increment, bid count and deadline keep
	/// their current value when a key is missing, whereas round, previous bid, price, state and the
	/// three flags fall back to fixed defaults, and myBid only grows. Does nothing on a null
	/// dictionary.
	/// </summary>
	public void SetFields(Dictionary<string, object> properties)
	{
		if (properties != null)
		{
			InitManagers();

			_cloneProperties = properties;
			auctionId = properties.GetOrDefault(kAuctionId, auctionId);
			playerId = properties.GetOrDefault(kPlayerId, playerId);
			roundNum = properties.GetOrDefault(kRound, -1);
			sellerId = properties.GetOrDefault(kSellerId, sellerId);
			myBid = Math.Max(myBid, properties.GetOrDefault(kBidAmount, 0f));
			myPreviousBid = properties.GetOrDefault(kPreviousBidAmount, 0f);
			price = properties.GetOrDefault(kCurrentPrice, 0f);
			_startPrice = _startPrice <= 0 ? price : _startPrice;
			state = properties.GetOrDefault(kState, kAuctionActiveState);
			wage = properties.GetOrDefault(kWage, wage);
			bidIncrement = properties.GetOrDefault(kBidIncrement, bidIncrement);
			// Runs on every call, so an increment of zero sent by the server is also replaced by
			// the derived value.
			if (bidIncrement == 0)
			{
				bidIncrement = (int)(_startPrice * _bidIncrementMultiplier);
			}

			isAuctionOver = properties.GetOrDefault(kIsAuctionOver, false);
			canBid = properties.GetOrDefault(kCanBid, true);
			isWinner = properties.GetOrDefault(kIsWinner, false);
			numBids = properties.GetOrDefault(kBids, numBids);

			if (allRoundsInfo == null)
			{
				allRoundsInfo = new Dictionary<int, List<BidderData>>();
			}
			if (allBidRankInfo == null)
			{
				allBidRankInfo = new Dictionary<int, List<BidderRankData>>();
			}
			if (pendingBids == null)
			{
				pendingBids = new List<BidderData>();
			}

			auctionDeadline = properties.GetOrDefault(kEndTime, auctionDeadline);
			// A new server end time is moved to client time and then brought forward by the end-time
			// buffer, so the local countdown reaches zero before the server closes the round; an
			// update without one keeps the deadline already converted.
			if (properties.ContainsKey(kEndTime))
			{
				auctionDeadline = SVTime.ConvertServerTimeToClientTime(auctionDeadline) - AuctionManager.Instance.kEndTimeBuffer;
			}

			// The player object is built once, from the first call whose playerId PlayerManager
			// knows; until then ovr and age keep their defaults.
			if (_nflPlayer == null)
			{
				// We should have the player's data
				ProtoPlayer foundPlayer = PlayerManager.Instance.GetPlayerById(playerId);

				if (foundPlayer != null)
				{
					// We created those temp objects to create a team object - in order to have it inside the player object.
					ProtoUserTeam userTeamData;
					userTeamData = new ProtoUserTeam();
					userTeamData.roster = new List<ProtoUserPlayer>();
					userTeamData.depthChart = new Dictionary<string, object>();

					userTeamData.teamId = foundPlayer.team;

					ProtoTeam protoTeam = new ProtoTeam();
					protoTeam.teamId = userTeamData.teamId;

					NFLTeam foundNFLTeam = new NFLTeam(protoTeam, userTeamData, null, null);
					// The player is built from the same auction properties, then given confidence
					// and energy of 100, high intensity and contract data using the
					// contractYearsDefault setting.
					_nflPlayer = new NFLPlayer(properties);
					_nflPlayer.SetConfidence(100f);
					_nflPlayer.SetEnergy(100f);
					_nflPlayer.SetIntensity(TrainingIntensity.high);
					int contractYearsDefault = (int)SVProtoDatabase.GetSetting("contractYearsDefault");
					_nflPlayer.ModifyContractData(0, 0, 0, contractYearsDefault, _nflPlayer.CanRenew);
					ovr = _nflPlayer.Ovr;
					age = _nflPlayer.Age;
					_nflPlayer.Team = foundNFLTeam;
				}
			}
		}
	}

	/// <summary>
	/// Builds a bid for the current user at the current round and time, marks it pending and not
	/// removable, and puts it at the front of pendingBids; the bid is returned even when SetFields
	/// has not yet created pendingBids.
	/// </summary>
	public BidderData AddPendingBid(float myBidAmount)
	{
		// Create a new bidder data packet. Userid is by default, own player id.
		Dictionary<string, object> bid = new Dictionary<string, object>();
		// Values are stored as strings, except the round.
		bid.Add(kPlayerId, SVGameManager.PlayerID.ToString());
		bid.Add("createTime", SVTime.CurrentUnix().ToString());
		bid.Add("price", myBidAmount.ToString());
		bid.Add(kRound, roundNum);

		BidderData bidderData = new BidderData(bid);
		bidderData.canRemoveFromPending = false;
		bidderData.IsPending = true;
		if (pendingBids != null)
		{
			pendingBids.Insert(0, bidderData);
		}
		return bidderData;
	}

	/// <summary>
	/// Matches by bid-value closeness only, not by user, and scans from the oldest end because new
	/// bids are inserted at index 0; needsUIRefresh is set even when nothing was removed.
	/// </summary>
	public void RemovePendingBid(BidderData bidderData)
	{
		//Remove the most recent pending bid because we got a response from zoom for a new bid
		if (pendingBids != null && bidderData != null)
		{
			BidderData bidData = null;
			int removeIndex = 0;

			//loop from highest pending bid to current in case user has raised bid a few times quickly and zoom responds slower
			removeIndex = pendingBids.Count - 1;
			for (; removeIndex >= 0; removeIndex--)
			{
				bidData = pendingBids[removeIndex];
				if (bidData != null)
				{
					bool bidFound = BidValuesClose(bidderData.BidValue, bidData.BidValue);
					if (bidFound)
					{
						break;
					}
				}
			}

			// If the bid is not found, remove the last item in the list.
			//if bidData has length and removeIndex is >=0, removeAt at removeIndex
			if (removeIndex >= 0)
			{
				pendingBids.RemoveAt(removeIndex);
			}
			//else if pendingBids has length > 0, remove at lastIndex
			else if (pendingBids.Count > 0)
			{
				pendingBids.RemoveAt(pendingBids.Count - 1);
			}
		}
		needsUIRefresh = true;
	}

	/// <summary>
	/// Files a pushed bid under its own round, raises price if the bid is higher, clears the
	/// matching pending bid when it is the user's own, and notifies NewBidPlaced subscribers.
	/// numBids becomes the count of that round's list, whichever round it is. Nothing happens if
	/// allRoundsInfo has not been created.
	/// </summary>
	public void ZoomAddBidToBidList(BidderData bidderData)
	{
		if (bidderData != null)
		{
			bool listCreated = false;
			int round = bidderData.Round;

			if (allRoundsInfo != null)
			{
				List<BidderData> bidderList = null;
				allRoundsInfo.TryGetValue(round, out bidderList);
				//If there was no list, create a new one.
				if (bidderList == null)
				{
					bidderList = new List<BidderData>();
					listCreated = true;
				}

				InsertInBidList(bidderList, bidderData);
				numBids = bidderList.Count;
						
				// Reset cached "price"
				if (price < bidderData.BidValue)
				{
					price = bidderData.BidValue;
				}

				//remove from pending bid list if it was a bid response from full page
				if (bidderData.UserId.Equals(SVGameManager.PlayerID.ToString()))
				{
					RemovePendingBid(bidderData);
				}

				if (listCreated)
				{
					// A new list is stored only after the insert; an existing list was changed in
					// place.
					allRoundsInfo[round] = bidderList;
				}
				
				if (NewBidPlaced != null)
				{
					NewBidPlaced(bidderData);
				}
			}
		}
	}

	/// <summary>
	/// Keeps the list in descending order by placing the new bid before the first entry whose value
	/// is less than or equal, e.g. inserting 120 into [150, 120, 90] puts it ahead of the existing
	/// 120, giving [150, 120 new, 120, 90].
	/// </summary>
	public void InsertInBidList(List<BidderData> bidList, BidderData bidderData)
	{
        if (bidList != null && bidderData != null)
        {
            int i = 0;
            BidderData bidData = null;

            for (i = 0; i < bidList.Count; i++)
            {
                bidData = bidList[i];
                if (bidData != null && bidData.BidValue <= bidderData.BidValue)
                {
                    break;
                }
            }

            // Some edge cases where the local "recent bids" list will have the same data sent from zoom
            // Check if the data being added is a duplicate, if so do not add again.
            if (!SameBid(bidData, bidderData))
            {
                if (i < bidList.Count)
                {
                    bidList.Insert(i, bidderData);
                }
                else
                {
                    bidList.Add(bidderData);
                }
            }
        }
    }

	/// <summary>
	/// Requires exact float equality and the same user id, and returns false when either bid is
	/// null.
	/// </summary>
	public bool SameBid(BidderData first, BidderData second)
	{
		bool bidsAreTheSame = false;
		if (first != null && second != null)
		{
			bidsAreTheSame = first.BidValue == second.BidValue && first.UserId.Equals(second.UserId);
		}
		return bidsAreTheSame;
	}

	/// <summary>
	/// Refreshes the countdown and its side effects before returning it, whereas GetTimeLeft
	/// returns the value from the last refresh.
	/// </summary>
	public int UpdateAndGetTimeLeft()
	{
		PerformTimeUpdateTasks();
				
		return _timeLeft;
	}

    public int GetTimeLeft()
    {
        return _timeLeft;
    }
	
	public NFLPlayer GetNFLPlayer()
	{
		return _nflPlayer;
	}
	public void SetNFLPlayer(NFLPlayer nflPlayer)
	{
		_nflPlayer = nflPlayer;
	}


	/// <summary>
	/// Recomputes _timeLeft from the deadline and detects the update on which it crosses zero or
	/// the warning time. At zero it either requests the auction status or, under Zoom, starts the
	/// wait that can switch this lot to polling.
	/// </summary>
	protected void PerformTimeUpdateTasks()
	{
		long currentTime = SVTime.CurrentUnix();
		long timeDiff = auctionDeadline - currentTime;
		bool hadTimeLeft;
		bool hadTimeLeftButNotWarningTime;
		// A deadline more than int.MaxValue seconds away pins the count at int.MaxValue and skips
		// the crossing checks.
		if (timeDiff <= int.MaxValue)
		{
			hadTimeLeft = _timeLeft > 0;
			hadTimeLeftButNotWarningTime = _timeLeft > AuctionManager.Instance.roundEndWarningTime;
			// Negative differences clamp to 0, e.g. a deadline of 1000 with the time now 1003
			// gives 0 rather than -3.
			_timeLeft = Math.Max(0, (int)timeDiff);
			// Crossing example: with a warning time of 30, going from 31 to 29 seconds sets the
			// warning flag for that update only.
			_timeJustHitZero = hadTimeLeft && _timeLeft <= 0;
			_timeJustHitWarningTime = hadTimeLeftButNotWarningTime && _timeLeft <= AuctionManager.Instance.roundEndWarningTime;
		}
		else
		{
			_timeLeft = int.MaxValue;
		}

		if (_timeLeft <= 0)
		{
			// Without Zoom, EndRound runs on every update after zero, and its own guards limit the
			// actual requests.
			if (!UseZoom())
			{
				EndRound();
			}
			else
			{
				// The wait start is recorded only on the update that reached zero; if the count
				// was already zero at the first update, the start stays 0 and the switch below
				// happens at once.
				if (_timeJustHitZero)
				{
					_waitingForZoomStartTime = currentTime;
				}

				// E.g. with a buffer of 2 and a wait period of 10, the switch comes on the first
				// update more than 12 seconds after reaching zero; after that UseZoom returns
				// false and later updates call EndRound.
				if (currentTime - _waitingForZoomStartTime > AuctionManager.Instance.kEndTimeBuffer + AuctionManager.Instance.waitForZoomPeriod && !_finalSwitchToZoom)
				{
					_temporarySwitchToPoll = true;
					useZoomForThis = false;
				}
			}
		}

		if (_timeJustHitWarningTime)
		{
			// Fires once per crossing and passes this lot to listeners of AuctionRoundEnding.
			SVGameNotifications.Invoke("AuctionRoundEnding", this);
		}
	}

	/// <summary>
	/// Zoom is used only when the manager allows it, this lot has not fallen back to polling, and
	/// the user bid in the current or previous round; the round checks may also raise myBid.
	/// </summary>
	public bool UseZoom()
	{
		bool season8FeaturedEnabled = AuctionManager.Instance.tryUseZoom && AuctionManager.Instance.IsAuctionZoomEnabled() && useZoomForThis;
		bool bidOnRelevantRound = false;

		//if feature is disabled return asap
		if (!season8FeaturedEnabled)
		{
			return false;
		}

		//users only want to use zoom for player bid on
		bidOnRelevantRound = (HasUserPlacedBidInRound(roundNum-1) || HasUserPlacedBidThisRound());
		return bidOnRelevantRound;
	}

	/// <summary>
	/// Uses the same bid check as UseZoom without the Zoom switches, plus round 0.
	/// </summary>
	public bool IsUserEligible()
	{
		//eligible if user has placed bid ever, this round / last round 
		//OR if this is the first round
		bool eligible = HasUserPlacedBidInRound(roundNum - 1) || HasUserPlacedBidThisRound() || roundNum == 0;
		return eligible;
	}

	/// <summary>
	/// A lot with no player object or an underage player is never accessible.
	/// </summary>
	public bool FreeAgentAccessible()
	{
		// Accessible if free agent is in my watch/bid list or I am eligible to bid on
		bool accessible = (IsWatched() || IsBidOn() || IsUserEligible()) && !IsInvalid();
		return accessible;
	}

	public void IncrementPollRequestsMade()
	{
		_pollRequestsMade++;
	}

	public void ResetNumPollRequestsMade()
	{
		_pollRequestsMade = 0;
	}

	/// <summary>
	/// True once the delay set by the last EndRound request has passed; the initial value of 0 lets
	/// the first request go at once.
	/// </summary>
	protected bool CanBeginPolling()
	{
		return _pollingStartTime <= SVTime.CurrentUnix();
	}

    public bool IsInvalid()
    {
		bool invalid = true;
		
		if (_nflPlayer != null)
		{
			if (_nflPlayer.Age >= kMinValidAge)
			{
				invalid = false;
			}
		}

        return invalid;
    }

	/// <summary>
	/// Sends at most one status request at a time, spaced kPollingCallDelay seconds apart, and
	/// stops once _pollRequestsMade reaches kMaxPollCalls. It does not raise that count itself;
	/// only IncrementPollRequestsMade does.
	/// </summary>
	protected virtual void EndRound()
	{
		if (_canMakeServiceCall && CanBeginPolling() && _pollRequestsMade < kMaxPollCalls)
		{
			_pollingStartTime = SVTime.CurrentUnix() + kPollingCallDelay;
			_canMakeServiceCall = false;
			AuctionManager.Instance.CheckAuctionStatus(this, (Dictionary<string, object> resultPack) => {
				// The result pack is not inspected; only the flag is restored.
				_canMakeServiceCall = true;
			});
		}
	}

	/// <summary>
	/// The default round of -2 and count of 2 are passed to the manager as strings. The callback
	/// runs only when the response has status_code 0 and a data list.
	/// </summary>
	public void FetchBidList(System.Action callback = null, int round = -2, int count = 2)
    {
		AuctionManager.Instance.FetchBidList(this, round.ToString(), count.ToString(), (Dictionary<string, object> resultPack) => {

			if (resultPack != null)
			{
				// A missing status_code defaults to 1, which is not 0 and so is handled like an
				// error.
				int statusCode = resultPack.GetOrDefault("status_code", 1);
				if (statusCode == 0)
				{
					List<Dictionary<string, object>> allRoundsServerInfo = resultPack.GetList<Dictionary<string, object>>("data");
					if (allRoundsServerInfo != null)
					{
						SetupRoundsInfo(allRoundsServerInfo);
						if (callback != null)
						{
							callback();
						}
					}
				}
			}
		});
	}

	/// <summary>
	/// Replaces each received round's cached list wholesale with the server's bids in server order,
	/// advances roundNum to the highest round seen, and raises price and myBid from the bids.
	/// numBids comes from a round only when it equals roundNum at that point in the loop, e.g.
	/// rounds [3, 4] take it from round 3 and then round 4.
	/// </summary>
	private void SetupRoundsInfo(List<Dictionary<string, object>> allRoundsServerInfo)
	{
		if (allRoundsInfo == null)
		{
			allRoundsInfo = new Dictionary<int, List<BidderData>>();
		}

		if (allRoundsServerInfo != null)
		{
			foreach (Dictionary<string, object> roundInfo in allRoundsServerInfo)
			{
				//Determine if round info cached needs to be replaced with server
				int round = roundInfo.GetOrDefault(kRound, -1);
				if (round > roundNum)
				{
					roundNum = round;
				}

				// A round without a bids list becomes an empty list, which clears any cached bids
				// for it.
				List<Dictionary<string, object>> bidsList = roundInfo.GetList<Dictionary<string, object>>(kBids) ?? new List<Dictionary<string, object>>();
				List<BidderData> newBidList = new List<BidderData>();
				
				foreach (Dictionary<string, object> bidderInfo in bidsList)
				{
					BidderData bidderInfoObject = new BidderData(bidderInfo);
					if (bidderInfoObject.BidValue > price)
					{
						price = bidderInfoObject.BidValue;
					}

					newBidList.Add(bidderInfoObject);

					if (bidderInfoObject.UserId.Equals(SVGameManager.PlayerID.ToString()) && bidderInfoObject.BidValue > myBid)
					{
						myBid = bidderInfoObject.BidValue;
					}
				}
				// Remove comes before Add because Dictionary.Add throws on an existing key.
				allRoundsInfo.Remove(round);
				allRoundsInfo.Add(round, newBidList);
				
				if (roundNum == round)
				{
					numBids = bidsList.Count;
				}
				// Runs once per round entry, after that round's list is in place.
				RemoveAllPendingBids();
			}
		}
	}

	/// <summary>
	/// Drops only pending bids flagged canRemoveFromPending, and only when a list exists for the
	/// current round; bids from AddPendingBid start with the flag off and stay until it is set. The
	/// loop runs backwards so RemoveAt does not shift entries not yet visited.
	/// </summary>
	private void RemoveAllPendingBids()
	{
		if (pendingBids != null)
		{
			List<BidderData> bidList = null;
			allRoundsInfo.TryGetValue(roundNum, out bidList);
			if (bidList != null)
			{
				for (int i = pendingBids.Count - 1;  i >= 0;  i--)
				{
					if (pendingBids[i].canRemoveFromPending)
					{
						pendingBids[i].IsPending = false;
						pendingBids.RemoveAt(i);
					}
				}
			}
		}
		needsUIRefresh = true;
	}

	private bool ContainsBidderData(List<BidderData> bidList, BidderData toFind)
	{
		bool containsData = false;
		if (bidList != null && toFind != null)
		{
			foreach (BidderData bidderData in bidList)
			{
				if (bidderData != null && bidderData.UserId.Equals(toFind.UserId) && BidValuesClose(toFind.BidValue, bidderData.BidValue))
				{
					containsData = true;
					break;
				}
			}
		}
		return containsData;
	}

	/// <summary>
	/// Takes the percentage difference relative to actual and compares it against the manager's
	/// threshold, e.g. expected 101 and actual 100 give 1.0, which is close if the threshold is
	/// above 1.
	/// </summary>
	private bool BidValuesClose(float expected, float actual)
	{
		bool valuesClose = false;
		float divisor = 100;
		// Determine % diff between two bid amount
		float diff = (Math.Abs(expected - actual) * divisor / actual);

		valuesClose = diff < AuctionManager.Instance.thresholdCloseness;
		return valuesClose;
	}

	/// <summary>
	/// With roundNum at -1, before any round is known, this returns false.
	/// </summary>
	public bool HasUserPlacedBidThisRound()
	{
		bool userPlacedBid = false;
		if (roundNum >= 0)
		{
			userPlacedBid = HasUserPlacedBidInRound(roundNum);
		}
		return userPlacedBid;
	}

	/// <summary>
	/// Scans the round's list for the current user's id; on a hit it also raises myBid to that
	/// entry's value, so this query changes state.
	/// </summary>
	public bool HasUserPlacedBidInRound(int round)
	{
		bool userPlacedBid = false;
		if (allRoundsInfo != null && allRoundsInfo.ContainsKey(round))
        {
			List<BidderData> bidList = allRoundsInfo[round];
            if (bidList != null)
            {
                foreach (BidderData bidderData in bidList)
                {
                    if (bidderData.UserId.Equals(SVGameManager.PlayerID.ToString()))
                    {
                        userPlacedBid = true;
                        if (myBid < bidderData.BidValue)
                        {
                            myBid = bidderData.BidValue;
                        }
                        break;
                    }
                }
            }
		}
		return userPlacedBid;
	}
	
	/// <summary>
	/// Uses the current round's list if it is non-empty, otherwise the previous round's, and takes
	/// its first entry as the leader. That order holds for lists built by InsertInBidList, while
	/// lists from SetupRoundsInfo keep the server's order.
	/// </summary>
	public bool IsUserLeader()
	{
		bool isHighestBidder = false;
		List<BidderData> bidList = null;
		if (roundNum >= 0 && allRoundsInfo != null)
		{
			if (allRoundsInfo.ContainsKey(roundNum) && allRoundsInfo[roundNum] != null && allRoundsInfo[roundNum].Count > 0)
			{
				bidList = allRoundsInfo[roundNum];
			}
			else if ((roundNum - 1) >= 0 && allRoundsInfo.ContainsKey(roundNum - 1) && allRoundsInfo[roundNum - 1] != null && allRoundsInfo[roundNum - 1].Count > 0)
			{
				bidList = allRoundsInfo[roundNum - 1];
			}
						
			//Check if user is the highest bidder on the current round or previous round
			if (bidList != null && bidList.Count > 0)
			{
				BidderData highestBid = bidList[0];

				if (highestBid.UserId.Equals(SVGameManager.PlayerID.ToString()))
				{
					isHighestBidder = true;
				}
			}
		}
		return isHighestBidder;
	}

	/// <summary>
	/// Unlike IsUserLeader, falls back to the previous round only when the current round has no
	/// entry at all, not when its list is empty. price is only ever raised, but the returned value
	/// is the list head even when that is lower than price.
	/// </summary>
	public float GetUpdatedPrice()
	{
		float updatedPrice = price;
		if (allRoundsInfo != null)
		{
			List<BidderData> bidList = null;
			BidderData highestBid = null;
			if (allRoundsInfo.ContainsKey(roundNum))
			{
				bidList = allRoundsInfo[roundNum];
			}
			else if (allRoundsInfo.ContainsKey(roundNum - 1))
			{
				bidList = allRoundsInfo[roundNum - 1];
			}

			if (bidList != null && bidList.Count > 0)
			{
				highestBid = bidList[0];
			}

			if (highestBid != null)
			{
				updatedPrice = highestBid.BidValue;
				if (price < updatedPrice)
				{
					price = updatedPrice;
				}
			}
		}
		return updatedPrice;
	}

	public bool IsInPast()
	{
		// Compares against auctionDeadline, which SetFields has already shifted by the end-time
		// buffer.
		bool timeHasPassed = auctionDeadline <= SVTime.CurrentUnix();
		return timeHasPassed;
	}

	/// <summary>
	/// Looks up this lot's auctionId among the user's bids held by the manager.
	/// </summary>
	public bool IsBidOn()
	{
		bool auctionIsBidOn = false;
		Dictionary<string, AuctionBidItem> myBids = AuctionManager.Instance.GetMyBids();
		auctionIsBidOn = myBids != null && myBids.ContainsKey(auctionId);

		return auctionIsBidOn;
	}

	/// <summary>
	/// Looks up this lot's auctionId among the user's watched auctions.
	/// </summary>
	public bool IsWatched()
	{
		bool auctionIsWatched = false;
		Dictionary<string, AuctionBidItem> myWatchedAuctions = AuctionManager.Instance.GetMyWatchedAuctions();
		auctionIsWatched = myWatchedAuctions != null && myWatchedAuctions.ContainsKey(auctionId);

		return auctionIsWatched;
	}

	/// <summary>
	/// True when this lot's auctionId is among the user's own auctioned players.
	/// </summary>
	public bool IsSellItem()
	{
		bool fullBidInfoAvailable = false;
		Dictionary<string, AuctionSellItem> myAuctionedPlayers = AuctionManager.Instance.GetMyAuctionedPlayers();
		fullBidInfoAvailable = myAuctionedPlayers != null && myAuctionedPlayers.ContainsKey(auctionId);

		return fullBidInfoAvailable;
	}

	public bool IsOver()
	{
		bool auctionIsOver = false;
		auctionIsOver = state == kAuctionClosedState || state == kAuctionReservedState || state == kAuctionClaimedState;

		return auctionIsOver;
	}

	/// <summary>
	/// numBids comes from the latest bid list count or from the server's bids value.
	/// </summary>
	public bool HasAnyBids()
	{
		bool hasBids = numBids > 0;

		return hasBids;
	}

	/// <summary>
	/// Empty hook for subclasses to override.
	/// </summary>
	public virtual void PerformEndAction(bool value)
	{
	}

	/// <summary>
	/// Signature for NewBidPlaced handlers, which receive the bid just inserted.
	/// </summary>
	public delegate void NewBidPlacedEventHandler(BidderData bidderData);
}
