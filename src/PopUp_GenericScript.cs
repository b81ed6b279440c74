using UnityEngine;

/// <summary>
/// Generic popup with a header, a body, an optional close button and one button per PopupButton;
/// a button's handler decides whether to close it (CloseDialog).
/// </summary>
[RequireComponent(typeof(SVDialog))]
public class PopUp_GenericScript : MonoBehaviour
{
	public const string PrefabPath = "UIPrefabFolder/Popups/GenericPopup";

	public class PopupButton
	{
		public string text;
		public SVButtonCallDelegate.OnActivate onClick;

		public PopupButton(string text, SVButtonCallDelegate.OnActivate onClick)
		{
			this.text = text;
			this.onClick = onClick;
		}
	}

	public UILabel headerLabel;
	public UILabel bodyLabel;
	public SVButtonCallDelegate closeButton;
	public UIGrid buttonGrid;
	/// <summary>
	/// A button: an SVButtonCallDelegate with a UILabel under it.
	/// </summary>
	public GameObject buttonPrefab;

	public static GameObject OpenDialog(string header, string body, bool showCloseButton, params PopupButton[] buttons)
	{
		GameObject go = SVUIManager.Instance.OpenDialog(SVAssetManager.Load<SVDialog>(PrefabPath));
		go.GetComponent<PopUp_GenericScript>().SetData(header, body, showCloseButton, buttons);
		return go;
	}

	/// <summary>
	/// Closes the popup holding the button.
	/// </summary>
	public static void CloseDialog(SVButtonCallDelegate button)
	{
		for (Transform t = button.transform; t != null; t = t.parent)
		{
			if (t.GetComponent<PopUp_GenericScript>() != null)
			{
				SVUIManager.Instance.CloseDialog(t.gameObject, false);
				return;
			}
		}
	}

	private void SetData(string header, string body, bool showCloseButton, PopupButton[] buttons)
	{
		headerLabel.text = header;
		bodyLabel.text = body;
		closeButton.gameObject.SetActive(showCloseButton);
		closeButton.Clicked += CloseDialog;
		if (buttons != null)
		{
			for (int i = 0; i < buttons.Length; i++)
			{
				GameObject child = NGUITools.AddChild(buttonGrid.gameObject, buttonPrefab);
				child.name = i.ToString("00");
				child.GetComponentInChildren<UILabel>().text = buttons[i].text;
				child.GetComponent<SVButtonCallDelegate>().Clicked += buttons[i].onClick;
			}
		}
		buttonGrid.Reposition();
	}
}
