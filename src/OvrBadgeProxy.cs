using UnityEngine;

/// <summary>
/// A player's OVR badge: the rating on the 0-100 scale over a badge sprite of his OVR rank.
/// </summary>
public class OvrBadgeProxy : MonoBehaviour
{
	public UILabel ovrLabel;
	public UISprite badge;

	public void SetOvrData(float ovr)
	{
		if (ovrLabel != null)
		{
			ovrLabel.text = TextFormatter.Ovr(ovr * 100f);
		}
		if (badge != null)
		{
			badge.spriteName = "ovr_badge_" + NFLPlayer.GetOvrColorString(ovr);
			badge.color = NFLPlayer.GetOvrColor(ovr, 1f);
		}
	}
}
