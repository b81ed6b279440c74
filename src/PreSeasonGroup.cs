/// <summary>
/// UNSET is zero and the default; groups A to E map to one through five.
/// </summary>
public enum PreSeasonGroup
{
	UNSET = 0,
	A = 1,
	B = 2,
	C = 3,
	D = 4,
	E = 5,
}
