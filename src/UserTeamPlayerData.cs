using UnityEngine;

/// <summary>
/// A roster player's card, portrait and OVR. (Smallest version for the auction sold popup; the
/// practice work fills it out.)
/// </summary>
public class UserTeamPlayerData : MonoBehaviour
{
	public PlayerInformation playerInformation;
	public PlayerImage playerImage;
	public UILabel ovrLabel;

	public void SetData(NFLPlayer player)
	{
		if (player == null)
		{
			return;
		}
		if (playerInformation != null)
		{
			playerInformation.SetData(player, string.Empty);
		}
		if (playerImage != null)
		{
			playerImage.SetData(player);
		}
		if (ovrLabel != null)
		{
			ovrLabel.text = TextFormatter.Ovr(player.Ovr * 100f);
		}
	}
}
