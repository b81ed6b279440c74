/// <summary>
/// An auction the user bids on or watches.
/// </summary>
public class AuctionBidItem : AuctionItem
{
}
