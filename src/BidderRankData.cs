/// <summary>
/// A bidder's standing in an auction round (AuctionItem.allBidRankInfo holds them per round).
/// </summary>
public class BidderRankData
{
}
