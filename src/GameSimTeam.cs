/// <summary>
/// Two sides, Home at zero and therefore the default, Away at one.
/// </summary>
public enum GameSimTeam
{
	Home = 0,
	Away = 1,
}
