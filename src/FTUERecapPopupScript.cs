/*
 * Shows the end-of-match recap popup with team logos, scores, team colors, a winner arrow and a
 * localized Victory, Defeat or Tie label. SetScores and SetTeams may be called in either order.
 * Each stores its input and calls RefreshData, which does nothing until both scores and both teams
 * are present, and then also fills player names and portraits from any stored user data. The back
 * button is blocked by a static dialog flag and by the hardware back handler, so the popup goes
 * away through RemovePopup, which notifies OnDialogClosed listeners first.
 */
using UnityEngine;
using System;

public class FTUERecapPopupScript : MonoBehaviour, IHardwareBackButtonHandler
{
	public UISprite arrow;
	public UILabel homeUsername;
	public UILabel awayUsername;
	public UILabel homeScore;
	public UILabel awayScore;
	
	public UIWidget continueButton;
	
	public UITexture awayIcon;
	public UITexture homeIcon;
	
	public UILabel awayName;
	public UILabel homeName;
	public UILabel outcomeLabel;
	public UILabel bodyLabel;
	
	public TextureLoader awayPortrait;
	public TextureLoader homePortrait;
	public UISprite colorLeft;
	public UISprite colorRight;
	
	/// <summary>
	/// Set by SetTeams to the home team's id, and compared in RefreshData to decide from whose side
	/// the outcome label is worded.
	/// </summary>
	private string m_userTeamId;
	
	private UserData homeUser;
	private UserData awayUser;
	
	private GameObject m_spinner;
	private NFLTeam m_homeTeam;
	private NFLTeam m_awayTeam;

	public Action<FTUERecapPopupScript>OnDialogClosed;
	
    private void RaiseOnClosed ()
    {
		if (OnDialogClosed != null)
		{
			this.OnDialogClosed(this);
		}
    }
    
	void Start()
	{
		// shouldCloseOnBackButton is a static field on SVDialog, so this change is not scoped to
		// this one popup instance.
		SVDialog.shouldCloseOnBackButton = false;
	}
	
	private int _homeScore;
	private int _awayScore;
	private bool _scoresSet = false;
	
	public void SetScores(int awayScore, int homeScore)
	{
		// The flag is set before the values so that RefreshData can tell a real 0-0 score apart
		// from scores never having been supplied.
		_scoresSet = true;
		_awayScore = awayScore;
		_homeScore = homeScore;
		
		RefreshData();
	}
	
	public void SetTeams(NFLTeam awayTeam, NFLTeam homeTeam)
	{
		m_awayTeam = awayTeam;
		m_homeTeam = homeTeam;
		// The home team is treated as the user's team, so the outcome label is worded from the
		// home side.
		m_userTeamId = m_homeTeam.TeamId;
		RefreshData();
	}

	public void OnHardwareBackButtonPressed(ref BackButtonFlags flags)
	{
		// Clearing both flags keeps the hardware back button from closing or acting on this popup,
		// matching the static flag set in Start.
		flags.CloseDialogInEngine = false;
		flags.BackButtonEnabled = false;
	}

	private void RefreshData()
	{
		// Returns until SetScores and SetTeams have both run, so whichever arrives second triggers
		// the real fill.
		if (!_scoresSet || m_homeTeam == null || m_awayTeam == null)
		{
			return;
		}

		ProtoTeam m_awayProtoTeam = TeamManager.Instance.GetProtoTeamById(m_awayTeam.TeamId);
		ProtoTeam m_homeProtoTeam = TeamManager.Instance.GetProtoTeamById(m_homeTeam.TeamId);
		
		// If either team id has no proto team, the popup is left untouched rather than partly
		// filled.
		if(m_awayProtoTeam == null || m_homeProtoTeam == null)
		{
			return;
		}
		
		//set the icons on the left and right sides
		awayIcon.mainTexture = m_awayProtoTeam.GetLargeLogo();
		homeIcon.mainTexture = m_homeProtoTeam.GetLargeLogo();
				
		//set the team scores
		homeScore.text = _homeScore.ToString();
		awayScore.text = _awayScore.ToString();
		
		if(colorLeft != null && colorRight != null)
		{
			colorLeft.color = m_awayProtoTeam.GetColor();
			colorRight.color = m_homeProtoTeam.GetColor();
		}
		
		//determine who's won this match
		//if home score greater - flip the arrow
		if(_homeScore > _awayScore)
		{
			//flip the arrow for the view
			Vector3 scale = arrow.transform.localScale;
			// Sets x to exactly -1 instead of negating it, so a later refresh with the same winner
			// keeps the arrow mirrored. The unflipped arrow marks an away win.
			scale.x = -1.0f;
			arrow.transform.localScale = scale;
			arrow.color = m_homeProtoTeam.GetColor();
		}
		else if(_awayScore > _homeScore)
		{
			//leave the arrow as-is
			arrow.color = m_awayProtoTeam.GetColor();
		}
		else
		{
			//remove the arrow as there's no victor here.
			Destroy(arrow.gameObject);
		}
		
		//set the win/lose/tie
		if(m_homeProtoTeam.teamId == m_userTeamId)
		{
			if(_awayScore > _homeScore)
			{
				outcomeLabel.text = Wellezo.Zdk.ZLocalization.ZLoc.T2("Dialogs","Defeat");
			}
			else if(_homeScore > _awayScore)
			{
				outcomeLabel.text = Wellezo.Zdk.ZLocalization.ZLoc.T2("Dialogs","Victory");
			}
			else
			{
				outcomeLabel.text = Wellezo.Zdk.ZLocalization.ZLoc.T2("Dialogs","Tie");
			}
		}
		else
		{
			if(_homeScore > _awayScore)
			{
				outcomeLabel.text = Wellezo.Zdk.ZLocalization.ZLoc.T2("Dialogs","Defeat");
			}
			else if(_awayScore > _homeScore)
			{
				outcomeLabel.text = Wellezo.Zdk.ZLocalization.ZLoc.T2("Dialogs","Victory");	
			}
			else
			{
				outcomeLabel.text = Wellezo.Zdk.ZLocalization.ZLoc.T2("Dialogs","Tie");
			}
		}
		
		// Fills names and portraits from whatever user data has been stored so far.
		SetUpUserWindows();

		if( awayName != null &&
		    homeName != null )
		{
			awayName.text = m_awayProtoTeam.name.ToUpper();
			homeName.text = m_homeProtoTeam.name.ToUpper();
		}
	}

	void HideSpinner()
	{
		if(m_spinner != null)
		{
		    PopupInstance.HideSpinner(m_spinner);
			m_spinner = null;
		}		
	}
	
	/// <summary>
	/// Each side is filled only when both its user data and the matching widget exist, so the
	/// method can be called repeatedly as users arrive.
	/// </summary>
	private void SetUpUserWindows()
	{
		if(homeUser != null)
		{		
			if(homeUsername != null)
			{
				homeUsername.text = homeUser.UserName;
			}
			if(homePortrait != null)
			{
				homePortrait.Load(homeUser.UserImageURL, null);
			}
		}
		
		if(awayUser != null)
		{	
			if(awayUsername != null)
			{
				awayUsername.text = awayUser.UserName;
			}
			if(awayPortrait != null)
			{
				awayPortrait.Load(awayUser.UserImageURL, null);
			}
		}
	}

	private void SetupForeignUser(UserData userData)
	{
		// SetTeams must already have run, because the team ids below are read from m_awayTeam and
		// m_homeTeam.
		if(userData == null || userData.nflTeam == null)
		{
			return;
		}
				
		// The user is matched to a side by team id. A user whose team is neither side is not
		// stored, but the windows still refresh.
		if(userData.nflTeam.TeamId == m_awayTeam.TeamId)
		{
			awayUser = userData;
		}
		else if(userData.nflTeam.TeamId == m_homeTeam.TeamId)
		{
			homeUser = userData;
		}
		
		SetUpUserWindows();
	}

	private void FailToLoadUser()
	{
		// Only sides that are still empty get a placeholder, so a user that did load is kept.
		if(awayUser == null)
		{
			awayUser = GenerateCloneUser();
		}
		
		if(homeUser == null)
		{
			homeUser = GenerateCloneUser();
		}
		
		SetUpUserWindows();
	}

	private UserData GenerateCloneUser()
	{
		UserData userData = new UserData();
		userData.UserFirstName = Wellezo.Zdk.ZLocalization.ZLoc.T2(TextFormatter.screenStringPackage, "AnonymousCoachName");
		// The last name is only the first character of the localized anonymous name, which gives
		// an initial.
		userData.UserLastName = Wellezo.Zdk.ZLocalization.ZLoc.T2(TextFormatter.screenStringPackage, "AnonymousCoachName").Substring(0, 1);
		userData.UserImageURL = Wellezo.Zdk.ZLocalization.ZLoc.T2(TextFormatter.screenStringPackage, "AnonymousImageURL");
		userData.PlayerID = Wellezo.Zdk.ZLocalization.ZLoc.T2(TextFormatter.screenStringPackage, "AnonymousPlayerID");

		return userData;
	}

	public void RemovePopup()
	{
		// Listeners are notified before the dialog is closed or destroyed.
		RaiseOnClosed();
		if(SVUIManager.Instance != null)
		{
			SVUIManager.Instance.CloseDialog(this.gameObject, true);
		}
		else
		{
			Destroy(this.gameObject);
		}
	}
}
