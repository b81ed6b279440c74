/*
 * Adds checkboxes to the coach hook row, one per step of maxProgress, checked up to this cycle's
 * progress. A click starts the coach transition.
 */
using UnityEngine;

public class DraftPrepRowCoach : DraftPrepRow 
{
    [Header("Checkboxes")]
    public DraftPrepCheckboxes checkboxes;

    protected override void Refresh()
    {
        base.Refresh();

        if (m_draftHook != null)
        {
            int progresToDate = DraftManager.Instance.GetDraftHookProgressForThisCycle(m_draftHook.id);
            checkboxes.SetCompletion(progresToDate, m_draftHook.maxProgress);
        }
    }

    protected override void HandleClicked(SVButtonCallDelegate dispatchingComponent)
    {
        GUIFlowManager.Instance.ActivateStateTransition("CoachTransition");
    }
}
