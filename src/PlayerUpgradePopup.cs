using UnityEngine;

/// <summary>
/// The dialog telling that a player reached a new OVR rank, with his name and the XP earned.
/// </summary>
public class PlayerUpgradePopup : SVDialog
{
	public const int kMaxNumPlayerUpgradePopups = 3;

	public UILabel playerNameLabel;
	public UILabel xpLabel;

	private NFLPlayer m_player;

	public NFLPlayer GetPlayer()
	{
		return m_player;
	}

	public void SetData(NFLPlayer player, int xp)
	{
		m_player = player;
		if (playerNameLabel != null)
		{
			playerNameLabel.text = player.FullName;
		}
		if (xpLabel != null)
		{
			xpLabel.text = xp.ToString();
		}
	}
}
