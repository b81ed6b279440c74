using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Wellezo.Zdk.ZLocalization;

/// <summary>
/// Draft preparation screen: draft score and cap, instructions, a countdown, and one row per draft
/// hook.
/// </summary>
public class DraftPrepScreenScript : UIScreenScript
{
	[Header("Grid")]
	public UIGrid grid;
	public UIScrollView scrollView;

	[Header("Groups")]
	public GameObject maxScoreGroup;
	public GameObject notMaxScoreGroup;

	[Header("Labels")]
	public UILabel labelDraftInstructions;
	public UILabel labelDraftScore;
	public UILabel labelDraftScoreMax;

	[Header("Components")]
	public CountdownDisplayComponent countdownComponent;

	[Header("Sprites")]
	public UISprite[] spriteTeamLogos;

	private List<ProtoDraftHook> m_draftHooks;


	private void Start()
	{
		// The hook list is read once here; later points changes refresh labels but never rebuild
		// the rows.
		m_draftHooks = DraftManager.Instance.GetDraftHooks();

		// setup callbacks
		DraftManager.OnDraftPointsChanged += RefreshUI;
		DraftManager.OnDraftStateChanged += CheckForStateChange;

		// initial render and update prefabs
		RefreshUI();
		CreatePrefabs();
	}

	private void OnDestroy()
	{
		DraftManager.OnDraftPointsChanged -= RefreshUI;
		DraftManager.OnDraftStateChanged -= CheckForStateChange;
	}

	private void HandleOnTimerExpired()
	{
		CheckForStateChange();
	}

	private void CheckForStateChange()
	{
		DraftManager.DraftState state = DraftManager.Instance.GetDraftState();
		if (state == DraftManager.DraftState.DraftNow)
		{
			// clear stack until current screen and open draft now screen
			GUIFlowManager.Instance.ClearStackUntilOneItemLeft();
			GUIFlowManager.Instance.ActivateStateTransition("DraftButton");
		}
	}

	private void RefreshUI()
	{
		// countdown
		if (countdownComponent != null)
		{
			countdownComponent.CountdownForSeconds(DraftManager.Instance.GetSecondsUntilDraft());
			// RefreshUI runs on every points change, so removing before adding keeps
			// HandleOnTimerExpired subscribed only once.
			countdownComponent.OnTimerExpired -= HandleOnTimerExpired;
			countdownComponent.OnTimerExpired += HandleOnTimerExpired;
		}

		// icon
		if (spriteTeamLogos != null)
		{
			for (int i = 0; i < spriteTeamLogos.Length; i++)
			{
				if (spriteTeamLogos[i] != null)
				{
					spriteTeamLogos[i].SetSprite(TeamManager.Instance.GetNFLTeam().protoTeam.icon);
				}
			}
		}

		// draft score points
		if (labelDraftScore != null)
		{
			labelDraftScore.text = DraftManager.Instance.GetDraftPoints().ToString();
		}

		// max draft score max label
		if (labelDraftScoreMax != null)
		{
			labelDraftScoreMax.text = ZLoc.T2("NFLScreen", "DraftPrep_DraftScoreMax", "max", DraftManager.Instance.GetMaxDraftPoints());
		}

		// stuff that changes at max draft score
		bool atMax = DraftManager.Instance.GetAtMaxDraftScore();

		// instructions at top of screen
		if (labelDraftInstructions != null)
		{
			// Instructions and the two groups follow the same atMax flag, so exactly one group is
			// visible.
			string loc = atMax ? "DraftPrep_InstructionsMax" : "DraftPrep_Instructions";
			labelDraftInstructions.text = ZLoc.T("NFLScreen", loc, null);
		}

		// not max score group - visible below max draft score
		if (notMaxScoreGroup != null)
		{
			notMaxScoreGroup.SetActive(!atMax);
		}

		// max score group - visible at max draft score
		if (maxScoreGroup != null)
		{
			maxScoreGroup.SetActive(atMax);
		}
	}

	private void CreatePrefabs()
	{
		if (m_draftHooks == null)
		{
			return;
		}

		for (int i = 0; i < m_draftHooks.Count; i++)
		{
			ProtoDraftHook hook = m_draftHooks[i];

			// load prefab
			GameObject prefab = SVAssetManager.Load<GameObject>(hook.prefabName, null, null);
			if (prefab != null)
			{
				// create prefab in grid
				GameObject prefabDisplay = NGUITools.AddChild(grid.gameObject, prefab);
				// Zero-padded index names keep the grid's name order the same as the hook order,
				// e.g. 02 before 10.
				prefabDisplay.name = i.ToString("D2");

				// add scroll script
				AddDragScrollViewScript(prefabDisplay);

				IDraftHookRowInterface rowDisplay = prefabDisplay.GetInterface<IDraftHookRowInterface>();
				if (rowDisplay == null)
				{
					// Only this row is skipped; the later hooks, the grid reposition and the scroll
					// reset below still run.
					continue;
				}

				// setup row
				rowDisplay.SetData(hook);

				// hide if the row is hidden
				if (!rowDisplay.ShouldShow())
				{
					// Hidden rows are still created, just deactivated.
					prefabDisplay.SetActive(false);
				}
			}
		}
		// Repositions after all rows exist so inactive rows are left out of the layout.
		grid.Reposition();

		StartCoroutine(DelayedScrollViewUpdate());
	}

	// delay a frame before scrolling back up so that scroll view gets setup first
	private IEnumerator DelayedScrollViewUpdate()
	{
		yield return new WaitForEndOfFrame();
		// Drag amount 0,0 puts the scroll view back at its top-left start.
		scrollView.SetDragAmount(0, 0, false);
	}

	private void AddDragScrollViewScript(GameObject obj)
	{
		BoxCollider[] allChildButtons = obj.GetComponentsInChildren<BoxCollider>();

		// parentBoxCollider is first element
		foreach (BoxCollider child in allChildButtons)
		{
			// Every collider gets a drag script so dragging on a row's buttons still scrolls the
			// list.
			child.gameObject.AddComponent<UIDragScrollView>();
		}
	}
}
