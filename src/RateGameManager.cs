using UnityEngine;
using Wellezo.Zdk.ZLocalization;

/// <summary>
/// Asks the user to rate the game, once per install, after a good moment (source names it).
/// </summary>
public class RateGameManager
{
	public static readonly RateGameManager Instance = new RateGameManager();

	private const string kAskedKey = "RateGameAsked";

	public void ShowPopup(string source)
	{
		if (PlayerPrefs.GetInt(kAskedKey, 0) != 0)
		{
			return;
		}
		PlayerPrefs.SetInt(kAskedKey, 1);
		PopupInstance.Callback close = popup => SVUIManager.Instance.CloseDialog(popup.gameObject);
		PopupInstance.QueueSmallGeneric(ZLoc.T2(TextFormatter.dialogsStringPackage, "RateGameTitle"),
			ZLoc.T2(TextFormatter.dialogsStringPackage, "RateGameBody"), "rate_game/" + source, close, close);
	}
}
