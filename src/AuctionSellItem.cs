/// <summary>
/// An auction of one of the user's own players.
/// </summary>
public class AuctionSellItem : AuctionItem
{
}
