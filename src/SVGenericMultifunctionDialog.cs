using System;
using UnityEngine;
using Wellezo.Zdk.ZLocalization;

/// <summary>
/// A header, a body and two buttons, opened at once over what shows. A button with a callback runs
/// it (the callback closes the dialog if it means to); one without closes the dialog. The back key
/// presses the button HardwareBackButtonIndex names, or closes the dialog when it names none.
/// </summary>
[RequireComponent(typeof(SVDialog))]
public class SVGenericMultifunctionDialog : MonoBehaviour, IHardwareBackButtonHandler
{
	public UILabel headerLabel;
	public UILabel bodyLabel;
	public SVButtonCallDelegate button0;
	public UILabel button0Label;
	public SVButtonCallDelegate button1;
	public UILabel button1Label;
	public SVButtonCallDelegate closeButton;

	public int HardwareBackButtonIndex = -1;

	private Action[] m_callbacks = new Action[2];

	public bool ShowCloseButton
	{
		get { return closeButton.gameObject.activeSelf; }
		set { closeButton.gameObject.SetActive(value); }
	}

	/// <summary>
	/// The four texts are keys of the Dialogs strings.
	/// </summary>
	public static SVGenericMultifunctionDialog OpenLocalized(string header, string body, string button0Text, string button1Text)
	{
		GameObject go = SVUIManager.Instance.OpenDialog(SVUIManager.Instance.GetCustomDialogPrefab<SVGenericMultifunctionDialog>());
		SVGenericMultifunctionDialog dialog = go.GetComponent<SVGenericMultifunctionDialog>();
		dialog.headerLabel.text = ZLoc.T("Dialogs", header);
		dialog.bodyLabel.text = ZLoc.T("Dialogs", body);
		dialog.button0Label.text = ZLoc.T("Dialogs", button0Text);
		dialog.button1Label.text = ZLoc.T("Dialogs", button1Text);
		return dialog;
	}

	private void Awake()
	{
		button0.Clicked += b => Press(0);
		button1.Clicked += b => Press(1);
		closeButton.Clicked += b => Close();
	}

	public void SetButtonCallbacks(Action onButton0, Action onButton1)
	{
		m_callbacks[0] = onButton0;
		m_callbacks[1] = onButton1;
	}

	public void Close()
	{
		SVUIManager.Instance.CloseDialog(gameObject, false);
	}

	private void Press(int index)
	{
		if (m_callbacks[index] != null)
		{
			m_callbacks[index]();
		}
		else
		{
			Close();
		}
	}

	public void OnHardwareBackButtonPressed(ref BackButtonFlags flags)
	{
		if (HardwareBackButtonIndex == 0 || HardwareBackButtonIndex == 1)
		{
			flags.CloseDialogInEngine = false;
			Press(HardwareBackButtonIndex);
		}
	}
}
