using UnityEngine;

/// <summary>
/// The "player acquired" popup: the player's card, OVR badge, price and a line of text. Close,
/// share and continue each close it, after the handlers its screen script added have run.
/// </summary>
public class PlayerAcquired : MonoBehaviour
{
	public PlayerInformation playerInformation;
	public PlayerImage playerImage;
	public OvrBadgeProxy ovrBadge;
	public UILabel priceLabel;
	public UILabel bodyLabel;
	public SVButtonCallDelegate closeButton;
	public GameObject shareButton;
	public GameObject continueButton;

	private void Start()
	{
		closeButton.Clicked += Close;
		shareButton.GetComponent<SVButtonCallDelegate>().Clicked += Close;
		continueButton.GetComponent<SVButtonCallDelegate>().Clicked += Close;
	}

	public void SetPlayer(NFLPlayer player)
	{
		playerInformation.SetData(player, string.Empty);
		playerImage.SetData(player);
		ovrBadge.SetOvrData(player.Ovr);
	}

	public void SetPriceLabel(string text)
	{
		priceLabel.text = text;
	}

	public void SetBodyLabel(string text)
	{
		bodyLabel.text = text;
	}

	private void Close(SVButtonCallDelegate button)
	{
		SVUIManager.Instance.CloseDialog(gameObject);
	}
}
