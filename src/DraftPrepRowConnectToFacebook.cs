/*
 * Facebook-connect hook row. It swaps between the connected and unconnected groups and sets the
 * button label from hook completion and authentication state. It redraws on base Refresh, on
 * network connection events, and from Update whenever the authentication state changes. A click
 * starts a Facebook connect only while online.
 */
using UnityEngine;

public class DraftPrepRowConnectToFacebook : DraftPrepRow
{
    private const string kFlagName = "draft_hook_draft_hook_connect_fb_complete";

    [Header("Groups")]
    public GameObject connectedGroup;
    public GameObject unconnectedGroup;

    [Header("Labels")]
    public UILabel labelButtonLabel;

    /// <summary>
    /// Last authentication state seen by Update. It starts false, so an already-authenticated
    /// session redraws on the first frame.
    /// </summary>
    private bool wasConnected = false;

    public override bool ShouldShow()
    {
        int hookProgress = 0;
        if (m_draftHook != null)
        {
            hookProgress = DraftManager.Instance.GetDraftHookProgress(m_draftHook.id);
        }

        int connectFlag = InventoryHelper.GetFlag (kFlagName);

        // The row hides when the inventory flag is set and the hook has no progress.
        if (connectFlag > 0 && hookProgress == 0) 
        {
            return false;
        }

        return true;
    }

    protected override void Refresh()
    {
        base.Refresh();

        RefreshConnectionButton();
    }

    private void RefreshConnectionButton()
    {
        bool fbHookCompleted = DraftManager.Instance.GetDraftHookFullCyclesComplete(m_draftHook.id) > 0;
                
        // connected showing if facebook hook completed or we're connected
        bool showConnectGroup = fbHookCompleted || SocialManager.IsFacebookAuthenticated;

        // Facebook Connect Section
        if (connectedGroup != null)
        {
            connectedGroup.SetActive(showConnectGroup);
        }

        if (unconnectedGroup != null)
        {
            unconnectedGroup.SetActive(!showConnectGroup);
        }
        
        // Facebook Connect Label
        if (labelButtonLabel != null && !showConnectGroup)
        {
            // Eligible players see the incentive label with the premium currency amount; everyone
            // else sees the plain connect label.
            if (SocialManager.IsEligibleForFBIncentive()) 
            {
                labelButtonLabel.text = Wellezo.Zdk.ZLocalization.ZLoc.T2("Dialogs","FacebookConnectIncentive_Button", "amount", SocialManager.GetFBIncentivePremiumCurrencyAmount());
            }
            else
            {
                labelButtonLabel.text = Wellezo.Zdk.ZLocalization.ZLoc.T2("Dialogs","FacebookConnect_Button");
            }
        }    
    }

    protected override void HandleClicked(SVButtonCallDelegate dispatchingComponent)
    {
        if (SVNetStatus.IsOnline() && SocialManager.Instance != null)
        {
            SocialManager.Instance.Connect(Wellezo.Zdk.ZDKSNID.FACEBOOK, null);
        }
    }

    protected override void RegisterListeners()
    {
        SVEngineNotifications.ConnectionEvent += OnConnectionEvent;
    }

    protected override void UnresgisterListeners()
    {
        SVEngineNotifications.ConnectionEvent -= OnConnectionEvent;
    }

    // Network call back upon change in net connection or badhost
    private void OnConnectionEvent(bool online)
    {
        // Unity's overloaded equality makes a destroyed object compare equal to null, so a static
        // event that fires after destruction does nothing.
        if (this == null)
        {
            return;
        }

        this.RefreshConnectionButton();
    }

    /// <summary>
    /// Authentication changes are found by polling each frame, because no authentication event is
    /// subscribed here.
    /// </summary>
    void Update()
    {
        if (wasConnected != SocialManager.IsFacebookAuthenticated)
        {  
            wasConnected = SocialManager.IsFacebookAuthenticated;
            RefreshConnectionButton();
        }
    }
}
