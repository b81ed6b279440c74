/*
 * Resolves a conflict between the save data on this device and data linked to another user ID.
 * OpenDialog queues the dialog and calls SetData once it loads; SetData stores the other ID and
 * the mode, fills both info panels and wires up the buttons. Keeping the device data keeps the
 * current ID, and choosing the cloud data switches to the other ID. In reset mode a start-new-game
 * path is also offered. Each path goes through BlobConflictManager and then closes the dialog, and
 * the hardware back button is disabled so the user must pick one.
 */
using System;
using Wellezo.Zdk.ZLocalization;
using UnityEngine;


public class BlobConflictPopup : MonoBehaviour, IHardwareBackButtonHandler
{
	public BlobInfoComponent m_blobOnDevice ;
	public BlobInfoComponent m_blobInCloud ;
	public SVButtonCallDelegate m_buttonStartNewGame;
	public SVButtonCallDelegate m_buttonMoreInfo;
	public UILabel m_labelHeader;
	public UILabel m_labelDescription;

	private string m_otherUserId;
	private bool m_isResetMode;

	/// <summary>
	/// The dialog is queued rather than shown at once. SetData is applied only if the loaded object
	/// exists and carries this component.
	/// </summary>
	public static void OpenDialog(AssociatedBlobData myUserData, AssociatedBlobData otherUserData, bool showReset)
	{
		SVDialog prefab = SVUIManager.Instance.GetCustomDialogPrefab<BlobConflictPopup>();

		Action<GameObject> onLoad = (popup) =>
			{
				if(popup != null)
				{
					BlobConflictPopup component = popup.GetComponent<BlobConflictPopup>();
					if(component != null)
					{
						component.SetData(myUserData, otherUserData, showReset);
					}
				}
			};

		SVUIManager.Instance.QueueDialog(prefab, onLoad);
	}

	public void SetData(AssociatedBlobData myUserData, AssociatedBlobData otherUserData, bool showReset)
	{
		// ClickInCloud later passes the other ID to SwitchUserIDs, and every manager call receives
		// the reset flag.
		m_otherUserId = otherUserData.PlayerID;
		m_isResetMode = showReset;
		m_blobOnDevice.UseButton.Clicked += ClickOnDevice;
		m_blobInCloud.UseButton.Clicked += ClickInCloud;

		// The second argument marks which panel shows the on-device data.
		m_blobOnDevice.SetData(myUserData, true, showReset);
		m_blobInCloud.SetData(otherUserData, false, showReset);

		m_buttonStartNewGame.Clicked += ClickStartNewGame;

		// In reset mode the header and description are replaced. Otherwise the start-new-game
		// button is hidden and the prefab's own text remains.
		if (showReset)
		{
			m_labelHeader.text = ZLoc.T("Dialogs", "Blob_Disconnect_Header");
			m_labelDescription.text = ZLoc.T("Dialogs", "Blob_Disconnect_Description");
		}
		else
		{
			m_buttonStartNewGame.gameObject.SetActive(false);
		}

		m_buttonMoreInfo.Clicked += (button) => 
			{
				HelpContent.TryHelp("BlobConflictPopup");
			};

	}

	private void ClickOnDevice(SVButtonCallDelegate button)
	{
		// In reset mode, keeping the device data takes effect immediately; otherwise the user must
		// confirm first.
		if (m_isResetMode)
		{
			KeepUserID();
		}
		else
		{
			SVGenericMultifunctionDialog confirmDialog = SVGenericMultifunctionDialog.OpenLocalized("Blob_Confirm_Header", "Blob_Confirm_Body", "Blob_Confirm_Yes", "Blob_Confirm_Cancel");
			
			// Only the confirm button gets an action; the cancel slot is null.
			confirmDialog.SetButtonCallbacks(
				() =>
				{
					KeepUserID();
					confirmDialog.Close();
				},
				null);
			
			confirmDialog.ShowCloseButton = false;
			confirmDialog.HardwareBackButtonIndex = 1;
		}
	}

	private void KeepUserID()
	{
		BlobConflictManager.Instance.KeepCurrentUserId(m_isResetMode);
		CloseMe();
	}

	private void ClickInCloud(SVButtonCallDelegate button)
	{
		SVGenericMultifunctionDialog confirmDialog = SVGenericMultifunctionDialog.OpenLocalized("Blob_Confirm2_Header",
				"Blob_Confirm2_Body", "Blob_Confirm2_Yes", "Blob_Confirm2_Cancel");
			
		confirmDialog.SetButtonCallbacks(
			() =>
				{
					// The resetting message is shown before the ID switch is requested, and then
					// both this dialog and the confirmation are closed.
					PopUp_GenericScript.OpenDialog(ZLoc.T("Dialogs", "Blob_Resetting_Header"), ZLoc.T("Dialogs", "Blob_Resetting_Body"), false, null);
					BlobConflictManager.Instance.SwitchUserIDs(m_otherUserId, m_isResetMode);
					CloseMe();
					confirmDialog.Close();
				},
			null);
			
		confirmDialog.ShowCloseButton = false;
		confirmDialog.HardwareBackButtonIndex = 1;
	}

	private void ClickStartNewGame(SVButtonCallDelegate button)
	{
		SVGenericMultifunctionDialog confirmDialog = SVGenericMultifunctionDialog.OpenLocalized("Blob_StartNewGame_Header", "Blob_StartNewGame_Body", "Blob_StartNewGame_Yes", "Blob_StartNewGame_Cancel");
		confirmDialog.SetButtonCallbacks(
			() =>
				{
					StartNewGame();
					confirmDialog.Close();
				},
			null);
		confirmDialog.ShowCloseButton = false;
		confirmDialog.HardwareBackButtonIndex = 1;
	}

	private void StartNewGame()
	{
		BlobConflictManager.Instance.StartNewGame();
		CloseMe();
	}

	private void CloseMe()
	{
		// Closing goes through the SVDialog on the same object; if there is none, nothing happens.
		SVDialog dialog = GetComponent<SVDialog>();
		if (dialog != null)
		{
			dialog.CloseDialog(false);
		}

	}

	public void OnHardwareBackButtonPressed(ref BackButtonFlags flags)
	{
		// Clearing this flag stops the back button from dismissing the dialog.
		flags.BackButtonEnabled = false;
	}

}
