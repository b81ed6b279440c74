// Replaces NGUI's controls (UIButtonColor, UIButton, UIToggle, UISlider, UIInput). A click is the OnClick message sent to the object.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	/// <summary>The object whose widget takes the colours; this one unless set.</summary>
	public GameObject tweenTarget;
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = Color.grey;
	public float duration = 0.2f;

	private bool m_hasDefault;
	private Color m_defaultColor;

	/// <summary>The colour at rest: the target widget's colour when first asked, unless set.</summary>
	public Color defaultColor
	{
		get
		{
			if (!m_hasDefault)
			{
				UIWidget w = Target.GetComponent<UIWidget>();
				m_defaultColor = w != null ? w.color : Color.white;
				m_hasDefault = true;
			}
			return m_defaultColor;
		}
		set
		{
			m_defaultColor = value;
			m_hasDefault = true;
		}
	}

	protected GameObject Target
	{
		get { return tweenTarget != null ? tweenTarget : gameObject; }
	}
}

public class UIButton : UIButtonColor
{
	private bool m_isEnabled = true;

	/// <summary>Whether the button takes clicks; a disabled button shows disabledColor.</summary>
	public bool isEnabled
	{
		get { return enabled && m_isEnabled; }
		set
		{
			if (m_isEnabled != value)
			{
				m_isEnabled = value;
				UpdateColor(value, false);
			}
		}
	}

	public void UpdateColor(bool shouldBeEnabled, bool immediate)
	{
		TweenColor.Begin(Target, immediate ? 0f : duration, shouldBeEnabled ? defaultColor : disabledColor);
	}
}

public class UIToggle : MonoBehaviour
{
	private static readonly List<UIToggle> s_on = new List<UIToggle>();

	/// <summary>Toggles sharing a non-zero group keep at most one on.</summary>
	public int group;
	public Action onChange;
	private bool m_value;

	public bool value
	{
		get { return m_value; }
		set
		{
			if (m_value == value)
			{
				return;
			}
			s_on.RemoveAll(t => t == null || t == this);
			if (value)
			{
				if (group != 0)
				{
					foreach (UIToggle other in s_on.ToArray())
					{
						if (other.group == group)
						{
							other.value = false;
						}
					}
				}
				s_on.Add(this);
			}
			m_value = value;
			if (onChange != null)
			{
				onChange();
			}
		}
	}

	/// <summary>A click flips it, but does not turn off the one toggle on in a group.</summary>
	void OnClick()
	{
		if (enabled && !(m_value && group != 0))
		{
			value = !m_value;
		}
	}
}

public class UISlider : MonoBehaviour
{
	/// <summary>The bar; a sprite shows the value as its fill.</summary>
	public UIWidget foregroundWidget;
	/// <summary>With 2 or more, the value snaps to that many evenly spaced steps.</summary>
	public int numberOfSteps;
	public Action onChange;
	[SerializeField] private float m_value = 1f;

	public float value
	{
		get { return numberOfSteps > 1 ? Mathf.Round(m_value * (numberOfSteps - 1)) / (numberOfSteps - 1) : m_value; }
		set
		{
			float before = this.value;
			m_value = Mathf.Clamp01(value);
			if (before == this.value)
			{
				return;
			}
			UISprite bar = foregroundWidget as UISprite;
			if (bar != null)
			{
				bar.fillAmount = this.value;
			}
			if (onChange != null)
			{
				onChange();
			}
		}
	}
}

public class UIInput : MonoBehaviour
{
	public string value = "";
}
