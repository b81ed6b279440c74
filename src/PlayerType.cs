/// <summary>
/// All is zero and the default; Starters and Backups follow at one and two.
/// </summary>
public enum PlayerType
{
	All = 0,
	Starters = 1,
	Backups = 2,
}
