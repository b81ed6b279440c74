using Wellezo.Zdk.ZLocalization;

/// <summary>
/// Help pages by topic, from the string table's Help package, shown in the generic popup.
/// </summary>
public static class HelpContent
{
	/// <summary>
	/// Shows the topic's help; false when there is none.
	/// </summary>
	public static bool TryHelp(string topic)
	{
		string body = ZLoc.T("Help", topic);
		if (body == topic)
		{
			return false;
		}
		PopUp_GenericScript.OpenDialog(ZLoc.T("Help", "Header"), body, true);
		return true;
	}
}
