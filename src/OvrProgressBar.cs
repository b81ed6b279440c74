using UnityEngine;

/// <summary>
/// How far a player's OVR has come through its rank: a bar in the rank's colour.
/// </summary>
public class OvrProgressBar : MonoBehaviour
{
	public UISprite bar;

	public void SetData(NFLPlayer player, string specialPosition)
	{
		bar.color = NFLPlayer.GetOvrColor(player.Ovr, 1f);
		bar.fillAmount = NFLPlayer.GetOvrPercentThroughColorLevel(player.Ovr);
	}
}
