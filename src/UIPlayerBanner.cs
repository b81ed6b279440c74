/*
 * Shows a banner for one player with rating, progress bar, salary, age, position and team logo.
 * SetData rebinds the banner to the player's modification notifications, decides whether salary is
 * visible and then draws everything through Refresh. Any notification sets a dirty flag, and
 * Update calls Refresh on the following frame.
 */
using UnityEngine;
using System.Collections.Generic;
using Wellezo.Zdk.ZLocalization;

public class UIPlayerBanner : MonoBehaviour
{
	public PlayerInformation _info = null;
	public OvrBadgeProxy _ovr = null;
    public OvrProgressBar _ovrProgressBar = null;
	public PlayerImage _playerImage = null;
    public UILabel _salary = null;
    public UILabel _age = null;
    public UILabel _position = null;
    public UISprite _teamLogo = null; 	
    public UILabel ageLabel = null;     // Move text labels to accommodate for no salary display.
    public UILabel salaryLabel = null;
	
	private bool m_isDirty = false;
    private NFLPlayer m_player = null;
    /// <summary>
    /// When this names a kick or punt returner, Refresh shows the return rating and this position
    /// name instead of the regular ones.
    /// </summary>
    private string _specialPosition = string.Empty;


    /// <summary>
    /// Switching players unregisters the old one first; a null player clears the binding and
    /// returns without touching the display.
    /// </summary>
    public void SetData(NFLPlayer player, string specialPosition = "")
    {
        _specialPosition = specialPosition;
        if (m_player != null) {
            SVGameNotifications.UnRegisterNFLPlayerModified(m_player, this.OnNFLPlayerModified);
        }
        m_player = player;
        if (m_player != null) {
            SVGameNotifications.RegisterNFLPlayerModified(m_player, this.OnNFLPlayerModified);
        }
        
        if (m_player == null)
            return;

        if (_info != null)
        {
            _info.SetData(m_player, specialPosition);
        }
        
        if (_playerImage != null) {
            _playerImage.SetData(m_player);
        }

        // Salary is hidden for players with the pro bono attribute or who are not on the local
        // user's team.
        if (player.IsSpecialAttributeActive(NFLPlayer.SPECIAL_PRO_BONO) || !TeamManager.Instance.IsLocalUserPlayer(m_player))
        {
            if (salaryLabel != null)
            {
                salaryLabel.gameObject.SetActive(false);
            }
            if (_salary != null)
            {
                _salary.gameObject.SetActive(false);
            }
            
            if(salaryLabel != null && ageLabel != null) 
            {
                // HACK: Hiding previous text labels and move them to those new positions. 
                Vector3 iconPos = salaryLabel.gameObject.transform.localPosition;
                // The age caption takes the salary caption's place and the age value is placed a
                // fixed offset to its right.
                ageLabel.gameObject.transform.localPosition = new Vector3(iconPos.x, iconPos.y, iconPos.z);
                _age.gameObject.transform.localPosition = new Vector3(iconPos.x + 42, iconPos.y, iconPos.z);
            } 
        }
        else
        {
            if (salaryLabel != null)
            {
                salaryLabel.gameObject.SetActive(true);
            }
            if (_salary != null)
            {
                _salary.gameObject.SetActive(true);
            }
        }

        this.Refresh();

    }
    
    //just in case objects are leaked, we need to unregister from NFL player modified notifications
    private void OnDestroy() {
        if (m_player != null) {
            SVGameNotifications.UnRegisterNFLPlayerModified(m_player, this.OnNFLPlayerModified);
        }
    }

    /// <summary>
    /// Reads m_player directly, so it relies on SetData having bound a player. Salary shows the
    /// formatted annual salary while seasons remain, and the noContract text at zero or fewer.
    /// </summary>
    public void Refresh() {
		if (_ovr != null)
		{
			if (PlayerManager.IsKickOrPuntReturner(this._specialPosition))
			{
				_ovr.SetOvrData(m_player.OvrReturn);
			}
            else
            {
				_ovr.SetOvrData(m_player.Ovr);
            }
		}

        if (_ovrProgressBar != null)
        {
            _ovrProgressBar.SetData(m_player, this._specialPosition);
        }
        
        if (_salary != null)
        {
            if (m_player.SeasonsRemaining > 0)
            {
                _salary.text = TextFormatter.Cash(m_player.AnnualSalary,false);
            }
            else
            {
                _salary.text = ZLoc.T2("NFLScreen","noContract");
            }
        }

        if (_age != null)
        {
            _age.text = m_player.AgeDisplay;
        }

        if (_position != null)
        {
            if (PlayerManager.IsKickOrPuntReturner(this._specialPosition))
            {
                _position.text = this._specialPosition;
            }
            else
            {
                _position.text = m_player.GetDisplayDepthPosition();
            }
        }

        if (_teamLogo != null && m_player != null)
        {
            ProtoTeam protoTeam = TeamManager.Instance.GetProtoTeamById(m_player.TeamId);
            if (protoTeam != null)
            {
                _teamLogo.spriteName = protoTeam.icon;
            }
        }
        
        // Cleared at the end so Update stops calling Refresh until the next notification.
        m_isDirty = false;
    }

    public void Update()
    {
        if (m_isDirty)
        {
            Refresh();
        }
    }

    /// <summary>
    /// Any attribute change marks the banner dirty, whatever the list holds.
    /// </summary>
    public void OnNFLPlayerModified(List<string> attributes) 
    {
        this.m_isDirty = true;
    }
}
