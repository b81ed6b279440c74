/*
 * Field holder; SubNavSlider sets its label and toggle per button.
 */
using UnityEngine;

public class SwitchButton : MonoBehaviour {	
	public UISprite _activeColor;
	public UILabel _label;
	public UIToggle _toggle;
	public UISprite _divider;
}	
