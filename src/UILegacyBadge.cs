using UnityEngine;

/// <summary>
/// The coach's legacy badge: his legacy level on a badge.
/// </summary>
public class UILegacyBadge : MonoBehaviour
{
	public UILabel levelLabel;

	public void SetData(int legacyLevel)
	{
		if (levelLabel != null)
		{
			levelLabel.text = legacyLevel.ToString();
		}
	}
}
