/// <summary>
/// UNSET is zero, so a default Conference reads as UNSET.
/// </summary>
public enum Conference
{
	UNSET = 0,
	AFC = 1,
	NFC = 2,
}
