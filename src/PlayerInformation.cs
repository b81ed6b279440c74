using UnityEngine;

/// <summary>
/// A player's card: his name and position. (Smallest version for the draft; the minicamp work fills it out.)
/// </summary>
public class PlayerInformation : MonoBehaviour
{
	public UILabel labelName;
	public UILabel labelPosition;

	public void SetData(NFLPlayer player, string context)
	{
		if (labelName != null)
		{
			labelName.text = player != null ? player.FullName : string.Empty;
		}
		if (labelPosition != null)
		{
			labelPosition.text = player != null ? player.Position : string.Empty;
		}
	}
}
