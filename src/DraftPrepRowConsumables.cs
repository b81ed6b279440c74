/*
 * A click asks for a Facebook connect when not authenticated. Otherwise it opens the MFS dialog
 * for one randomly chosen boost item.
 */
using UnityEngine;

public class DraftPrepRowConsumables : DraftPrepRow
{
    protected override void HandleClicked(SVButtonCallDelegate dispatchingComponent)
    {
        if (!SocialManager.IsFacebookAuthenticated)
        {
            FBConnectDialog.ShowPopup();
        }
        else
        {
            string[] items = new string[]{ "energyBoost", "confidenceBoost", "healthPack"};
            
            // The integer Random.Range excludes its upper bound, so the index is 0, 1 or 2.
            int index = UnityEngine.Random.Range(0, items.Length);
            string itemID = items[index];
            
            MFSDialogManager.OpenMFS(
                MFSDialogManager.LoadDefaultSVDialogMFSPrefab(), 
                MFSSource.ScreenDraftPrep,
                itemID, null, "MFS_FB_Title");
        }
    }
}
