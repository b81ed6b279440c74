using UnityEngine;

/// <summary>
/// A stepped slider with a minus and a plus button, one step a click; its value is the step index.
/// </summary>
public class SliderWithButtons : MonoBehaviour
{
	public UISlider slider;
	public SVButtonCallDelegate minusButton;
	public SVButtonCallDelegate plusButton;

	private void Awake()
	{
		if (minusButton != null)
		{
			minusButton.Clicked += delegate { Step(-1); };
		}
		if (plusButton != null)
		{
			plusButton.Clicked += delegate { Step(1); };
		}
	}

	private void Step(int steps)
	{
		if (slider.numberOfSteps > 1)
		{
			slider.value = (float)(GetValue() + steps) / (slider.numberOfSteps - 1);
		}
	}

	public int GetValue()
	{
		return slider.numberOfSteps > 1 ? Mathf.RoundToInt(slider.value * (slider.numberOfSteps - 1)) : Mathf.RoundToInt(slider.value);
	}
}
