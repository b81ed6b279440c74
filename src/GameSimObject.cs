/// <summary>
/// The two sides of a match: team config (name, colour) and roster, under the same team ids.
/// </summary>
public class GameSimObject
{
	public ProtoTeam HomeTeam;
	public ProtoTeam AwayTeam;
	public NFLTeam HomeNFLTeam;
	public NFLTeam AwayNFLTeam;
}
