using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One of the start's managers: holds the user's auctions (bid on, watched, posted), loaded from
/// the auction backend once logged in, and makes the auction calls for the listings and screens.
/// The tunables are the round timing the listings follow.
/// </summary>
public class AuctionManager : MonoBehaviour
{
	/// <summary>Seconds a round's end is brought forward on the client.</summary>
	public long kEndTimeBuffer = 2;
	/// <summary>Seconds left when "AuctionRoundEnding" is raised.</summary>
	public int roundEndWarningTime = 30;
	/// <summary>Seconds after a round's end to wait for a live push before polling.</summary>
	public long waitForZoomPeriod = 10;
	public bool tryUseZoom = true;
	/// <summary>Percent two bid amounts may differ by and still count as the same bid.</summary>
	public float thresholdCloseness = 1f;
	/// <summary>The fraction of timed-out fetches tracked.</summary>
	public float TimeoutSampleRate = 0.1f;

	private readonly Dictionary<string, AuctionBidItem> m_myBids = new Dictionary<string, AuctionBidItem>();
	private readonly Dictionary<string, AuctionBidItem> m_myWatched = new Dictionary<string, AuctionBidItem>();
	private readonly Dictionary<string, AuctionSellItem> m_myAuctioned = new Dictionary<string, AuctionSellItem>();

	public static AuctionManager Instance { get; private set; }

	private void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Fetches the user's bid-on, watched and posted auctions and waits for the backend's replies.
	/// The start runs it once logged in: a listing's end time is moved onto this device's clock as
	/// it comes in, by the server time the log-in gave.
	/// </summary>
	public IEnumerator LoadAuctions()
	{
		AuctionService.FetchBidOnAuctions(result => AddListings(result, m_myBids));
		AuctionService.FetchWatchedAuctions(result => AddListings(result, m_myWatched));
		AuctionService.FetchPostedAuctions(result => AddListings(result, m_myAuctioned));
		while (SVAuctionServiceManager.Pending > 0)
		{
			yield return null;
		}
	}

	public Dictionary<string, AuctionBidItem> GetMyBids()
	{
		return m_myBids;
	}

	public Dictionary<string, AuctionBidItem> GetMyWatchedAuctions()
	{
		return m_myWatched;
	}

	public Dictionary<string, AuctionSellItem> GetMyAuctionedPlayers()
	{
		return m_myAuctioned;
	}

	/// <summary>
	/// Live bid pushes are a runtime switch (CZRT_AuctionZoomEnabled), off unless the config sets it.
	/// </summary>
	public bool IsAuctionZoomEnabled()
	{
		return SVZRuntime.Current.GetOrDefault("CZRT_AuctionZoomEnabled", false);
	}

	/// <summary>
	/// Lists the player; the reply's auction becomes one of the user's posted auctions. The callback
	/// gets whether the server took it.
	/// </summary>
	public void CreateAuction(NFLPlayer player, int askingPrice, int auctionDuration, Action<bool> callback)
	{
		AuctionService.AddAuction(SVGameManager.PlayerID, player, null, askingPrice.ToString(), auctionDuration.ToString(), result =>
		{
			Dictionary<string, object> auction = result != null ? result.GetDictionary(AuctionService.kResponseAuction) : null;
			if (auction != null)
			{
				AuctionSellItem item = new AuctionSellItem();
				item.SetNFLPlayer(player);
				item.SetFields(auction);
				m_myAuctioned[item.auctionId] = item;
			}
			if (callback != null)
			{
				callback(result != null);
			}
		});
	}

	/// <summary>
	/// Polls the auction's status and takes the listing the backend gives; a poll that finds a new
	/// round starts the round's poll count again, one that finds a bid of the user's won shows the
	/// won popup once. The handler gets the backend's reply (null when none came).
	/// </summary>
	public void CheckAuctionStatus(AuctionItem item, BaseService.ServiceResultHandler handler)
	{
		item.IncrementPollRequestsMade();
		AuctionService.GetAuctionStatus(SVGameManager.PlayerID, item.auctionId, result =>
		{
			Dictionary<string, object> listing = Listing(result);
			if (listing != null)
			{
				int round = item.roundNum;
				item.SetFields(listing);
				if (item.roundNum != round)
				{
					item.ResetNumPollRequestsMade();
				}
				AuctionBidItem bid = item as AuctionBidItem;
				if (bid != null && bid.IsOver() && bid.isWinner && m_myBids.Remove(bid.auctionId))
				{
					SVUIManager.Instance.QueueDialog(SVUIManager.Instance.GetCustomDialogPrefab<AuctionWon>(), go => go.GetComponent<AuctionWon>().SetData(bid));
				}
			}
			if (handler != null)
			{
				handler(result);
			}
		});
	}

	public void FetchBidList(AuctionItem item, string round, string count, BaseService.ServiceResultHandler handler)
	{
		AuctionService.FetchAuctionBidList(item.auctionId, round, count, handler);
	}

	/// <summary>
	/// The listing of a backend reply {status_code: 0, data: {...}}, or null.
	/// </summary>
	private static Dictionary<string, object> Listing(Dictionary<string, object> result)
	{
		return result != null && result.GetOrDefault("status_code", 1) == 0 ? result.GetDictionary("data") : null;
	}

	private static void AddListings<T>(Dictionary<string, object> result, Dictionary<string, T> into) where T : AuctionItem, new()
	{
		List<Dictionary<string, object>> listings = result.GetOrDefault("status_code", 1) == 0 ? result.GetList<Dictionary<string, object>>("data") : null;
		foreach (Dictionary<string, object> listing in listings ?? new List<Dictionary<string, object>>())
		{
			T item;
			if (!into.TryGetValue(listing.GetOrDefault(AuctionItem.kAuctionId, string.Empty), out item))
			{
				item = new T();
			}
			item.SetFields(listing);
			into[item.auctionId] = item;
		}
	}
}
