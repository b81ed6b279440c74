/// <summary>
/// All is zero and the default; Offense, Defense and Special follow at one to three.
/// </summary>
public enum PlayerPositionTeam
{
	All = 0,
	Offense = 1,
	Defense = 2,
	Special = 3,
}
