/*
 * Shows a scrollable list of all teams and lets the user highlight one row and confirm it with a
 * Continue button that stays hidden until a row is picked. Rows are clones of ReferenceRow filled
 * from TeamManager; row clicks arrive through the static TeamSelectRow.TeamSelectedEvent, are kept
 * in selectedTeam and rebroadcast through RowSelectedEvent. Continue closes the dialog, then
 * raises OnDialogClosed and OnTeamChosen in that order.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class TeamSelectorDialog : MonoBehaviour
{

	public event Action<ProtoTeam>    OnTeamChosen;

	public event Action OnDialogClosed;

	/// <summary>
	/// Static, so subscribers hear selections from any dialog instance and stay subscribed until
	/// they remove themselves.
	/// </summary>
	public static event Action<ProtoTeam>   RowSelectedEvent;
	
	public GameObject	ReferenceRow;
	public UIButton		ContinueButton;
	public SVButtonCallDelegate ContinueButtonDelegate;
	public UIGrid		TeamSelectGrid;
	public UIScrollView TeamSelectScrollView;
	public GameObject ButtonHighlight;
	public GameObject SelectHint;

	private ProtoTeam selectedTeam;
	private List<TeamSelectRow> rows;
	
	public void NotifyRowSelected(ProtoTeam team)	
	{
		if(RowSelectedEvent != null)
		{
			RowSelectedEvent(team);
		}
	}
	
	public void RaiseOnDialogClosed()
	{
		if(OnDialogClosed != null)
		{
			OnDialogClosed();
		}
	}

	public void RaiseOnTeamChosen()
	{
		if(OnTeamChosen != null)
		{
			OnTeamChosen(selectedTeam);
		}
	}
	
	void Start()
	{
		rows = new List<TeamSelectRow>();
		
		ButtonHighlight.SetActive(false);
		ContinueButton.isEnabled = false;
		ContinueButton.gameObject.SetActive(false);
		SelectHint.SetActive(false);
		
		PopulateTeamData();

		// This event is static; OnDestroy removes the handler so a destroyed dialog is not called
		// back.
		TeamSelectRow.TeamSelectedEvent += 	OnRowSelected;

		ContinueButtonDelegate.Clicked += HandleContinueClicked;
	}

	void SetPopupScrimVisibility(bool show)
	{
		SelectHint.SetActive(true);
	}

	void HandlePopupClicked(SVButtonCallDelegate dispatchingComponent)
	{
		SVUIManager.Instance.CloseDialog(this.gameObject, false);
	}

	void HandleContinueClicked(SVButtonCallDelegate dispatchingComponent)
	{
		SVUIManager.Instance.CloseDialog(this.gameObject, false);
		RaiseOnDialogClosed();
		RaiseOnTeamChosen();
	}

	void OnDestroy() 
	{
		TeamSelectRow.TeamSelectedEvent -=  OnRowSelected;

		ContinueButtonDelegate.Clicked -= HandleContinueClicked;
	}

	void PopulateTeamData()
	{
		List<ProtoTeam> allTeams = TeamManager.Instance.GetAllTeams();

		foreach(ProtoTeam team in allTeams)
		{
			GameObject teamRow = Instantiate(ReferenceRow) as GameObject;
			teamRow.name = team.name + " " + team.city;
			TeamSelectRow row = teamRow.GetComponent<TeamSelectRow>();
			row.SetData(team);
		
			teamRow.transform.parent = TeamSelectGrid.transform;
			teamRow.transform.localScale = Vector3.one;
			teamRow.transform.localPosition = Vector3.zero;
			
			rows.Add(row);
		}
		
		// The template is destroyed once cloned, so PopulateTeamData can run only once per dialog.
		Destroy(ReferenceRow);

		// Alphabetic sorting orders grid children by object name, which was set above to name then
		// city.
		TeamSelectGrid.sorting = UIGrid.Sorting.Alphabetic;
		StartCoroutine(DelayedScrollViewUpdate());
	}
	
	IEnumerator DelayedScrollViewUpdate()
	{
		yield return new  WaitForSeconds(0.1f);
		TeamSelectScrollView.SetDragAmount(0, 0, false);
        TeamSelectGrid.Reposition();
		
		Vector3 locPos = TeamSelectGrid.transform.localPosition;
		// Moves the grid down by one cell after repositioning, e.g. y 0 with cellHeight 80 becomes
		// -80.
		TeamSelectGrid.transform.localPosition = new Vector3(locPos.x, locPos.y - TeamSelectGrid.cellHeight, locPos.z);   
	}
	
	void OnRowSelected(ProtoTeam team)
	{
		selectedTeam = team;
		
		NotifyRowSelected(selectedTeam);
		
		ButtonHighlight.SetActive(true);
		ContinueButton.gameObject.SetActive(true);
		ContinueButton.isEnabled = true;
		
		SelectHint.SetActive(false);

		// Only the row whose Team equals the chosen team shows its Selected marker; every other
		// row hides it.
		foreach(TeamSelectRow row in rows)
		{
			row.Selected.SetActive(row.Team == team);
		}
	}
	
	public ProtoTeam GetSelectedTeam()
	{
		return selectedTeam;
	}

}
