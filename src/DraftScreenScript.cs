/*
 * Runs a draft screen that shows the draftable players in a grid, reveals them with a staggered
 * animation, lets the user page through one zoomed player at a time, and sends the chosen pick to
 * DraftManager. Start loads the players and sorts them by pick order. It builds padded cell
 * controllers for the grid and gives the same player list to the zoom list, then subscribes to
 * buttons, a Messenger focus event and two DraftManager events, which OnDestroy removes.
 * ChangeScreenState first undoes the old ScreenState and then sets up the new one, and Update runs
 * the reveal animation and the page-arrow visibility every frame. m_draftPlayerIndex is the shared
 * zoomed position, kept in step by clicks, paging and snap-grid focus events.
 */
using System.Collections;
using System.Collections.Generic;
using Wellezo.Core.Util;
using Wellezo.Zdk.ZLocalization;
using Wellezo;
using UnityEngine;
using Wellezo.Zdk;
using System;

public class DraftScreenScript : UIScreenScript 
{
    /// <summary>
    /// GetDraftControllerList pads with empty cells up to this count, so even zero players give one
    /// full row of three.
    /// </summary>
    private const int minDraftCellsToDisplay = 3; //so we have something to see
    /// <summary>
    /// OnRevealClicked uses this to set where the reveal animation starts; see the worked example
    /// there.
    /// </summary>
    private const int numDraftCellsOnScreenAtOnce = 15;
    private const int numDraftCellsPerRow = 3;
    /// <summary>
    /// When draftPlayers.Count is at this value or lower, entering DraftNow shows the improve-score
    /// label.
    /// </summary>
    private const int numPointsToShowHelpText = 6;
    private const int numZoomedPlayersToDisplay = 3;

    /// <summary>
    /// Serves as the prefix of the Messenger event name and as the stat name passed to every
    /// TrackCount call here.
    /// </summary>
    private const string uiSnapGridPairingTag = "draft";

    private const float m_gridFadeOutTime = 0.1f;
    private const float m_gridFadeInTime = 0.5f;

    private const float m_zoomFadeOutTime = 0.2f;
    private const float m_zoomFadeInTime = 0.2f;

    /// <summary>
    /// animationProgress grows by this much per second, so one cell goes from 0 to fully revealed
    /// in 0.5 seconds.
    /// </summary>
    private const float animationSpeed = 2f;
    /// <summary>
    /// Each cell starts this much progress later than the cell after it in the list, so the last
    /// cell animates first.
    /// </summary>
    private const float animationStagger = 0.1f;

 	[Header("Data Grid")]
    public DataGrid         draftPlayerGrid;
    public DataGrid         draftPlayerZoomList;
    public UIScrollView     scrollView;
    public UIScrollView     scrollViewZoom;
    public UISnapGrid       snapGridZoom;
    public UIWrapGrid       wrapGridZoom;
    public SpringPanel      springPanel;

    [Header("Buttons")]
    public SVButtonCallDelegate  buttonReveal;
    public SVButtonCallDelegate  buttonViewAllRookies;
    public SVButtonCallDelegate  buttonPageLeft;
    public SVButtonCallDelegate  buttonPageRight;

    [Header("Panels and Groups")]
    public UIPanel              panelReveal;
    public GameObject           gridGroup;
    public GameObject           zoomedGroup;

    [Header("Labels")]
    public UILabel              labelDraftInstructions;
    public UILabel              labelDraftThePickIsIn;
    public UILabel              labelDraftScore;
    public UILabel              labelPageNumber;
    public UILabel              labelClockInstructions;
	public UILabel              labelImproveDraftScore;

    [Header("Components")]
    public CountdownDisplayComponent        countdownComponent;

    [Header("Sprites")]
    public UISprite[]           spriteTeamLogos;

    private enum ScreenState
    {
        Init,
        ClickToReveal,
        DraftNow,
        Zoomed,
        PickIsIn,
    }

    /// <summary>
    /// Init is only a starting value that no case handles, so the first change to ClickToReveal in
    /// Start is never dropped as a repeat.
    /// </summary>
    private ScreenState                 m_screenState = ScreenState.Init;
    /// <summary>
    /// Stays null until GetDraftControllerList builds it, and it is only built in Start when
    /// DraftManager.Instance exists.
    /// </summary>
    private List<DraftPlayerCellController> controllers;
    private List<DraftPlayer>           draftPlayers = new List<DraftPlayer>();

    /// <summary>
    /// The zoomed group slides between these two local positions, parking 700 units below its shown
    /// place when off.
    /// </summary>
    private readonly Vector3            positionOff = new Vector3(0.0f, -700f, 0.0f);
    private readonly Vector3            positionOn = new Vector3( 0.0f, 0.0f, 0.0f);

    /// <summary>
    /// True only while a non-instant SpringTo is moving; UpdatePageArrows hides both arrows while
    /// it is set.
    /// </summary>
    private bool                        m_isSpringing = false;
    /// <summary>
    /// Index into draftPlayers of the zoomed player, one less than the page number on screen.
    /// </summary>
    private int                         m_draftPlayerIndex = 0;
    private float                       animationProgress;
    private bool                        isAnimating;

    private GameObject                  m_spinner;
    private bool                        m_timerExpired = false;


    void Start()
    {
        DraftManager.OnDraftPointsChanged += RefreshDraftPointLabel;
        DraftManager.OnDraftStateChanged += HandlOnDraftStateChanged;

        if (DraftManager.Instance != null)
        {
            // Sorted before anything reads it, because the grid cells and the zoom list both take
            // their order from this list.
            draftPlayers = DraftManager.Instance.GetDraftablePlayersPerDraftPoints();
            draftPlayers.Sort(DraftPlayer.SortByPickOrder);

            draftPlayerGrid.Init(GetDraftControllerList (), this);

            // Set before Init so that the zoom list is set up with three visible rows.
            draftPlayerZoomList.numRealRowsToDisplay = numZoomedPlayersToDisplay;
            draftPlayerZoomList.Init<DraftPlayer>(draftPlayers, this);
        }

        buttonReveal.Clicked += OnRevealClicked;
        buttonViewAllRookies.Clicked += OnShowAllClicked;
        buttonPageLeft.Clicked += OnPageLeftClicked;
        buttonPageRight.Clicked += OnPageRightClicked;

        Messenger<int>.AddListener(uiSnapGridPairingTag + UISnapGrid.PANEL_FOCUS_CHANGED  , OnPanelFocusChanged);

        // From Init the exit switch does nothing; entering ClickToReveal shows the grid and reveal
        // panel and parks the zoom group off screen.
        ChangeScreenState(ScreenState.ClickToReveal);

        // Without the instance there is no draft to count down to, and draftPlayers stays empty.
        if (DraftManager.Instance != null)
        {
            // countdownComponent fires OnTimerExpired when the count runs out, and
            // HandleOnTimerExpired handles it.
            countdownComponent.CountdownForSeconds(DraftManager.Instance.GetSecondsUntilDraft());
            countdownComponent.OnTimerExpired += HandleOnTimerExpired;
        }

		labelImproveDraftScore.gameObject.SetActive(false);
        labelClockInstructions.text = ZLoc.T2 (WellezoConstants.NFLScreen, "Draft_OnTheClock");
        // The instruction text takes the player count, which is zero if DraftManager.Instance was
        // missing.
        SetLabel(labelDraftInstructions, ZLoc.T2 (WellezoConstants.NFLScreen, "Draft_InstructionsDraft", "count", draftPlayers.Count.ToString()));

        NFLTeam nFLTeam = TeamManager.Instance.GetNFLTeam();
        if(spriteTeamLogos != null)
        {
            for (int index = 0; index < spriteTeamLogos.Length; ++index)
            {
                if(spriteTeamLogos[index] != null)
                {
                    spriteTeamLogos[index].SetSprite(nFLTeam.protoTeam.icon);
                }
            }
        }

        // scroll to the top
        scrollView.ResetPosition();

        // Despite its name, this shows the number of draftable players, not a points value.
        RefreshDraftPointLabel();
    }

    /// <summary>
    /// Removes the handlers Start added; the DraftManager events are static, so without this they
    /// would keep calling into this destroyed screen.
    /// </summary>
    private void OnDestroy()
    {
        buttonReveal.Clicked -= OnRevealClicked;
        buttonViewAllRookies.Clicked -= OnShowAllClicked;
        buttonPageLeft.Clicked -= OnPageLeftClicked;
        buttonPageRight.Clicked -= OnPageRightClicked;

        Messenger<int>.RemoveListener(uiSnapGridPairingTag + UISnapGrid.PANEL_FOCUS_CHANGED  , OnPanelFocusChanged);

        DraftManager.OnDraftPointsChanged -= RefreshDraftPointLabel;
        DraftManager.OnDraftStateChanged -= HandlOnDraftStateChanged;

        HideSpinner();
    }

    /// <summary>
    /// Sets m_timerExpired first, so that the draft state change that follows the fetch sends the
    /// screen back.
    /// </summary>
    private void HandleOnTimerExpired()
    {
        m_timerExpired = true;
        ShowSpinner();
        DraftManager.Instance.RequestFetchDraftBlob();
    }


    /// <summary>
    /// Opens at most one spinner; while m_spinner holds one, later calls do nothing.
    /// </summary>
    private void ShowSpinner()
    {
        if (m_spinner == null)
        {
            m_spinner = PopupInstance.OpenGenericSpinner(ZLoc.T(WellezoConstants.NFLScreen, "Draft_PleaseWait"));            
        }
    }

    private void HideSpinner()
    {
        if (m_spinner != null)
        {
            PopupInstance.HideSpinner(m_spinner);
            m_spinner = null;
        }
    }

    /// <summary>
    /// Always closes the spinner, but only leaves the screen when the countdown has run out.
    /// </summary>
    private void HandlOnDraftStateChanged()
    {
        HideSpinner();

        //since the time exprd and this load comes back, then force back to BY
        if (m_timerExpired)
        {
            GUIFlowManager.Instance.ActivateStateTransition("BackButton", GUIFlowManager.TransitionMetadataType.NoMetadata, null, true);
        }
    }

    private void RefreshDraftPointLabel()
    {
        SetLabel(labelDraftScore, draftPlayers.Count.ToString()); 
    }

    /// <summary>
    /// Sends one reveal stat with the total count, then one stat per player with its list index as
    /// text.
    /// </summary>
    private void OnRevealClicked(SVButtonCallDelegate button)
    {
        StatManager.Instance.TrackCount("game_actions", uiSnapGridPairingTag, "reveal", string.Empty, draftPlayers.Count);

        for (int i = 0; i < draftPlayers.Count; i++) 
        {
            StatManager.Instance.TrackCount("game_actions", uiSnapGridPairingTag, "player_shown", draftPlayers[i].PlayerId, i.ToString(), 1);
            }

        ChangeScreenState(ScreenState.DraftNow);

        //animate the diaft cells.. start off the bottom, when the 15th guy pops in, the first guy will be fully visibile
        if(controllers != null && controllers.Count > 0)
        {
            // Example: 18 controllers give a start of (18 - 15) * 0.1 = 0.3, so the last cell is
            // already 30% shown. With 6 controllers the start is -0.9, so nothing shows for 0.45
            // seconds.
            animationProgress = (controllers.Count - numDraftCellsOnScreenAtOnce) * animationStagger;
            isAnimating = true;
        }
    }

    /// <summary>
    /// Asking for the current state does nothing; otherwise the old state's exit step runs before
    /// the new state's entry step.
    /// </summary>
    private void ChangeScreenState(ScreenState newState)
    {
        if (newState == m_screenState)
        {
            return;
        }

        ScreenState previousState = m_screenState;

        m_screenState = newState;

        switch (previousState)
        {
            case ScreenState.ClickToReveal:
                 panelReveal.gameObject.SetActive(false);
                break;
            case ScreenState.DraftNow:
                // Leaving DraftNow fades the scroll view out over 0.1 seconds, and the coroutine
                // turns gridGroup off once that time has passed.
                TweenAlpha.Begin(scrollView.gameObject, m_gridFadeOutTime, 0f);
                StartCoroutine(TurnOffGridAfterSeconds(m_gridFadeOutTime));
                break;
            case ScreenState.Zoomed:
                // Snaps the zoom group to its shown position before sliding it down;
                // OnZoomTransitionDone turns it off at the end.
                zoomedGroup.transform.localPosition = positionOn;
                ZTween.LocalMoveTo(zoomedGroup, positionOff, m_zoomFadeOutTime, ZTween.Ease.EaseOutCubic, 0, OnZoomTransitionDone);
                break;
            case ScreenState.PickIsIn:
                break;
        }

        switch (m_screenState)
        {
            case ScreenState.ClickToReveal:
                gridGroup.SetActive(true);
                panelReveal.gameObject.SetActive(true);
                zoomedGroup.transform.localPosition = positionOff;
                break;
            case ScreenState.DraftNow:
                gridGroup.SetActive(true);
                TweenAlpha.Begin(scrollView.gameObject, m_gridFadeInTime, 1f);
                if(draftPlayers.Count <= numPointsToShowHelpText)
				{
					labelImproveDraftScore.gameObject.SetActive (true);
				}
                break;
            case ScreenState.Zoomed:
                // Activated and put off screen before the slide up, so the group always enters
                // from below. Springing is cleared because any SpringTo has already landed.
                zoomedGroup.SetActive(true);
                zoomedGroup.transform.localPosition = positionOff;
                ZTween.LocalMoveTo(zoomedGroup, positionOn, m_zoomFadeInTime, ZTween.Ease.EaseOutCubic);
                m_isSpringing = false;
                break;
            case ScreenState.PickIsIn:
                gridGroup.SetActive(true);
                TweenAlpha.Begin(scrollView.gameObject, m_gridFadeInTime, 1f);
                // PickIsIn swaps the instruction label for the pick-is-in label and changes the
                // clock text to the next-pick message.
                labelDraftThePickIsIn.gameObject.SetActive(true);
                labelDraftInstructions.gameObject.SetActive(false);
                labelClockInstructions.text = ZLoc.T2 (WellezoConstants.NFLScreen, "Draft_NextPickIn");
                break;
        }
    }

    /// <summary>
    /// The null check handles zoomedGroup being destroyed before the slide-out tween finishes.
    /// </summary>
    private void OnZoomTransitionDone(object parameter)
    {
        if (zoomedGroup != null) {
            zoomedGroup.SetActive(false);
        }
    }

    /// <summary>
    /// Waits out the fade before turning the grid off, and checks for null in case the grid was
    /// destroyed during the wait.
    /// </summary>
    private IEnumerator TurnOffGridAfterSeconds(float seconds)
    {
        yield return new WaitForSeconds(seconds);

        if (gridGroup != null) {
            gridGroup.SetActive(false);
        }
    }

    /// <summary>
    /// Pages are counted from one: index 0 with 20 players shows page 1 of 20.
    /// </summary>
    private void UpdatePageNumber(int index)
    {
        int displayNum = index+1;
        labelPageNumber.text = ZLoc.T2 (WellezoConstants.NFLScreen, "Draft_PageNumber", "page", displayNum.ToString(), "total", draftPlayers.Count.ToString());
    }

    /// <summary>
    /// SpringTo with instant set sets the index and snaps the zoom list to the clicked cell before
    /// the zoom group slides in.
    /// </summary>
    public void OnPlayerClicked(DraftPlayerCellController draftPlayerCellController)
    {
        SpringTo(draftPlayerCellController.GetDisplayIndex(), true);
        UpdatePageNumber(m_draftPlayerIndex);
        ChangeScreenState(ScreenState.Zoomed);
    }

    /// <summary>
    /// Sends the pick by RookieId. It then marks that PlayerId as selected on every grid
    /// controller, padding cells included, and moves to PickIsIn.
    /// </summary>
    public void OnPlayerDrafted(DraftPlayer draftPlayer)
    {
        DraftManager.Instance.DraftNewPlayer(draftPlayer.RookieId,null);
        foreach(DraftPlayerCellController toSetController in controllers)
        {
           toSetController.SetPlayerIDSelected(draftPlayer.PlayerId);
        }

        ChangeScreenState(ScreenState.PickIsIn);
    }

    /// <summary>
    /// The player is set on the dialog in the callback, which QueueDialog calls with the created
    /// popup object.
    /// </summary>
    private void LaunchPlayerDraftedPopup(DraftPlayer player)
    {
        SVDialog dialogPrefab = SVUIManager.Instance.GetCustomDialogPrefab<DraftPlayerAcquired>();
        SVUIManager.Instance.QueueDialog(dialogPrefab,(GameObject popup) =>
        {
            DraftPlayerAcquired popupReference = popup.GetComponent<DraftPlayerAcquired>();
            popupReference.SetData(player);
        });
    }

    /// <summary>
    /// From ClickToReveal this hides the reveal panel; from Zoomed it slides the zoom group away,
    /// and the grid fades back in either way.
    /// </summary>
    private void OnShowAllClicked(SVButtonCallDelegate button)
    {
        ChangeScreenState(ScreenState.DraftNow);
    }

    /// <summary>
    /// transformIndex is a child position in the wrap grid, not a player index, so the player index
    /// is read from the DraftPlayerCellBig on that child. If the index is out of range or the child
    /// has no such cell, the old index is kept.
    /// </summary>
    protected void OnPanelFocusChanged(int transformIndex)
    {
        m_isSpringing = false;

        Transform panelJustSettledOn = null;
        if(transformIndex >= 0 && transformIndex < wrapGridZoom.transform.childCount)
        {
            panelJustSettledOn = wrapGridZoom.transform.GetChild(transformIndex);
        }

        DraftPlayerCellBig playerCellBig = null;
        if(panelJustSettledOn != null)
        {
            playerCellBig = panelJustSettledOn.GetComponent<DraftPlayerCellBig>();
        }

        if(playerCellBig != null)
        {
            m_draftPlayerIndex = playerCellBig.DataIndex;
        }

        UpdatePageNumber(m_draftPlayerIndex);
    }

    private void OnPageLeftClicked(SVButtonCallDelegate button)
    {
        // The snap grid moves one panel and the index moves one step with it; UpdatePageArrows
        // hides this arrow at index 0.
        snapGridZoom.SnapToNext(-1, false);
        UpdatePageNumber(--m_draftPlayerIndex);
    }

    private void OnPageRightClicked(SVButtonCallDelegate button)
    {
        // Mirrors paging left; the right arrow is hidden on the last player.
        snapGridZoom.SnapToNext(1, false);
        UpdatePageNumber(++m_draftPlayerIndex);
    }

    /// <summary>
    /// delta is taken before m_draftPlayerIndex is overwritten. Example: going from 2 to 7 gives
    /// delta 5 for SnapToFarthest.
    /// </summary>
    private void SpringTo(int index, bool instant = false)
    {
        int oldIndex = m_draftPlayerIndex;
        int delta = index - m_draftPlayerIndex;
        m_draftPlayerIndex = index;

        UpdatePageNumber(m_draftPlayerIndex);

        if(instant)
        {
            m_isSpringing = false;

            //If we're in first or last, then lose the fancy wrapping behavior and snap back
            if(oldIndex == 0 || oldIndex == draftPlayers.Count - 1)
            {
                snapGridZoom.ResetTransformPositions();
            }

            draftPlayerZoomList.SnapToIndex(m_draftPlayerIndex);
        }
        else
        {
            // Stays true until springPanel reports onFinished, so the arrows stay hidden during
            // the move.
            m_isSpringing = true;
            snapGridZoom.SnapToFarthest(delta, false);
            springPanel.onFinished += OnSpringPanelFinished;
        }
    }

    private void OnSpringPanelFinished()
    {
        m_isSpringing = false;
    }

    private void UpdateRevealAnimation()
    {
        if(isAnimating)
        {
            animationProgress += Time.deltaTime * animationSpeed;
            int numToAnimate = controllers.Count;

            for(int i = 0; i < numToAnimate; ++i)
            {
                //by subtracting the number to animate - current, the animations will start from the bottom up
                float percent = animationProgress - (((numToAnimate-1) - i) * animationStagger);
                // Clamped so that cells not yet started stay at 0 and finished ones stay at 1.
                controllers[i].SetRevealPercent(Mathf.Clamp(percent, 0, 1));
            }

            // Controller 0 starts last, so once it is fully revealed every cell is, and the
            // animation stops.
            if(controllers.Count == 0 || controllers[0].GetIsFullyRevealed())
            {
                isAnimating = false;
            }
        }
    }

    /// <summary>
    /// With one player neither arrow shows; with several, left needs index above 0 and right needs
    /// index below Count - 1.
    /// </summary>
    private void UpdatePageArrows()
    {
        if(scrollViewZoom.isDragging || m_isSpringing)
        {
            buttonPageLeft.gameObject.SetActive(false);
            buttonPageRight.gameObject.SetActive(false);
            return;
        }

        buttonPageLeft.gameObject.SetActive(m_draftPlayerIndex > 0);
        buttonPageRight.gameObject.SetActive(m_draftPlayerIndex < (draftPlayers.Count-1));
    }

    void Update()
    {
        UpdateRevealAnimation();
        UpdatePageArrows();
    }

    /// <summary>
    /// Built once and then cached. Padding cells have a null player and index 0, and are added
    /// until there are at least three and a multiple of three: 4 players give 6 cells, 7 give 9, 0
    /// give 3.
    /// </summary>
    private List<DraftPlayerCellController> GetDraftControllerList()
    {
        if(controllers == null)
        {
            controllers = new List<DraftPlayerCellController>();

            if (draftPlayers != null) 
            {
                for(int j = 0; j < draftPlayers.Count; ++j)
                {
                    controllers.Add(new DraftPlayerCellController(draftPlayers[j], j));
                }
            }

            // fill out cells if grid is not full
            while(controllers.Count < minDraftCellsToDisplay || (controllers.Count % numDraftCellsPerRow != 0))
            {
                controllers.Add(new DraftPlayerCellController(null, 0));
            }
        }

        return controllers;
    }
}
