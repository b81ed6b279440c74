/// <summary>
/// The kind of a local reminder; a notification record's notifSubType names one of these.
/// </summary>
public enum NotificationSubtype
{
	GameNow,
	GameSoon,
	Scouting,
	PremiumFreeAgent,
	MiniCamp,
	Draft,
	Practice,
	AuctionBid,
	AuctionSell,
	NewSeason,
	Playoffs,
	Contract,
	Other,
	ReactivationDay0,
	ReactivationDay1,
	ReactivationDay2,
	ReactivationDay3,
	ReactivationDay7,
	ReactivationDay10,
	ReactivationDay14,
	End
}
