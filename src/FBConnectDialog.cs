using UnityEngine;

/// <summary>
/// The popup asking the player to connect to Facebook.
/// </summary>
public class FBConnectDialog : MonoBehaviour
{
	public static void ShowPopup()
	{
		SVUIManager.Instance.QueueDialog(SVUIManager.Instance.GetCustomDialogPrefab<FBConnectDialog>());
	}
}
