using UnityEngine;

/// <summary>
/// A player's OVR: the rating and its rank colour. (Smallest version for the auction popups; the
/// minicamp work fills it out.)
/// </summary>
public class OVRVisualController : MonoBehaviour
{
	public UILabel ovrLabel;

	public void SetOvrData(float ovr)
	{
		ovrLabel.text = TextFormatter.Ovr(ovr * 100f);
		ovrLabel.color = NFLPlayer.GetOvrColor(ovr, 1f);
	}
}
