using UnityEngine;
using Wellezo.Zdk;
using Wellezo.Zdk.ZLocalization;

/// <summary>
/// This class will handle all auto assign actions for skill points.  Attach to a single game object (usually on the button).
/// When clicked, will handle popup on auto-assign and if yes is selected, send the call to assign
/// all unspent skill points to the player specified.
/// </summary>
[RequireComponent(typeof(SVButtonCallDelegate))]
public class AutoAssignSkillPointsButton : MonoBehaviour
{
	private BasePlayer m_player;
	private SkillsData m_skillsData;
	private SVButtonCallDelegate m_button;

	private void Start()
	{
		m_button = GetComponent<SVButtonCallDelegate>();
		m_button.Clicked += OnAutoAssignClicked;
	}

	private void OnDestroy()
	{
		// Unsubscribes the handler added in Start so the button stops calling into a destroyed
		// component.
		m_button.Clicked -= OnAutoAssignClicked;
	}

	public void SetData(BasePlayer player)
	{
		if (player == null)
		{
			return;
		}
		m_player = player;
		m_skillsData = m_player.GetSkillsData();
	}

	// called from a button, sets up dialog for auto assigning
	private void OnAutoAssignClicked(SVButtonCallDelegate button)
	{
		// Clicks before SetData receive a player are ignored, and a player with no unspent points
		// gets no popup and no assignment.
		if (m_player == null || m_skillsData.upgradePoints <= 0)
		{
			return;
		}

		// During the guided tutorial the confirmation popup is skipped and the points are assigned
		// at once.
		if (NFLFTUEManager.Instance.IsFTUEOnRails())
		{
			OnAutoAssignOK(null);
		}
		else
		{
			string title = ZLoc.T2(WellezoConstants.NFLScreen, "autoAssignTitle");
			string text = ZLoc.T2(WellezoConstants.NFLScreen, "autoAssignPlayer", "fullName", m_player.FullName);

			PopupInstance.QueueSmallGeneric(title, text,
				"auto_assign_skillpoints_player",
				OnAutoAssignOK,
				null);
		}
	}

	// does the actual assignment of the points
	private void OnAutoAssignOK(PopupInstance popupInstance)
	{
		// The popup callback runs later, so the player is checked again before assigning.
		if (m_player == null)
		{
			return;
		}

		// The action is reported and the sound played before the points are assigned.
		SVGameNotifications.RaisePlayerManagementAction("AutoAssignPoints");
		SVEngineNotifications.RaiseSound("sndAutoAssignSkillPoints", false);

		m_player.AutoAssignSkills("player_info");
	} // OnAutoAssignOK
}
