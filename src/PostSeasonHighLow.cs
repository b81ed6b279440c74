/// <summary>
/// UNSET is zero and the default; HIGH is one and LOW is two.
/// </summary>
public enum PostSeasonHighLow
{
	UNSET = 0,
	HIGH = 1,
	LOW = 2,
}
