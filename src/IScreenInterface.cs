/// <summary>
/// Internal contract with one method taking a GUIFlowManager metadata type, an untyped object and a
/// substate.
/// </summary>
internal interface IScreenInterface
{
	void TransitionUpdate( GUIFlowManager.TransitionMetadataType metadataType, object metadata, string substate );
}
