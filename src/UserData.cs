/// <summary>
/// The user's profile: names, picture, coach name, legacy XP, career wins and team.
/// </summary>
public class UserData
{
	public string PlayerID;
	public string UserFirstName = string.Empty;
	public string UserLastName = string.Empty;
	public string UserImageURL = string.Empty;
	public string CoachName = string.Empty;
	/// <summary>The user's legacy level, from his legacy XP (LegacyLevelManager).</summary>
	public int UserLegacyLevel;
	public int CareerWins;
	public NFLTeam nflTeam;

	/// <summary>The coach name, or the user's names without one.</summary>
	public string UserName
	{
		get { return string.IsNullOrEmpty(CoachName) ? (UserFirstName + " " + UserLastName).Trim() : CoachName; }
	}
}
