// Replaces NGUI's widgets (UIWidget, UILabel, UISprite, UITexture, UIAtlas, UIPanel): the state the scripts set and read, with no drawing.
using System;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;
	public int depth;
	/// <summary>Raised when the widget's dimensions change.</summary>
	public Action onChange;

	[SerializeField] private int m_width = 100;
	[SerializeField] private int m_height = 100;

	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	public int width
	{
		get { return m_width; }
		set { SetDimensions(value, m_height); }
	}

	public int height
	{
		get { return m_height; }
		set { SetDimensions(m_width, value); }
	}

	public void SetDimensions(int w, int h)
	{
		if (w == m_width && h == m_height)
		{
			return;
		}
		m_width = w;
		m_height = h;
		if (onChange != null)
		{
			onChange();
		}
	}

	/// <summary>Bottom-left, top-left, top-right, bottom-right, in world space.</summary>
	public Vector3[] worldCorners
	{
		get
		{
			Vector2 po = GetPivotOffset(pivot);
			float x0 = -po.x * m_width, y0 = -po.y * m_height;
			float x1 = x0 + m_width, y1 = y0 + m_height;
			return new Vector3[]
			{
				transform.TransformPoint(new Vector3(x0, y0, 0f)),
				transform.TransformPoint(new Vector3(x0, y1, 0f)),
				transform.TransformPoint(new Vector3(x1, y1, 0f)),
				transform.TransformPoint(new Vector3(x1, y0, 0f)),
			};
		}
	}

	/// <summary>Where the pivot sits in the rectangle: (0,0) bottom-left to (1,1) top-right.</summary>
	public static Vector2 GetPivotOffset(Pivot p)
	{
		return new Vector2((int)p % 3 * 0.5f, 1f - (int)p / 3 * 0.5f);
	}

	public virtual void MakePixelPerfect()
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
	}
}

public class UILabel : UIWidget
{
	public int fontSize = 16;
	[SerializeField] private string m_text = "";

	public string text
	{
		get { return m_text; }
		set { m_text = value ?? ""; }
	}

	/// <summary>Size of the printed text: half the font size per character of the longest line, the font size per line.</summary>
	public Vector2 printedSize
	{
		get
		{
			if (m_text.Length == 0)
			{
				return Vector2.zero;
			}
			string[] lines = m_text.Split('\n');
			int longest = 0;
			foreach (string line in lines)
			{
				longest = Math.Max(longest, line.Length);
			}
			return new Vector2(longest * fontSize * 0.5f, lines.Length * fontSize);
		}
	}

	/// <summary>No anchors are kept here, so there is nothing to update.</summary>
	public void UpdateAnchors()
	{
	}
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
	[SerializeField] private float m_fillAmount = 1f;

	public float fillAmount
	{
		get { return m_fillAmount; }
		set { m_fillAmount = Mathf.Clamp01(value); }
	}
}

/// <summary>The game's own shorthand for setting a sprite.</summary>
public static class UISpriteExtensions
{
	public static void SetSprite(this UISprite sprite, string name, bool makePixelPerfect = false, bool activate = false)
	{
		sprite.spriteName = name;
		if (makePixelPerfect)
		{
			sprite.MakePixelPerfect();
		}
		if (activate)
		{
			sprite.gameObject.SetActive(true);
		}
	}
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

/// <summary>A sprite atlas; there is no art here, so it holds nothing.</summary>
public class UIAtlas : MonoBehaviour
{
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
	/// <summary>Size of the panel's view; a portrait phone screen unless set.</summary>
	public float width = 640f;
	public float height = 960f;
}
