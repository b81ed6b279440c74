using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the screens and widgets: null-safe setters for the widgets a prefab may leave unset, and
/// the alpha tween callbacks.
/// </summary>
public class UIScreenScript : MonoBehaviour
{
	protected void SetLabel(UILabel label, object text)
	{
		if (label != null)
		{
			label.text = text == null ? string.Empty : text.ToString();
		}
	}

	protected void SetSprite(UISprite sprite, string spriteName)
	{
		if (sprite != null)
		{
			sprite.spriteName = spriteName;
		}
	}

	protected void SetSpriteColor(UISprite sprite, Color color)
	{
		if (sprite != null)
		{
			sprite.color = color;
		}
	}

	protected void SetTexture(UITexture texture, Texture mainTexture)
	{
		if (texture != null)
		{
			texture.mainTexture = mainTexture;
		}
	}

	protected void SetWidgetActive(UIWidget widget, bool active)
	{
		if (widget != null)
		{
			widget.gameObject.SetActive(active);
		}
	}

	protected void AddDelegate(SVButtonCallDelegate button, SVButtonCallDelegate.OnActivate handler)
	{
		if (button != null)
		{
			button.Clicked += handler;
		}
	}

	protected void RemoveDelegate(SVButtonCallDelegate button, SVButtonCallDelegate.OnActivate handler)
	{
		if (button != null)
		{
			button.Clicked -= handler;
		}
	}

	/// <summary>
	/// ZTween init: the tween starts from the widget's alpha now.
	/// </summary>
	protected object TweenAlphaInit(GameObject go, object to)
	{
		UIWidget widget = go.GetComponent<UIWidget>();
		return widget != null ? widget.alpha : 1f;
	}

	protected void TweenAlphaUpdate(GameObject go, object from, object to, ZTween.EaseFunction ease, float ratio)
	{
		UIWidget widget = go.GetComponent<UIWidget>();
		if (widget != null)
		{
			widget.alpha = ease((float)from, (float)to, ratio);
		}
	}

	/// <summary>
	/// Spreads the colours evenly over 0..1 and blends the two around t.
	/// </summary>
	public static Color LerpColorList(List<Color> colors, float t)
	{
		if (colors == null || colors.Count == 0)
		{
			return Color.white;
		}
		float scaled = Mathf.Clamp(t, 0f, 1f) * (colors.Count - 1);
		int index = Mathf.Min((int)scaled, colors.Count - 1);
		if (index == colors.Count - 1)
		{
			return colors[index];
		}
		return Color.Lerp(colors[index], colors[index + 1], scaled - index);
	}
}
