using UnityEngine;

/// <summary>
/// A slider over a whole-number range: Init sets the range, GetValue reads the slider's position in it.
/// (Smallest version for the auction sell screen; the minicamp work fills it out.)
/// </summary>
public class RangeSlider : MonoBehaviour
{
	public UISlider slider;

	private int m_min;
	private int m_max;

	public void Init(int min, int max)
	{
		m_min = min;
		m_max = max;
	}

	public int GetValue()
	{
		return m_min + Mathf.RoundToInt(slider.value * (m_max - m_min));
	}
}
