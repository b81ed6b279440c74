/*
 * A click shows the Facebook connect popup when not authenticated. Otherwise it opens the MFS
 * dialog for "invite" from the draft-prep screen.
 */
using UnityEngine;

public class DraftPrepRowInvite : DraftPrepRow
{
    protected override void HandleClicked(SVButtonCallDelegate dispatchingComponent)
    {
        if (!SocialManager.IsFacebookAuthenticated)
        {
            FBConnectDialog.ShowPopup();
        }
        else
        {
            MFSDialogManager.OpenMFS(
                MFSDialogManager.LoadDefaultSVDialogMFSPrefab(), 
                MFSSource.ScreenDraftPrep,
                "invite",
                null, "MFS_FB_Title");
        }
    }
}
