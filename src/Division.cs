/// <summary>
/// UNSET is zero and the default; four real divisions follow, numbered one to four.
/// </summary>
public enum Division
{
	UNSET = 0,
	North = 1,
	South = 2,
	East = 3,
	West = 4,
}
