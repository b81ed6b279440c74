/// <summary>
/// Internal contract: SetData takes a draft hook, and ShouldShow returns a bool.
/// </summary>
internal interface IDraftHookRowInterface
{
	void SetData( ProtoDraftHook data );
	bool ShouldShow();
}
