/*
 * Scouting hook row that adds a progress bar and an "n of m" label from this cycle's progress. A
 * click starts the scouting transition.
 */
using UnityEngine;

public class DraftPrepRowScouting : DraftPrepRow
{
    [Header("Progress Bar")]
    public UISprite progressBarSprite;
    public UILabel progressBarLabel;

    protected override void Refresh()
    {
        base.Refresh();

        if (m_draftHook != null)
        {
            int progresToDate = DraftManager.Instance.GetDraftHookProgressForThisCycle(m_draftHook.id);
            // For example, 3 of 4 gives a fill of 0.75. A maxProgress of 0 yields Infinity or NaN
            // rather than throwing.
            float percentage = (float)progresToDate / (float)m_draftHook.maxProgress;
            progressBarSprite.fillAmount = percentage;
            progressBarLabel.text = Wellezo.Zdk.ZLocalization.ZLoc.T2("NFLScreen", "DraftPrep_Progress", "n",progresToDate.ToString(), "m",m_draftHook.maxProgress);
        }
    }

    protected override void HandleClicked(SVButtonCallDelegate dispatchingComponent)
    {
        GUIFlowManager.Instance.ActivateStateTransition("ScoutingTransition");
    }
}
