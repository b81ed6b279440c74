/*
 * A popup for choosing a mentor for a draft player from the team's players at the same position,
 * shown in a sortable grid. Awake maps six sort buttons to player comparisons and subscribes each
 * to SortButtonHandler, and OnDestroy unsubscribes them. Start reapplies the sort button pressed
 * last, even in an earlier popup, or sorts by name if none was pressed. SetData fills the grid.
 * Clicking a row stores that player as the mentor, refreshes the highlights and closes the dialog.
 */
using Wellezo.Zdk;
using Wellezo.Zdk.ZLocalization;
using System;
using System.Collections.Generic;
using UnityEngine;

public class SelectMentorPopup : UIScreenScript
{
    private const string STAT_FITNESS = "fitness";
    private const string STAT_AWARENESS = "awareness";
    private const string STAT_SPEED = "speed";

    public DataGrid mentorGrid;
    public GameObject rowPrefab;

    public UILabel labelInstruction;

	public SVButtonCallDelegate BtnSortOVR;
	public SVButtonCallDelegate BtnSortName;
	public SVButtonCallDelegate BtnSortAge;
	public SVButtonCallDelegate BtnSortAwr;
	public SVButtonCallDelegate BtnSortSpd;
	public SVButtonCallDelegate BtnSortFit;
	
	private List<NFLPlayer> m_possibleMentors;

	private bool _lastSortReverse = false;
	private Dictionary<SVButtonCallDelegate, System.Comparison<NFLPlayer>> _sortingDelegates;
	private System.Comparison<NFLPlayer> _lastSort;
	
	/// <summary>
	/// This is static, so it outlives one popup and holds a button's GameObject name rather than a
	/// reference, because a new popup has new button instances.
	/// </summary>
	private static string s_lastSortButtonPressed = null;

	private DraftPlayer m_draftPlayer;

	// Awake function from Unity's MonoBehavior
	void Awake ()
	{
		_sortingDelegates = new Dictionary<SVButtonCallDelegate, System.Comparison<NFLPlayer>>()
		{
			{BtnSortOVR, NFLPlayer.SortByOverallRating},
			{BtnSortName, NFLPlayer.SortByName},
			{BtnSortAge, NFLPlayer.SortByAge},
			{BtnSortAwr, NFLPlayer.CreateSortByStat(STAT_AWARENESS)},
			{BtnSortSpd, NFLPlayer.CreateSortByStat(STAT_SPEED)},
			{BtnSortFit, NFLPlayer.CreateSortByStat(STAT_FITNESS)}
		};

		foreach(SVButtonCallDelegate btn in _sortingDelegates.Keys)
		{
			btn.Clicked += SortButtonHandler;
		}

	} // Awake()
	
	// Start function from the Unity's MonoBehavior
	void Start()
	{
		if (s_lastSortButtonPressed != null) {
			foreach(SVButtonCallDelegate btn in _sortingDelegates.Keys) {
				// Buttons are matched by name, so each sort button needs a distinct name for the
				// saved sort to be found.
				if (btn.name == s_lastSortButtonPressed) {
					SortButtonHandler(btn);
				}
			}
		}
		else {
			// On creation, we clicked the Sort by Name button
			SortButtonHandler(BtnSortName);
		}
	}
	
	// OnDestroy function from Unity's MonoBehavior
	void OnDestroy()
	{
		foreach(SVButtonCallDelegate btn in _sortingDelegates.Keys)
		{
			btn.Clicked -= SortButtonHandler;
		}
	} // OnDestroy

	public void SetData(DraftPlayer player)
	{
		m_draftPlayer = player;

		SetLabel(labelInstruction, ZLoc.T2(WellezoConstants.Dialogs, "MiniCamp_MentorDescription", new object[] { "playerName", player.FullName.ToUpper() }));

		// The two false flags are passed as they stand. A null result leaves the grid empty.
		m_possibleMentors = TeamManager.Instance.GetNFLTeam().GetPlayersByPosition(player.positionId, false, false);

		if (mentorGrid != null && m_possibleMentors != null)
        {
			System.Action<NFLPlayer> OnClick = SetMentor;

			mentorGrid.Init(m_possibleMentors, OnClick);

			// The grid starts sorted by overall rating with the reverse flag set.
			mentorGrid.Sort<NFLPlayer>(NFLPlayer.SortByOverallRating, true);

			mentorGrid.PerformActionOnRows(HighLightSelected);
		}
	}

	private void SetMentor(NFLPlayer mentor)
	{
		m_draftPlayer.SetMentor(mentor.PlayerId);

		mentorGrid.PerformActionOnRows(HighLightSelected);

		this.GetComponent<SVDialog>().CloseDialog(false, false);
	}
	
	public void SortButtonHandler(SVButtonCallDelegate dispatchingComponent)
	{
		s_lastSortButtonPressed = dispatchingComponent.name; 
		// This resets each call, so a reversed sort happens only when the activated button reports
		// SORTUP.
		_lastSortReverse = false;
		System.Comparison<NFLPlayer> otherSortDelegate = null;

		foreach (SVButtonCallDelegate btn in _sortingDelegates.Keys)
		{
			SortButton sortButton = btn.gameObject.GetComponent<SortButton>();

			if (btn == dispatchingComponent)
			{
				// Activate advances the pressed button's state. SORTOTHER swaps in a starter and
				// backup ordering instead of the button's mapped comparison.
				SortButton.SortButtonStates resultingState = sortButton.Activate();
				if (resultingState == SortButton.SortButtonStates.BUTTON_STATE_SORTUP)
				{
					_lastSortReverse = true;
				}
				else if (resultingState == SortButton.SortButtonStates.BUTTON_STATE_SORTOTHER)
				{
					otherSortDelegate = NFLPlayer.SortByStarterBackup;
				}
			}
			else
			{
				// Every other button is set inactive, so only the pressed one shows a sort state.
				sortButton.SetState(SortButton.SortButtonStates.BUTTON_STATE_INACTIVE);
			}
		}

		if (otherSortDelegate != null)
		{
			_lastSort = otherSortDelegate;
			mentorGrid.Sort(_lastSort, true);
		}
		else
		{
			_lastSort = _sortingDelegates[dispatchingComponent];

			if (_lastSort != null)
			{
				mentorGrid.Sort(_lastSort, _lastSortReverse);
			}
		}
		// Highlighting is reapplied to all rows after the grid is sorted.
		mentorGrid.PerformActionOnRows(HighLightSelected);
	}

	void HighLightSelected(UIDataRow dataRow)
	{
		MentorRow row = dataRow as MentorRow;
		// The highlight shows only on the row whose player matches the draft player's current
		// mentor id.
		SetWidgetActive(row.highlight, row.EqualsMentor(m_draftPlayer.MentorId));
	}
}
