using UnityEngine;

/// <summary>
/// A roster player's contract: salary and seasons left. (Smallest version for the auction sold
/// popup; the practice work fills it out.)
/// </summary>
public class UserTeamPlayerData : MonoBehaviour
{
	public UILabel salaryLabel;
	public UILabel seasonsLabel;

	public void SetData(NFLPlayer player)
	{
		salaryLabel.text = TextFormatter.Cash(player.AnnualSalary);
		seasonsLabel.text = player.SeasonsRemainingDisplay;
	}
}
