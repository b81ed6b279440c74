using UnityEngine;

/// <summary>
/// Number formats the screens show, and the string packages they read.
/// </summary>
public static class TextFormatter
{
	public const string screenStringPackage = "NFLScreen";
	public const string dialogsStringPackage = "Dialogs";

	/// <summary>
	/// An overall rating on the 0-100 scale, whole points shown: 71.6 gives "71" (58.999996, float
	/// round-off of 0.59 x 100, gives "59").
	/// </summary>
	public static string Ovr(float ovr)
	{
		return Mathf.FloorToInt(ovr + 0.001f).ToString();
	}

	/// <summary>
	/// A fraction as a whole percentage: 0.125 gives "13%".
	/// </summary>
	public static string Percentage(float fraction)
	{
		return Mathf.RoundToInt(fraction * 100f) + "%";
	}

	public static string Cash(double amount, bool showSymbol = true)
	{
		string text = amount.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture);
		return showSymbol ? "$" + text : text;
	}

	public static string PlayerStat(float value)
	{
		return value.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// An ordinal: 1st, 2nd, 3rd, 4th, 11th, 21st.
	/// </summary>
	public static string Place(int place)
	{
		int lastTwo = place % 100;
		int last = place % 10;
		string suffix = (lastTwo >= 11 && lastTwo <= 13) ? "th" : last == 1 ? "st" : last == 2 ? "nd" : last == 3 ? "rd" : "th";
		return place + suffix;
	}
}
