/*
 * Fills a user and team summary panel. User labels, the badge and the portrait come from a
 * UserData. Team logos, record, name, overall rating and background colors come from a team id
 * looked up through TeamManager and LeagueManager. Awake caches the GameObject and calls InitUser
 * with null, which blanks the user labels and deactivates the panel; the panel turns active again
 * only when InitUser gets non-null data. Init runs the user step, then the team step, and two
 * setters toggle the possession and online indicators.
 */
using UnityEngine;

public class UserTeamUI : UIScreenScript {

	public UILabel userName;
	public UILabel userFirstName;
	public UILabel userLastName;
	public UILabel winLossRecord;
	public UILabel seasonCount;
	public UILabel userLevel;
	public UILabel ovrValue;
	public UILabel teamNameLabel;
	public UILabel trophyCount;
	public UILabel winsCount;
	public UISprite onlineStatus;
	public UITexture possessionStatus;
	public UILegacyBadge legacyBadge;
	public TextureLoader portrait;
	public UITexture LargeLogo;
	public UISprite[] teamLogos;
	public UISprite[] teamColorBGs;

	private GameObject m_gameObject;
	private string m_team;

	void Awake()
	{
		m_gameObject = gameObject;
		//default the blank values
		InitUser(null);
	}

    /// <summary>
    /// The user step runs first and deactivates the panel when userData is null, while the team
    /// step still fills the team widgets.
    /// </summary>
    public void Init(string teamId, UserData userData, string userId = "", double overrideOvr = 0)
	{	
        InitUser(userData);
        InitTeam(teamId,overrideOvr);
	}

	public void InitUser(UserData userData)
	{
		// Until Awake sets m_gameObject, InitUser does nothing.
		if(m_gameObject == null)
			return;

		if(userData != null)
		{
			SetLabel(userName, userData.UserName);
			SetLabel(userLevel, userData.UserLegacyLevel);
			SetLabel(winsCount, userData.CareerWins);
			SetLabel(seasonCount, LeagueManager.Instance.LeagueLevel);

			if(legacyBadge != null)
			{
				legacyBadge.SetData(LegacyLevelManager.Instance.GetLegacyLevel(userData.UserLegacyLevel));
			}

			if(portrait != null)
			{
				portrait.Load(userData.UserImageURL, null);
			}

			m_gameObject.SetActive(true);
		}
		else
		{
			// The first and last name labels are only cleared here; the branch with data leaves
			// them unchanged.
			SetLabel(userName, string.Empty);
			SetLabel(userLastName, string.Empty);
			SetLabel(userFirstName, string.Empty);
			SetLabel(userLevel, "-");
			SetLabel(winsCount, "-");
			SetLabel(seasonCount, "-");

			m_gameObject.SetActive(false);
		}
	}


	public void InitTeam(string teamId, double overrideOvr = 0)
	{        
        ProtoTeam userTeam = TeamManager.Instance.GetProtoTeamById(teamId);
        // If no team matches the id, nothing here changes, so the widgets keep whatever they
        // showed before.
        if (userTeam != null)
        {
            foreach (UISprite sprite in teamLogos)
            {
                SetSprite(sprite, userTeam.icon);
            }

            SetTexture(LargeLogo, userTeam.GetLargeLogo());
            SetLabel(winLossRecord, LeagueManager.Instance.RecordToString(teamId));
            SetLabel(teamNameLabel, userTeam.name);

            if(ovrValue != null)
            {
                float ovr;
                // Rating precedence: a non-zero override wins. Otherwise the user's own team uses
                // TeamOvr from TeamManager, and any other team is looked up in LeagueManager. A
                // passed override of 0 therefore means none.
                if(overrideOvr != 0)
                {
                    ovr = (float)overrideOvr;
                }
                else if(TeamManager.Instance.GetNFLTeam() != null && teamId.Equals(TeamManager.Instance.GetNFLTeam().TeamId))
                {
                    ovr = TeamManager.Instance.GetNFLTeam().TeamOvr;
                }  
                else
                {
                    ovr = LeagueManager.Instance.GetOVRByTeamId(teamId);
                }
                 
                SetLabel(ovrValue, TextFormatter.Ovr(ovr));
            }

            foreach (UISprite sprite in teamColorBGs)
            {
                SetSpriteColor(sprite, userTeam.GetColor());
            }
        }

	}

	public void SetPossessionStatus(bool hasPossession)
	{
		if(null != possessionStatus)
		{
			if(hasPossession)
			{
				possessionStatus.gameObject.SetActive(true);
			}
			else
			{
				possessionStatus.gameObject.SetActive(false);
			}
		}
	}

	public void SetOnlineStatus(bool online)
	{
		if(null != onlineStatus)
		{
			onlineStatus.gameObject.SetActive(online);
		}
	}
}
