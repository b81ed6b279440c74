/*
 * Holds the state of one draft card, shared between the draft screen logic and the DraftPlayerCell
 * bound to it. The state is the player (null for an empty slot), the reveal percent, the display
 * index and the selection status. Both setters raise OnDraftPlayerControllerChanged so that a
 * bound cell redraws.
 */
using UnityEngine;

public class DraftPlayerCellController
{
    public enum SelectionStatus 
    {
        Normal,
        Selected,
        Unselected
    }
    
    private DraftPlayer m_draftPlayer;
    /// <summary>
    /// Starts at 0, so a new card begins face down.
    /// </summary>
    private float m_revealPercent;
    private int m_displayIndex;
    /// <summary>
    /// Starts as Normal, the first enum member.
    /// </summary>
    private SelectionStatus m_selectionStatus;

    public event System.Action OnDraftPlayerControllerChanged;

    public DraftPlayerCellController(DraftPlayer draftPlayer, int displayIndex)
    {
        m_draftPlayer = draftPlayer;
        m_displayIndex = displayIndex;
    }

    private void RaiseOnDraftPlayerControllerChanged()
    {
        if (OnDraftPlayerControllerChanged != null)
        {
            OnDraftPlayerControllerChanged();
        }
    }

    public SelectionStatus GetSelectionStatus()
    {
        return m_selectionStatus;
    }

    public int GetDisplayIndex()
    {
        return m_displayIndex;
    }

    public DraftPlayer GetDraftPlayer()
    {
        return m_draftPlayer;
    }

    public float GetRevealPercent()
    {
        return m_revealPercent;
    }

    public bool GetIsFullyRevealed()
    {
        return m_revealPercent >= 1.0f;
    }

    public bool GetIsClickable()
    {
        // A card is clickable only when fully revealed (1 or more) and before any selection has
        // been made.
        return GetIsFullyRevealed() && (m_selectionStatus == SelectionStatus.Normal);
    }

    public void SetRevealPercent(float percent)
    {
        m_revealPercent = percent;
        RaiseOnDraftPlayerControllerChanged();
    }

    /// <summary>
    /// After this call the status is Selected only when the ids match, and Unselected otherwise,
    /// including for empty slots. Nothing here sets it back to Normal.
    /// </summary>
    public void SetPlayerIDSelected(string playerId)
    {
        if (m_draftPlayer != null)
        {
            if (playerId == m_draftPlayer.PlayerId)
            {
                m_selectionStatus = SelectionStatus.Selected;
            }
            else
            {
                m_selectionStatus = SelectionStatus.Unselected;
            }
        }
        else
        {
            m_selectionStatus = SelectionStatus.Unselected;
        }

        RaiseOnDraftPlayerControllerChanged();
    }
}
