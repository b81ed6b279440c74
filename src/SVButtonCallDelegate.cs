using UnityEngine;

/// <summary>
/// Button behaviour: NGUI's OnClick message raises Clicked with this component.
/// </summary>
public class SVButtonCallDelegate : MonoBehaviour
{
	public delegate void OnActivate(SVButtonCallDelegate caller);

	public event OnActivate Clicked;

	private void OnClick()
	{
		OnActivate clicked = Clicked;
		if (clicked != null)
		{
			clicked(this);
		}
	}
}
