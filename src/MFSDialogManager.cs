using System.Collections.Generic;
using UnityEngine;
using Wellezo.Zdk;
using Wellezo.Zdk.ZLocalization;

/// <summary>
/// Opens the multi-friend selector: a dialog titled from the Dialogs strings, and the request to the
/// social service for the item the friends are asked for.
/// </summary>
public static class MFSDialogManager
{
	public const string DefaultPrefabPath = "UIPrefabFolder/Popups/MFSDialog";

	public static SVDialog LoadDefaultSVDialogMFSPrefab()
	{
		return SVAssetManager.Load<SVDialog>(DefaultPrefabPath);
	}

	public static void OpenMFS(SVDialog prefab, MFSSource source, string item, object data, string titleKey)
	{
		SVUIManager.Instance.QueueDialog(prefab, delegate (GameObject dialog)
		{
			UILabel title = dialog.GetComponentInChildren<UILabel>();
			if (title != null)
			{
				title.text = ZLoc.T("Dialogs", titleKey);
			}
		});
		DapiClientV2.Singleton.CallImmediate("social.requestFriends", new Dictionary<string, object> { { "source", source.ToString() }, { "item", item } }, null);
	}
}
