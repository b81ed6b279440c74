using UnityEngine;

/// <summary>
/// A roster row of the user's team: the player's card, portrait and OVR. In a pooled grid it shows
/// the player at its data index.
/// </summary>
public class UserTeamPlayerData : MonoBehaviour
{
	public PlayerInformation playerInformation;
	public PlayerImage playerImage;
	public UILabel ovrLabel;

	public TrainingRow.GetNFLPlayerData getNFLPlayerData = null;

	private void Awake()
	{
		UIDataRow dataRow = GetComponent<UIDataRow>();
		if (dataRow != null)
		{
			dataRow.onDataChanged += SetDataIndex;
		}
	}

	public void SetDataIndex(int index)
	{
		if (getNFLPlayerData != null && index >= 0)
		{
			SetData(getNFLPlayerData(index));
		}
	}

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
