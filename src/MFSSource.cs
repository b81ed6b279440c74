/// <summary>
/// Where a multi-friend-selector dialog was opened from.
/// </summary>
public enum MFSSource
{
	ScreenDraftPrep,
}
