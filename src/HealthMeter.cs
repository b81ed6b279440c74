using UnityEngine;

/// <summary>
/// A meter (energy, confidence): a bar filled to value/max and the value as a percentage.
/// </summary>
public class HealthMeter : MonoBehaviour
{
	public UISprite fillBar;
	public UILabel valueLabel;

	public void SetData(int value, int max)
	{
		float fraction = max > 0 ? Mathf.Clamp01((float)value / max) : 0f;
		if (fillBar != null)
		{
			fillBar.fillAmount = fraction;
		}
		if (valueLabel != null)
		{
			valueLabel.text = TextFormatter.Percentage(fraction);
		}
	}
}
