/*
 * Sets every player's training intensity from two sliders, one for starters and one for backups.
 * OK applies the values, records both settings and closes the dialog, while Close only closes it.
 * Handlers are attached in Start and removed in OnDestroy.
 */
using UnityEngine;

public class ChangeIntensityPopup : MonoBehaviour
{
	public SVButtonCallDelegate CloseButton;
	public SVButtonCallDelegate OkButton;
	
	public SliderWithButtons StarterSlider;
	public SliderWithButtons BackupSlider;
		
	private void Start()
	{
		if (OkButton != null)
		{
			OkButton.Clicked += this.OKButtonClickHandler;
		}
		
		if (CloseButton != null)
		{
			CloseButton.Clicked += this.CloseButtonHandler;
		}
	}
	
	private void OKButtonClickHandler(SVButtonCallDelegate dispatchingComponent)
	{
		NFLTeam team = TeamManager.Instance.GetNFLTeam();
		if (team != null)
		{
			foreach(NFLPlayer player in team.GetPlayerList(false, false))
			{
				// IsStarter decides which slider's value each player on the list receives.
				if (team.IsStarter(player, null))
				{
					// The slider's integer value is cast straight to TrainingIntensity, so the
					// slider range has to match the enum's values.
					player.SetIntensity((TrainingIntensity)StarterSlider.GetValue());
				}
				else
				{
					player.SetIntensity((TrainingIntensity)BackupSlider.GetValue());
				}
			}

			// The enum names of both chosen intensities are recorded as separate stat events.
			StatManager.Instance.TrackCount("game_actions", "practice", "intensity", "starters", string.Empty, ((TrainingIntensity)StarterSlider.GetValue()).ToString());
			StatManager.Instance.TrackCount("game_actions", "practice", "intensity", "backups", string.Empty, ((TrainingIntensity)BackupSlider.GetValue()).ToString());
		}
		// The dialog closes even when there is no team, in which case no player is changed.
		SVUIManager.Instance.CloseDialog(gameObject);
	}
	
	private void CloseButtonHandler(SVButtonCallDelegate dispatchingComponent)
	{
		SVUIManager.Instance.CloseDialog(gameObject);
	}
	
	private void OnDestroy()
	{
		if (OkButton != null)
		{
			OkButton.Clicked -= this.OKButtonClickHandler;
		}
		
		if (CloseButton != null)
		{
			CloseButton.Clicked -= this.CloseButtonHandler;
		}
	}
}
