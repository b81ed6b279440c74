/*
 * Builds a row of equally sized buttons from buttonStrings under a UISlider and keeps one
 * highlighted in step with the slider. Awake must cache the slider before SetButtons runs.
 * SetButtons swaps in a new foreground widget, gives the slider one step per button and lays the
 * buttons out in a grid. OnSliderChanged turns the slider value into an index for HighLightButton,
 * which raises OnSubNavChanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UISlider))]
public class SubNavSlider : MonoBehaviour {
	private UIGrid m_grid;
	private SwitchButton[] m_buttons;
	private UISlider m_slider;
	private int buttonCount;

	public Color textColor = new Color(0,0,0);
	public Color textColorPressed = new Color(0.8f,0.8f,0.8f);
	public int margin = 10;
	public int maxButtonWidth = 300;

	public GameObject buttonPrefab;
	public List<string> buttonStrings;

	public Action<int> OnSubNavChanged;

	public SwitchButton[] Buttons
	{
		get { return m_buttons;}
	}

	private void RaiseOnSubNavChanged(int value){
		if (OnSubNavChanged != null) {
			OnSubNavChanged(value);
		}
	} 

	// Use this for initialization
	void Awake () {
		m_slider = GetComponent<UISlider>();
	}

	public void SetButtons(){
		buttonCount = buttonStrings.Count;
		if (buttonCount <= 0) {
			return;
		}

		m_buttons = new SwitchButton[buttonCount];

		// Splits the old foreground width into equal cells with margin gaps, then caps the result;
		// e.g. width 1000, margin 10, 4 buttons gives 950 / 4 = 237 in integer division.
		int newButtonWidth = (m_slider.foregroundWidget.width - (margin * (buttonCount + 1))) / buttonCount;
		newButtonWidth = Math.Min(newButtonWidth, maxButtonWidth);

		UIWidget foreground = NGUITools.AddWidget<UIWidget>(gameObject);
		// The new foreground is one button width narrower than the old one.
		foreground.SetDimensions(m_slider.foregroundWidget.width - newButtonWidth, m_slider.foregroundWidget.height);
		m_slider.foregroundWidget = foreground;
		m_slider.numberOfSteps = buttonCount;

		m_grid = NGUITools.AddWidget<UIWidget>(gameObject).gameObject.AddComponent<UIGrid>();
		m_grid.cellWidth = newButtonWidth + margin;

		for (int i = 0; i < buttonCount; i++) {
			GameObject child = NGUITools.AddChild(m_grid.gameObject, buttonPrefab);	
			child.name = i.ToString("00") + buttonStrings[i];
			m_buttons[i] = child.GetComponent<SwitchButton>();
			m_buttons[i]._label.text = buttonStrings[i];
			child.GetComponent<UIWidget>().width = newButtonWidth;
		}
		m_grid.pivot = UIWidget.Pivot.Center;
		m_grid.Reposition();
	}

	public void OnSliderChanged(){	
		// Scales the 0..1 value to a step index; with 4 steps, 0.66 * 3 = 1.98 rounds to 2.
		int position = Mathf.RoundToInt(m_slider.value * (m_slider.numberOfSteps - 1));
		HighLightButton(position);
	}

	public void HighLightButton(int i){
		for (int j=0; j < buttonCount; j++){
			if (m_buttons != null) {
				if(i == j) {
					m_buttons[j]._toggle.value = true;
					m_buttons[j]._label.color = textColorPressed;
				} else {
					m_buttons[j]._toggle.value = false;
					m_buttons[j]._label.color = textColor;
				}
			}
		}
		// Fires even when no buttons have been built.
		RaiseOnSubNavChanged(i);
	}

	public int GetValue(){
		int sliderValue = -1;
		for (int i = 0; i < m_buttons.Length; i++) {
			// Returns the last toggled index, or -1 when none is on.
			if (m_buttons [i]._toggle.value) {
				sliderValue = i;
			}
		}
		return sliderValue;
	}

	public SwitchButton GetButton(int index){
		if (index < m_buttons.Length) {
			return m_buttons [index];
		}
		return null;
	}

	public float GetSliderValue(){
		return m_slider.value;
	}
}
