using UnityEngine;

/// <summary>
/// A player's OVR badge: the rating (0..100) in the colour of its rank, and the bar through the rank.
/// </summary>
public class OVRVisualController : MonoBehaviour
{
	public UILabel ovrLabel;
	public UISprite rankBar;

	/// <summary>ovr on the 0..1 scale.</summary>
	public void SetOvrData(float ovr)
	{
		if (ovrLabel != null)
		{
			ovrLabel.text = TextFormatter.Ovr(ovr * 100f);
			ovrLabel.color = NFLPlayer.GetOvrColor(ovr, 1f);
		}
		if (rankBar != null)
		{
			rankBar.fillAmount = NFLPlayer.GetOvrPercentThroughColorLevel(ovr);
		}
	}
}
