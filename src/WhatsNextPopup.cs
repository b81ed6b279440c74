using Wellezo.Zdk;
using Wellezo.Zdk.ZLocalization;

/// <summary>
/// The popup the minicamp screen opens once a rookie's camp is complete: what comes next for him.
/// OK closes it.
/// </summary>
public class WhatsNextPopup : UIScreenScript
{
	public UILabel titleLabel;
	public UILabel bodyLabel;
	public SVButtonCallDelegate okButton;

	private void Start()
	{
		SetLabel(titleLabel, ZLoc.T(WellezoConstants.Dialogs, "MiniCamp_WhatsNextTitle"));
		SetLabel(bodyLabel, ZLoc.T(WellezoConstants.Dialogs, "MiniCamp_WhatsNextBody"));
		AddDelegate(okButton, OnOkClicked);
	}

	private void OnDestroy()
	{
		RemoveDelegate(okButton, OnOkClicked);
	}

	private void OnOkClicked(SVButtonCallDelegate button)
	{
		GetComponent<SVDialog>().CloseDialog(false);
	}
}
