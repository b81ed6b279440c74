/// <summary>
/// Holds one integer constant, MFS_RADIO, equal to one.
/// </summary>
public static class UIRadioGroups
{
	public const int MFS_RADIO = 1;
}
