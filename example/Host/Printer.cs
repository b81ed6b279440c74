// Host side: prints a screen as a person would read it, one active object a line.
using System.Globalization;
using System.Text;
using UnityEngine;

public static class Printer
{
	/// <summary>
	/// Each active object's path, with its label's text, its sprite's name and a fill below full.
	/// </summary>
	public static string Print(GameObject root)
	{
		StringBuilder text = new StringBuilder();
		Append(text, root.transform, root.name);
		return text.ToString();
	}

	private static void Append(StringBuilder text, Transform t, string path)
	{
		if (!t.gameObject.activeSelf)
		{
			return;
		}
		text.Append(path);
		UILabel label = t.GetComponent<UILabel>();
		if (label != null)
		{
			text.Append(" \"").Append(label.text).Append('"');
		}
		UISprite sprite = t.GetComponent<UISprite>();
		if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName))
		{
			text.Append(" sprite=").Append(sprite.spriteName);
		}
		if (sprite != null && sprite.fillAmount < 1f)
		{
			text.Append(" fill=").Append(sprite.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
		}
		text.Append('\n');
		foreach (Transform child in t)
		{
			Append(text, child, path + "/" + child.name);
		}
	}
}
