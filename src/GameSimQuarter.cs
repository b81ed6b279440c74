/// <summary>
/// Quarters run zero to four; MAX equals five, the count of entries before it.
/// </summary>
public enum GameSimQuarter
{
	Quarter1 = 0,
	Quarter2 = 1,
	Quarter3 = 2,
	Quarter4 = 3,
	OT = 4,
	MAX = 5,
}
