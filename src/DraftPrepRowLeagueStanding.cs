/*
 * Row about the previous league standing, read from an inventory flag. Its instruction and points
 * text come from localisation keys built from the hook id and that flag.
 */
using UnityEngine;

public class DraftPrepRowLeagueStanding : DraftPrepRow
{
    private const string kFlagName = "league_standing_previous";
    /// <summary>
    /// The row is hidden when the flag equals this value.
    /// </summary>
    private const int kWonSuperbowlFlag = 5;

    public override bool ShouldShow()
    {
        int hookProgress = 0;
        if (m_draftHook != null)
        {
            hookProgress = DraftManager.Instance.GetDraftHookProgress(m_draftHook.id);
        }

        // The row stays hidden until the hook has some progress.
        if (hookProgress == 0)
        {
            return false;
        }

        int flag = InventoryHelper.GetFlag(kFlagName);
        return flag != kWonSuperbowlFlag ;
    }

    protected override void Refresh()
    {
        base.Refresh();

        if (m_draftHook != null)
        {
            int flag = InventoryHelper.GetFlag(kFlagName);
            // For example, a hook id "H" and flag 3 give the keys "H_3" and "H_3_points". These
            // overwrite the labels the base just set, without the base's null checks.
            string id = string.Format("{0}_{1}", m_draftHook.id, flag);
            string idPoints = string.Format("{0}_{1}_points", m_draftHook.id, flag);

            labelBigInstructions.text = Wellezo.Zdk.ZLocalization.ZLoc.T ("NFLScreen", id);
            labelPointsGained.text = Wellezo.Zdk.ZLocalization.ZLoc.T ("NFLScreen", idPoints);
        }
    }
}
