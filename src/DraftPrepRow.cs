/*
 * Base row for one draft-prep task, or hook, in a list. It holds a ProtoDraftHook given through
 * SetData and redraws when DraftManager raises its static progress and points events. Button
 * clicks go to HandleClicked, which subclasses override along with ShouldShow, Refresh and the
 * listener hooks. Start subscribes the button and manager events and then calls RegisterListeners,
 * and OnDestroy undoes each of these.
 */
using UnityEngine;

public class DraftPrepRow : MonoBehaviour , IDraftHookRowInterface
{
    /// <summary>
    /// Colour channels are written as 0 to 255 and divided into Unity's 0 to 1 range.
    /// </summary>
    protected static Color draft_hook_yellow = new Color(255.0f/255.0f, 234.0f/255.0f, 83.0f/255.0f, 255.0f/255.0f);
    protected static Color draft_hook_gray = new Color(120.0f/255.0f, 127.0f/255.0f, 141.0f/255.0f, 255.0f/255.0f);

    [Header("UI Bindings")]
    public UILabel labelBigInstructions;

    public UILabel labelCompletedAmount;
    public UILabel labelPointsGained;

    [Header("Widgets and Sprites")]
    public UISprite highlightSprite;

    [Header("Button Script")]
    public SVButtonCallDelegate actionButton;
    /// <summary>
    /// Stays null until SetData is called, and Refresh does nothing before then.
    /// </summary>
    protected ProtoDraftHook m_draftHook;

    /**
     * Monobehaviour callbacks
     */
	private void Start () 
    {
        if (actionButton != null)
        {
            actionButton.Clicked += HandleClicked;
        }

        // These are static events, so the unsubscribes in OnDestroy stop the manager from calling
        // Refresh on a destroyed row.
        DraftManager.OnDraftHookProgressChanged += Refresh;
        DraftManager.OnDraftPointsChanged += Refresh;

        RegisterListeners();
	}

    private void OnDestroy()
    {   
        if (actionButton != null)
        {
            actionButton.Clicked -= HandleClicked;
        }

        DraftManager.OnDraftHookProgressChanged -= Refresh;
        DraftManager.OnDraftPointsChanged -= Refresh;

        UnresgisterListeners();
    }

    protected virtual void RegisterListeners()
    {

    }

    protected virtual void UnresgisterListeners()
    {
        
    }

    /***
     * Behavior to be defined by derived classes
     */
    protected virtual void HandleClicked(SVButtonCallDelegate dispatchingComponent)
    {
        
    }
    
    public virtual bool ShouldShow()
    {
        return true;
    }
    
    public virtual void SetData(ProtoDraftHook data)
    {
        // A null hook is ignored and the previous one is kept.
        if (data != null)
        {
            m_draftHook = data;
            Refresh();
        }
    }
    
    /**
     * UI
     */
    protected virtual void Refresh()
    {
        if (m_draftHook != null)
        {
            bool hasBeenCompletedBefore = false;
            int fullCyclesCompleted = DraftManager.Instance.GetDraftHookFullCyclesComplete(m_draftHook.id);

            // A hook counts as done once at least one full cycle is complete. This decides the
            // highlight and the yellow or gray colour of the points label.
            hasBeenCompletedBefore = fullCyclesCompleted > 0;

            if (labelBigInstructions != null)
            {
                // The hook id itself serves as the localisation key, with maxProgress inserted as
                // the number.
                labelBigInstructions.text = Wellezo.Zdk.ZLocalization.ZLoc.T2("NFLScreen", m_draftHook.id, "number",m_draftHook.maxProgress);
                labelBigInstructions.color = Color.white;
            }

            if (labelCompletedAmount != null)
            {   
                // The completion count appears only for repeatable hooks completed at least once.
                labelCompletedAmount.gameObject.SetActive(hasBeenCompletedBefore && m_draftHook.repeatable);

                labelCompletedAmount.text = Wellezo.Zdk.ZLocalization.ZLoc.T2("NFLScreen", "DraftPrep_CompletedX", "number", fullCyclesCompleted);
                labelCompletedAmount.color = Color.white;
            }

            if (labelPointsGained != null)
            {
                int reward = DraftManager.Instance.GetDraftPointRewardByHookId(m_draftHook.id);
                labelPointsGained.text = Wellezo.Zdk.ZLocalization.ZLoc.T2("NFLScreen", "DraftPrep_PlusPoints", "number", reward);
                labelPointsGained.color = hasBeenCompletedBefore ? draft_hook_yellow : draft_hook_gray;
            }

            if (highlightSprite != null)
            {
                highlightSprite.alpha = 0.75F;
                highlightSprite.gameObject.SetActive(hasBeenCompletedBefore);
            }
        }
    }
}
