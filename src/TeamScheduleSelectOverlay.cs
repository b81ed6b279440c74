/*
 * Builds a grid of team buttons for choosing whose schedule to show, marks the current team, and
 * reports a pick through a callback. SetData must run before Start, because Start reads
 * m_currentTeam while it lays out buttons from TeamManager's conference and division lists. Each
 * created button is kept so the click handler attached in Start can be detached in OnDestroy. A
 * team click moves the select marker, calls the stored handler with the team id and closes the
 * dialog.
 */
using Wellezo.Zdk.ZLocalization;
using System.Collections.Generic;
using UnityEngine;

public class TeamScheduleSelectOverlay : MonoBehaviour
{
	/// <summary>
	/// Receives the teamId of the clicked button; SetData stores it, and the click skips the call
	/// when it is null.
	/// </summary>
	public delegate void TeamSelectedHandler(string teamId);

	public SVButtonCallDelegate CloseButton;
	public GameObject	select;
	public GameObject	teamButton;

	private List<SVButtonCallDelegate> m_teamButtons; //keeping track of the button instances so I can remove the button handlers

	private Vector3		m_AFCStartPos	= new Vector3(-170.0f, 383.0f, 0); //This isn't a foolproof way to do this, but since it's only 
	private Vector3		m_NFCStartPos	= new Vector3(-170.0f, -23.5f, 0); //positioning a few buttons on a single UI window, I think it's okay
	/// <summary>
	/// Column spacing (x) between divisions and row spacing (y) between teams of one division.
	/// </summary>
	private Vector3		m_areaBetween   = new Vector3(113.0f, 94.5f, 0);

	private TeamSelectedHandler m_teamSelectedHandler;
	private ProtoTeam m_currentTeam;

	void Start()
	{	
		m_teamButtons = new List<SVButtonCallDelegate>();

		SetupButtonsByConference("AFC", m_AFCStartPos);
		SetupButtonsByConference("NFC", m_NFCStartPos);

		AttachAllButtonHandlers();
	}
	
	private void SetupButtonsByConference(string conference, Vector3 startPos)
	{
		// Each division becomes one column, and its teams, sorted by city, fill the rows downward.
		// Example: second AFC division (i = 1), third team (j = 2) lands at (-170 + 113, 383 - 2 *
		// 94.5) = (-57, 194).
		List<string> divisions = TeamManager.GetDivisionStrings();
		for(int i = 0; i < divisions.Count; i++)
		{
			List<ProtoTeam> curTeams = TeamManager.Instance.GetTeamsByDivision(conference, divisions[i]);			
			curTeams.Sort((ProtoTeam x, ProtoTeam y) => 
			{
				return x.city.CompareTo(y.city);
			});

			for(int j = 0; j < curTeams.Count; j++)
			{
				GameObject button = NGUITools.AddChild(gameObject, teamButton);
				button.transform.parent = gameObject.transform;
				
				button.transform.localPosition = (startPos + Vector3.down  * m_areaBetween.y * j + Vector3.right * m_areaBetween.x * i);
				
				button.GetComponent<TeamScheduleSelectButton>().SetData(curTeams[j]);
			
				m_teamButtons.Add(button.GetComponent<SVButtonCallDelegate>());
				
				// Puts the select marker on the current team's button; m_currentTeam has to be set
				// by SetData first or this dereference throws.
				if(m_currentTeam.teamId == curTeams[j].teamId)
				{
					select.transform.localPosition = button.transform.localPosition;
				}
			}			
		}		
	}
	
	void OnDestroy() 
	{
		RemoveAllButtonHandlers();
	}

	private void AttachAllButtonHandlers()
	{
		CloseButton.Clicked += CloseButtonClicked;
		
		foreach(SVButtonCallDelegate button in m_teamButtons)
		{
			button.Clicked += TeamButtonClickHandler;
		}
	}
	
	private void RemoveAllButtonHandlers()
	{
		CloseButton.Clicked -= CloseButtonClicked;
		
		foreach(SVButtonCallDelegate button in m_teamButtons)
		{
			button.Clicked -= TeamButtonClickHandler;
		}
	}
	
	public void SetData(TeamSelectedHandler teamSelectedHandler, ProtoTeam currentTeam)
	{
		m_teamSelectedHandler = teamSelectedHandler;
		m_currentTeam = currentTeam;
	}

	void TeamButtonClickHandler(SVButtonCallDelegate dispatchingComponent)
	{
		ProtoTeam team = dispatchingComponent.gameObject.GetComponent<TeamScheduleSelectButton>().MyProtoTeam;
		select.transform.localPosition = dispatchingComponent.transform.localPosition;
		if(m_teamSelectedHandler != null)
		{
			m_teamSelectedHandler(team.teamId);
		}
		SVUIManager.Instance.CloseDialog(this.gameObject, true); //quick update - don't play the dialog out animation		
	}

	void CloseButtonClicked(SVButtonCallDelegate dispatchingComponent)
	{
		SVUIManager.Instance.CloseDialog(this.gameObject, true); //quick update - don't play the dialog out animation		
	}
}
