/*
 * Shows one draft slot as a card that flips from its back to its face as its controller's reveal
 * percent rises. SetData binds a DraftPlayerCellController and caches its player. It also
 * subscribes to the controller's change event, so every reveal or selection change triggers
 * Refresh. A click reaches the draft screen only after PerformFeatureSpecificActions has wired the
 * handler, and only while the controller reports the card as clickable.
 */
using UnityEngine;

public class DraftPlayerCell : UIDataRow
{
    [Header("Object Groups")]
    public GameObject hiddenGroup;
    public GameObject revealedGroup;
    public GameObject emptyGroup;
    public GameObject rotationGroup;

    [Header("UI Bindings")]
    public UILabel labelPlayerName;
    public UILabel labelPlayerPosition;
    public UILabel labelCardNumber;

    public PlayerImage playerImage;

    [Header("Button Script")]
    public SVButtonCallDelegate draftButton;

    [Header("Widgets and Sprites")]
    public UIWidget cellWidget;
    public UISprite highlightSprite;

    private DraftPlayerCellController m_draftPlayerCellController;
    private DraftPlayer m_draftPlayer;

    /// <summary>
    /// Reused across refreshes, and only its y angle is changed.
    /// </summary>
    private Vector3 m_cardRotation;

    /// <summary>
    /// Filled by PerformFeatureSpecificActions and raised with the bound controller, not the
    /// player.
    /// </summary>
    private event System.Action<DraftPlayerCellController> OnPlayerSelected;

    void Start()
    {
        m_cardRotation = Vector3.zero;
    }

    public void Awake()
    {
        onDataChanged += OnDataChangedHandler;
        draftButton.Clicked += OnDraftPlayerClicked;
    }

    public void OnDestroy()
    {
        onDataChanged -= OnDataChangedHandler;
        draftButton.Clicked -= OnDraftPlayerClicked;
        // Drops the controller subscription so the controller no longer calls Refresh on this
        // destroyed cell.
        UnregisterEvents();
    }

    private void OnDraftPlayerClicked(SVButtonCallDelegate caller)
    {
        // A null player marks an empty slot, and empty slots never raise a selection.
        if (m_draftPlayer != null && m_draftPlayerCellController.GetIsClickable())
        {
            if (OnPlayerSelected != null)
            {
                OnPlayerSelected(m_draftPlayerCellController);
            }
        }
    }

    /// <summary>
    /// Registers for notification events.
    /// </summary>
    private void RegisterEvents()
    {
        if (m_draftPlayerCellController != null)
        {
            m_draftPlayerCellController.OnDraftPlayerControllerChanged += Refresh;
        }
    }

    /// <summary>
    /// Deregisters from notification events.
    /// </summary>
    private void UnregisterEvents()
    {
        if (m_draftPlayerCellController != null)
        {
            m_draftPlayerCellController.OnDraftPlayerControllerChanged -= Refresh;
        }
    }

    public override void SetData(object draftPlayerObject)
    {
        if (draftPlayerObject != null)
        {
            // Detaches from the old controller before replacing it, so only the current controller
            // drives this cell. A null argument is ignored and keeps the existing binding.
            UnregisterEvents();

            m_draftPlayerCellController = draftPlayerObject as DraftPlayerCellController;

            if (m_draftPlayerCellController != null)
            {
                m_draftPlayer = m_draftPlayerCellController.GetDraftPlayer();
            }

            RegisterEvents();
            Refresh();
        }
    }

    public override void PerformFeatureSpecificActions(object metaData = null)
    {
        DraftScreenScript draftScreenScript = metaData as DraftScreenScript;
        if (draftScreenScript != null)
        {
            // Each call adds one more handler, so the screen's handler runs once for every call
            // made here.
            OnPlayerSelected += draftScreenScript.OnPlayerClicked;
        }
    }

    private void Refresh()
    {
        if (m_draftPlayerCellController != null)
        {
            float revealStartPercent = m_draftPlayerCellController.GetRevealPercent();

            float revealEndPercent = 1.0f - revealStartPercent;
            // Ease-out on the flip: rotation = 1 - (1 - reveal)^4. A reveal of 0 gives a 180
            // degree y angle, showing the back. A reveal of 0.5 gives 0.9375, which is 11.25
            // degrees. A reveal of 1 gives 0 degrees.
            float rotationPercent = 1.0f - Mathf.Pow(revealEndPercent, 4);

            m_cardRotation.y = 180.0f * (1.0f - rotationPercent);
            rotationGroup.transform.localEulerAngles = m_cardRotation;

            // The face shows once the angle drops to 90 degrees or less. That happens at a reveal
            // of about 0.159, because 1 - 0.5^(1/4) ≈ 0.159.
            bool isShowingFront = (rotationPercent >= 0.5f);

            // A slot without a player shows emptyGroup on its face instead of the player details.
            bool isActiveSlot = (m_draftPlayer == null);

            // Toggle Visibility of Groups
            hiddenGroup.SetActive(!isShowingFront);

            revealedGroup.SetActive(!isActiveSlot && isShowingFront);
            emptyGroup.SetActive(isActiveSlot && isShowingFront);

            // Labels are written only for filled slots; an empty slot keeps any old text, but
            // revealedGroup is hidden anyway.
            if (m_draftPlayer != null)
            {
                // Update Player Image
                playerImage.SetData(m_draftPlayer.PlayerId);

                // Update Info
                labelPlayerName.text = m_draftPlayer.FullNameAbbrev;
                labelPlayerPosition.text = m_draftPlayer.Position;
                labelCardNumber.text = m_draftPlayer.OverallPick.ToString();
            }

            // Selected adds the highlight, and Unselected dims the card to half alpha so the
            // chosen card stands out.
            switch (m_draftPlayerCellController.GetSelectionStatus())
            {
                case DraftPlayerCellController.SelectionStatus.Normal:
                    cellWidget.alpha = 1.0f;
                    highlightSprite.gameObject.SetActive(false);
                    break;
                case DraftPlayerCellController.SelectionStatus.Selected:
                    cellWidget.alpha = 1.0f;
                    highlightSprite.gameObject.SetActive(true);
                    break;
                case DraftPlayerCellController.SelectionStatus.Unselected:
                    cellWidget.alpha = 0.5f;
                    highlightSprite.gameObject.SetActive(false);
                    break;
            }
        }
    }
}
