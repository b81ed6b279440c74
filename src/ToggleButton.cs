/*
 * Switches a UISprite between two sprite names and optionally tints a label, keeping the state in
 * buttonPressed.
 */
using UnityEngine;
using Wellezo.Zdk;

[RequireComponent(typeof(UISprite))]
public class ToggleButton : MonoBehaviour
{
	public UILabel buttonText;
	
	private UISprite m_sprite;
	
	public string       pressed         = "ButtonDark";
	public string       unpressed       = "ButtonColor_Selected";

    public Color unpressedColor = WellezoConstants.kWhite;
    public Color pressedColor = WellezoConstants.kLightGray;

	public bool         buttonPressed   = true;

	// Use this for initialization
	void Start ()
	{
		m_sprite = gameObject.GetComponent<UISprite>();
		RefreshDisplay();
	}
	
	public void Switch()
	{
		buttonPressed = !buttonPressed;
		RefreshDisplay();
	}
	
	public void SetPressed(bool _pressed)
	{
		buttonPressed = _pressed;
		RefreshDisplay();
	}
	
	private void RefreshDisplay()
	{
		// When buttonPressed is true, the sprite named by unpressed and the color pressedColor are
		// shown; m_sprite is set in Start, so Switch and SetPressed need Start to have run.
		m_sprite.SetSprite(buttonPressed ? unpressed : pressed, false, true);
		
		if (buttonText != null)
		{
			buttonText.color = buttonPressed ? pressedColor : unpressedColor;
		}
	}
}
