/// <summary>
/// Implemented by dialog scripts that decide what the back key does while they are on top.
/// </summary>
public interface IHardwareBackButtonHandler
{
	void OnHardwareBackButtonPressed(ref BackButtonFlags flags);
}
