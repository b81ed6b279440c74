/// <summary>
/// What the back key may do: BackButtonEnabled false ignores it; CloseDialogInEngine closes the top dialog.
/// </summary>
public struct BackButtonFlags
{
	public bool CloseDialogInEngine;
	public bool BackButtonEnabled;
}
