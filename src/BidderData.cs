using System.Collections.Generic;

/// <summary>
/// One bid in an auction round, from a bid dict: the bidder ("uid", or "playerId" for a bid made
/// here), the amount ("price") and the round. A bid made here waits as pending until the server
/// lists it.
/// </summary>
public class BidderData
{
	public bool canRemoveFromPending = true;

	public string UserId { get; private set; }
	public float BidValue { get; private set; }
	public int Round { get; private set; }
	public bool IsPending { get; set; }

	public BidderData(Dictionary<string, object> bid)
	{
		UserId = bid.GetOrDefault(AuctionItem.kBidListUid, bid.GetOrDefault(AuctionItem.kPlayerId, string.Empty));
		BidValue = bid.GetOrDefault("price", 0f);
		Round = bid.GetOrDefault(AuctionItem.kRound, -1);
	}
}
