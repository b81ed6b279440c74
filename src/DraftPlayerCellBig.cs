/*
 * Shows a drafted player's pick, round, name, position, college and portrait. SetData takes a
 * DraftPlayer directly. A click passes that player to the draft screen's OnPlayerDrafted once
 * PerformFeatureSpecificActions has wired the handler.
 */
using UnityEngine;

public class DraftPlayerCellBig : UIDataRow
{
    [Header("UI Bindings")]
    public UILabel labelPickNumber;
    public UILabel labelRoundNumber;
    public UILabel labelPlayerPosition;
    public UILabel labelPlayerFName;
    public UILabel labelPlayerLName;
    public UILabel labelPlayerState;

    [Header("Player Image")]
    public PlayerImage playerImage;

    [Header("Button Script")]
    public SVButtonCallDelegate draftButton;

    private DraftPlayer m_draftPlayer;

    private event System.Action<DraftPlayer> OnPlayerSelected;

    public void Awake()
    {
        onDataChanged += OnDataChangedHandler;
        draftButton.Clicked += OnDraftPlayerClicked;
    }

    public void OnDestroy()
    {
        onDataChanged -= OnDataChangedHandler;
        draftButton.Clicked -= OnDraftPlayerClicked;
    }

    private void OnDraftPlayerClicked(SVButtonCallDelegate caller)
    {
        // Clicks are ignored until a player has been set.
        if (m_draftPlayer != null)
        {
            if (OnPlayerSelected != null)
            {
                OnPlayerSelected(m_draftPlayer);
            }
        }
    }

    public override void SetData(object draftPlayerObject)
    {
        if (draftPlayerObject != null)
        {
            // An object that is not a DraftPlayer becomes null here, and Refresh then leaves the
            // previous labels unchanged.
            m_draftPlayer = draftPlayerObject as DraftPlayer;
            Refresh();
        }
    }

    public override void PerformFeatureSpecificActions(object metaData = null)
    {
        DraftScreenScript draftScreenScript = metaData as DraftScreenScript;
        if (draftScreenScript != null)
        {
            OnPlayerSelected += draftScreenScript.OnPlayerDrafted;
        }
    }

    private void Refresh()
    {
        if (m_draftPlayer != null)
        {
            labelPickNumber.text = m_draftPlayer.OverallPick.ToString();

            // Assumes 32 picks per round. Pick 1 through 32 is round 1, pick 33 gives 32/32 + 1 =
            // 2, and pick 64 gives 63/32 + 1 = 2.
            int roundNumber = (m_draftPlayer.OverallPick - 1) / 32 + 1;
            labelRoundNumber.text = Wellezo.Zdk.ZLocalization.ZLoc.T2("NFLScreen","Draft_RoundNumber", "place",TextFormatter.Place(roundNumber));

            playerImage.SetData(m_draftPlayer.PlayerId);

            // Update Info
            labelPlayerFName.text = m_draftPlayer.FirstName;
            labelPlayerLName.text = m_draftPlayer.LastName;
            labelPlayerPosition.text = m_draftPlayer.Position;
            // The state label is filled from the player's College.
            labelPlayerState.text = m_draftPlayer.College;
        }
    }
}
