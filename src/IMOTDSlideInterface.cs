/// <summary>
/// Internal contract: SetData takes a config, and SetFocused takes a bool flag.
/// </summary>
internal interface IMOTDSlideInterface
{
	void SetData( ProtoMOTDConfig data );
	void SetFocused( bool focus );
}
