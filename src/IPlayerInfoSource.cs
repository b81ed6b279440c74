/// <summary>
/// Internal contract with one setter that takes a PlayerSelectedDelegate callback.
/// </summary>
internal interface IPlayerInfoSource
{
	void SetPlayerSelectedCallback( PlayerSelectedDelegate playerSelectedDelegate );
}
