/*
 * Fills a dialog that shows a drafted player and the player's team, then handles its close and
 * share buttons. SetData must run before either button is clicked, since both handlers read the
 * stored player for their stat call. Closing logs a "close" stat, trims the GUI flow stack to one
 * entry, moves to "DraftPrepButton" and closes the dialog. Sharing disables the pressed button,
 * builds localized story text from the player and team, and posts it.
 */
using UnityEngine;
using System;

public class DraftPlayerAcquired : UIScreenScript 
{
	[Header("Labels")]
	public UILabel labelHeader;
	public UILabel labelFirstName;
	public UILabel labelLastName;
	public UILabel labelPosition;
	public UILabel labelSchool;

	[Header("Components")]
	public PlayerImage playerImage;
	public CountdownDisplayComponent countdownComponent;

	[Header("Sprites")]
	public UISprite[] spriteTeamLogos;

	[Header("Buttons")]
	public SVButtonCallDelegate closeButton;
	public SVButtonCallDelegate shareButton;

	[Header("Share Input")]	
	public UIInput 	UserText;

	/// <summary>
	/// Set only by SetData; a null player stores null and leaves every label unchanged.
	/// </summary>
	private DraftPlayer m_draftPlayer = null;	
	/// <summary>
	/// Serves both as the lookup id for the story data and as the prefix of its localization keys,
	/// e.g. "draft_player_Title".
	/// </summary>
	private string facebokObjId = "draft_player";

	/// <summary>
	/// Each subscription here is removed in OnDestroy, so the buttons keep no handler once this
	/// object is gone.
	/// </summary>
	void Start()
	{
		if (shareButton != null)
		{
			shareButton.Clicked += HandleShareClicked;
		}	
		if (closeButton != null)
		{
			closeButton.Clicked += HandleCloseClicked;
		}	
	}

	void OnDestroy()
	{
		if (shareButton != null)
		{
			shareButton.Clicked -= HandleShareClicked;
		}	
		if (closeButton != null)
		{
			closeButton.Clicked -= HandleCloseClicked;
		}
	}

	public void SetData(DraftPlayer player)
	{
		m_draftPlayer = player;
		if (m_draftPlayer != null)
		{	
			if (playerImage != null)
			{
				playerImage.SetData(player.PlayerId);
			}

			NFLTeam team = TeamManager.Instance.GetNFLTeam();
			// The team name is inserted into the localized text under the "teamname" key before
			// the result is upper-cased.
			SetLabel(this.labelHeader, Wellezo.Zdk.ZLocalization.ZLoc.T2("NFLScreen", "Draft_TeamsPick", new object[] {"teamname",team.Name}).ToUpper()); 

			SetLabel(this.labelFirstName, player.FirstName);
			SetLabel(this.labelLastName, player.LastName);
			SetLabel(this.labelPosition, player.Position);
			SetLabel(this.labelSchool, player.College);		

			if (spriteTeamLogos != null)
			{
				for (int i = 0; i < spriteTeamLogos.Length; i++)
				{
					if (spriteTeamLogos[i] != null)
					{
						// Every non-null logo sprite shows the same team icon.
						spriteTeamLogos[i].SetSprite(team.protoTeam.icon, true, false);	
					}
				}
			}

			// The countdown starts from the player's time until the next workout.
			countdownComponent.CountdownForSeconds(player.TimeUntilNextWorkout);
		}	
	}
	
	private void HandleCloseClicked(SVButtonCallDelegate dispatchingComponent)
	{
		SendStatCall("close");
		GUIFlowManager.Instance.ClearStackUntilOneItemLeft();
		GUIFlowManager.Instance.ActivateStateTransition("DraftPrepButton", GUIFlowManager.TransitionMetadataType.NoMetadata, null, true);
		SVUIManager.Instance.CloseDialog(this.gameObject, false); 
	}

	private void HandleShareClicked(SVButtonCallDelegate dispatchingComponent)
	{
		// The button is disabled before posting so a second press cannot post again, and nothing
		// here enables it again.
		UIButton button = dispatchingComponent.GetComponent<UIButton>();
		if (button != null)
		{
			button.isEnabled = false;
		}
		ProtoFacebookObject storyObj = SVProtoDatabase.GetDataByTypeAndId<ProtoFacebookObject>(this.facebokObjId);
		var data = new System.Collections.Generic.Dictionary<string,object>();
		data["playerName"] = m_draftPlayer.FullName;
		data["position"] = m_draftPlayer.Position;
		data["myTeam"] = TeamManager.Instance.GetNFLTeam().NameAsTitle;
		storyObj.title = Wellezo.Zdk.ZLocalization.ZLoc.T("Dialogs", this.facebokObjId + "_Title", data);
		storyObj.description = Wellezo.Zdk.ZLocalization.ZLoc.T("Dialogs", this.facebokObjId + "_Description_Default", data);
		// Appends the lower-cased team icon and ".png" to the story's image string; an icon "ABC"
		// adds "abc.png".
		storyObj.imageURL = storyObj.image + TeamManager.Instance.GetNFLTeam().Icon.ToLower() + ".png";
		//Send Chat Text
		if(UserText.value!= string.Empty && UserText.value != "Send a message to your friends......")
			storyObj.userText = UserText.value;
		
		SendStatCall("share");
		
		FacebookStoryManager.PostStory(storyObj, null);
	}
	
	private void SendStatCall(string buttonName)
	{
		// The formatted value uses Ovr scaled by 100, while the ovr data id is looked up from the
		// raw Ovr.
		StatManager.Instance.TrackCount("dialog", "draft_acquired", buttonName, m_draftPlayer.PlayerId, TextFormatter.Ovr(m_draftPlayer.Ovr * 100.0f), ProtoOvrData.GetOvrData(m_draftPlayer.Ovr).id, 1);
	}
}
