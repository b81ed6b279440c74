/*
 * Shows one mini camp player at a time out of DraftManager's list, with a sub navigation slider to
 * switch between players. Start builds ten pooled skill bars, fills the slider with the players'
 * abbreviated names and binds the player at m_playerIndex; choosing another slider entry goes
 * through SetData. Redraws are deferred: SetData, the countdown expiring, a DraftManager resync
 * and the bound player's OnDataChanged only set m_isDirty, and Update then runs Refresh on the
 * next frame. Button presses open popups or ask DraftManager to run a workout, and the redraw
 * follows whichever of those events fires next.
 */
using UI.Scripts.Gui.Lib;
using Wellezo.Zdk.Services.ZLocalization;
using Wellezo.Zdk;
using Wellezo.Zdk.ZLocalization;
using System;
using System.Collections.Generic;
using System.Linq;
using com.wellezo.sps.entity;
using com.wellezo.sps.data;
using com.wellezo.sps.dialog;
using com.wellezo.sps.enums;

using UnityEngine;

public class MiniCampScreenScript : UIScreenScript, LayerScript.IContentCallbacks, IScreenInterface
{
    private const string    WORKOUT_SCREEN = "UIPrefabFolder/Screens/MiniCampWorkoutScreen";
    private const string    WHATS_NEXT_STRING = "WhatsNext";
    private const string    WORKOUT_NOW_STRING = "WorkoutNow";

    public GameObject      checkPrefab;
    public GameObject      skillBarContainerPrefab;

    public CheckGrid       checkGrid;
    public UIGrid          skillGrid;
    public UILabel         workoutButtonLabel;
    public UILabel         workoutFractionLabel;
    public UILabel         mentorButtonLabel;
    public UILabel         completedLabel;
    public UILabel         autoAssignLabel;
    public UILabel         skillPointsLabel;
    public UISprite        skillPointsBackground;
    
    public SVButtonCallDelegate workoutButton;
    public SVButtonCallDelegate changeMentorButton;
    public AutoAssignSkillPointsButton autoAssignButton;
    
    public PlayerInformation playerInformation;
    public PlayerImage     mentorImage;
    public CountdownDisplayComponent nextWorkoutClock;
    public SubNavSlider subNavSlider;
    
    private DraftPlayer m_draftPlayer;
    private SkillBarContainer[] skills;
    
    /// <summary>
    /// Set by every event that can change what is shown and cleared by Refresh, so several events
    /// within one frame cost a single redraw.
    /// </summary>
    private bool    m_isDirty;
    
    private int     m_playerIndex;
    /// <summary>
    /// Number of checks already drawn on the grid for the bound player, so that only workouts
    /// completed after SetData are animated.
    /// </summary>
    private int     m_checkMarks = 0;


    private List<DraftPlayer> DraftedPlayers
        {get { return DraftManager.Instance.MiniCampPlayers;} }

    private void Start()
    {
        AddDelegate(changeMentorButton, OnMentorButtonPressed);
        AddDelegate(workoutButton, OnWorkoutButtonPressed);
        
        nextWorkoutClock.OnTimerExpired += SetDirty;
        DraftManager.OnDraftManagerResync += SetDirty;
        
        // Fixed pool of ten bars; RefreshSkillsPanel fills slots by the index each skill carries
        // and ArrangeSkillGrid hides the unused ones.
        skills = new SkillBarContainer[10];
        
        for(int i = 0; i < 10; i++)
        {
            GameObject newSkillContainer = NGUITools.AddChild(skillGrid.gameObject, skillBarContainerPrefab);
            
            // Zero-padded names such as 0003 make alphabetical order match slot order, so 0002
            // sorts before 0010.
            newSkillContainer.name = i.ToString("0000");
            skills[i] = newSkillContainer.GetComponent<SkillBarContainer>();
        }
        
        skillGrid.Reposition();

        // An index outside the list leaves no player bound, so nothing is drawn until a slider
        // entry is chosen.
        if (m_playerIndex >= 0 && m_playerIndex < DraftedPlayers.Count)
        {
            SetData(DraftedPlayers[m_playerIndex]);
        }

        //init subnav
        foreach (DraftPlayer player in DraftedPlayers)
        {
            subNavSlider.buttonStrings.Add(player.FullNameAbbrev);
        }
        subNavSlider.SetButtons();
        subNavSlider.OnSubNavChanged += OnSubNavChanged;
        subNavSlider.HighLightButton(0);

        SwitchButton[] switchButtons = subNavSlider.Buttons;
        int index = 0;
        // Badge i gets player i, which relies on the slider having made one button for each name
        // added above.
        foreach (DraftPlayer player in DraftedPlayers)
        {
            switchButtons[index].GetComponent<SVAlertBadgeMiniCamp>().SetData(player);
            index++;
        }
    }
    
    private void OnDestroy()
    {
        RemoveDelegate(changeMentorButton, OnMentorButtonPressed);
        RemoveDelegate(workoutButton, OnWorkoutButtonPressed);

        nextWorkoutClock.OnTimerExpired -= SetDirty;
        // The resync event is static, so it holds a delegate referencing this screen until the
        // handler is removed here.
        DraftManager.OnDraftManagerResync -= SetDirty;

        if (m_draftPlayer != null)
        {
            m_draftPlayer.OnDataChanged -= SetDirty;
        }
    }
    
    public void Update()
    {
        // Polling here batches the handlers' requests: however many fire, Refresh runs at most
        // once per frame.
        if(m_isDirty)
        {
            Refresh();
        }
    }

    private void SetData(DraftPlayer player)
    {
        if (player == null)
        {
            return;
        }

        // Returning early for the same player means reselecting a slider entry neither adds a
        // second OnDataChanged subscription nor resets the check marks.
        if(m_draftPlayer == player)
        {
            return;
        }

        if (m_draftPlayer != null)
        {
            m_draftPlayer.OnDataChanged -= SetDirty;
        }
        
        m_draftPlayer = player;

        if (m_draftPlayer != null)
        {
            m_draftPlayer.OnDataChanged += SetDirty;
        }
        
        // The grid is set directly without animation and m_checkMarks matches it, so switching
        // players animates nothing; for example 3 done of 5 shows a 5-slot grid with 3 checks at
        // once.
        m_checkMarks = m_draftPlayer.WorkoutsComplete;

        checkGrid.SetSize(m_draftPlayer.MaxWorkouts);
        checkGrid.SetData(m_draftPlayer.WorkoutsComplete);
        
        m_isDirty = true;
    }   
    
    private void Refresh()
    {
        // With no campers left the screen backs out, once, instead of drawing an empty player.
        if(DraftedPlayers == null || DraftedPlayers.Count == 0)
        {
            // Cleared before the transition so the back transition is requested once rather than
            // on every frame.
            m_isDirty = false;
            GUIFlowManager.Instance.ActivateStateTransition("BackButton", GUIFlowManager.TransitionMetadataType.NoMetadata, null, true);
            return;
        }
        // Leaves m_isDirty set, so this check repeats each frame until a player is bound.
        if (m_draftPlayer == null)
        {
            return;
        }
        
        playerInformation.SetData(m_draftPlayer as NFLPlayer, string.Empty);
        autoAssignButton.SetData(m_draftPlayer);
        AnimateCheckGrid();
        SetWorkoutButton();
        SetMentorButton();

        // Shows for example "2 / 5", with the denominator taken from the grid's own check count.
        SetLabel(workoutFractionLabel, m_draftPlayer.WorkoutsComplete + " / " + checkGrid._numChecks);
        RefreshSkillsPanel();
        
        mentorImage.SetData(m_draftPlayer.MentorId);
        m_isDirty = false;
    }
    
    public void SetDirty()
    {
        m_isDirty = true;
    }
    
    /// <summary>
    /// Ignores which attributes changed and just requests a full redraw.
    /// </summary>
    private void OnNFLPlayerModified(List<String> changedAttributes)
    {
        SetDirty();
    }
    
    private void RefreshSkillsPanel()
    {
        // PositionSkills maps a skill name to its slot index; entries whose index is 10 or more
        // have no bar and are skipped.
        foreach(KeyValuePair<string, int> skill in m_draftPlayer.PositionSkills)
        {
            if(skill.Value < 10)
            {
                skills[skill.Value].SetData(m_draftPlayer,
                    skill.Key,
                    m_draftPlayer.GetSkillValue(skill.Key),
					true);
            }
        }

        // Only the first Count slots are shown, so a skill whose slot index is at or above the
        // number of skills stays hidden.
        ArrangeSkillGrid(m_draftPlayer.PositionSkills.Count);

        skillPointsLabel.text = m_draftPlayer.UpgradePointsDisplay;

        // With no upgrade points the points box and auto assign label are dimmed to 20% opacity
        // rather than hidden.
        if(m_draftPlayer.UpgradePoints > 0)
        {
            skillPointsBackground.alpha = 1;
            autoAssignLabel.alpha = 1;
        }
        else
        {
            skillPointsBackground.alpha = .2f;
            autoAssignLabel.alpha = .2f;
        }
    }
    
    private void ArrangeSkillGrid(int numSkills)
    {
        for(int i = 0; i < 10; i++)
        {
            if(i < numSkills)
            {
                skills[i].gameObject.SetActive(true);
            }
            else
            {
                skills[i].gameObject.SetActive(false);
            }
        }
        
        skillGrid.Reposition();
    }
    
    private void OnMentorButtonPressed(SVButtonCallDelegate caller)
    {
        // The mentor cannot be changed once the camp is complete; SetMentorButton also hides the
        // mentor label and image in that case.
        if(m_draftPlayer.MiniCampCompleted)
        {
            return;
        }
        
        SVUIManager.Instance.QueueDialog(SVAssetManager.Load<SVDialog>("UIPrefabFolder/Popups/SelectMentorPopup"),
            delegate(GameObject obj)
            {
                obj.GetComponent<SelectMentorPopup>().SetData(m_draftPlayer);
            }
        );
    }
    
    private void OnWorkoutButtonPressed(SVButtonCallDelegate caller)
    {
        // Once the camp is complete the same button reads What's Next and opens that popup instead
        // of running a workout.
        if(m_draftPlayer.MiniCampCompleted)
        {
            SVUIManager.Instance.QueueDialog(SVAssetManager.Load<SVDialog>("UIPrefabFolder/Popups/WhatsNextPopup"));
            return;
        }
        
        // No redraw is requested here; the display changes only when one of the dirty events fires
        // afterwards.
        if(m_draftPlayer.CanWorkout)
        {
            DraftManager.Instance.WorkoutRookie(m_draftPlayer);
        }
    }

    private void AnimateCheckGrid()
    {
        // Checks each newly completed index with animation; for example m_checkMarks 2 and
        // WorkoutsComplete 4 animates checks 2 and 3 and leaves m_checkMarks at 4.
        while (m_checkMarks < m_draftPlayer.WorkoutsComplete)
        {
            checkGrid.SetCheck(m_checkMarks, true, true);
            m_checkMarks++;
        }
    }
    
    private void OnSubNavChanged(int index)
    {
        // Indexes past the end of the list are ignored, for instance when the list has shrunk
        // since the slider was built.
        if(index < DraftedPlayers.Count)
        {
            SetData(DraftedPlayers[index]);
        }
    }

    private void SetMentorButton()
    {
        var miniCampCompleted = m_draftPlayer.MiniCampCompleted;    
        
        mentorButtonLabel.gameObject.SetActive(!miniCampCompleted);
        completedLabel.gameObject.SetActive(miniCampCompleted);
        mentorImage.gameObject.SetActive(!miniCampCompleted);
    }
    
    private void SetWorkoutButton()
    {
        if(m_draftPlayer.MiniCampCompleted)
        {
            SetLabel(workoutButtonLabel, ZLoc.T(WellezoConstants.Dialogs, WHATS_NEXT_STRING));
            nextWorkoutClock.gameObject.SetActive(false);
            workoutButton.gameObject.SetActive(true);
            return;
        }
        
        // Clock and button are mutually exclusive; with NextWorkoutTime 1000 and now 940 the clock
        // counts down 60 seconds, and its expiry sets the dirty flag so the next Refresh swaps in
        // the button.
        var canWorkout      = m_draftPlayer.NextWorkoutTime <= SVTime.CurrentUnix();
        
        nextWorkoutClock.gameObject.SetActive(!canWorkout);
        workoutButton.gameObject.SetActive(canWorkout);
        
        if(canWorkout)
        {
            SetLabel(workoutButtonLabel, ZLoc.T(WellezoConstants.Dialogs, WORKOUT_NOW_STRING));
        }
        else
        {
            nextWorkoutClock.CountdownForSeconds(m_draftPlayer.NextWorkoutTime - SVTime.CurrentUnix());
        }
    }

    /// <summary>
    /// These flow and layer callbacks do no work; drawing depends only on the dirty flag.
    /// </summary>
    public void TransitionUpdate(GUIFlowManager.TransitionMetadataType metadataType, object metadata, string substate)
    {
    }

    public void ContentWillAppear()
    {
    }

    public void ContentDidAppear()
    {
    }

    public void ContentWillDisappear()
    {
    }

    public void ContentDidDisappear()
    {
    }
    
    public void ContentWillDestroy()
    {
    }

}
