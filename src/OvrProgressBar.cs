using UnityEngine;

/// <summary>
/// How far a player's OVR (a kick or punt returner's return rating) has come through its rank: a
/// bar in the rank's colour.
/// </summary>
public class OvrProgressBar : MonoBehaviour
{
	public UISprite bar;

	public void SetData(NFLPlayer player, string specialPosition)
	{
		float ovr = PlayerManager.IsKickOrPuntReturner(specialPosition) ? player.OvrReturn : player.Ovr;
		bar.color = NFLPlayer.GetOvrColor(ovr, 1f);
		bar.fillAmount = NFLPlayer.GetOvrPercentThroughColorLevel(ovr);
	}
}
