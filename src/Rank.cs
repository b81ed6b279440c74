/// <summary>
/// Single member Rookie at zero, which is also the default.
/// </summary>
public enum Rank
{
	Rookie = 0,
}
