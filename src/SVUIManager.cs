using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows dialogs: queued ones one at a time, each when the one before it closes; opened ones at once
/// on top. The back key goes to the top dialog.
/// </summary>
public class SVUIManager : MonoBehaviour
{
	/// <summary>
	/// GetCustomDialogPrefab<T> loads the prefab named after the dialog's script from here.
	/// </summary>
	public const string CustomDialogFolder = "UIPrefabFolder/Popups/";

	private static SVUIManager s_instance;

	private readonly List<KeyValuePair<SVDialog, Action<GameObject>>> m_queue = new List<KeyValuePair<SVDialog, Action<GameObject>>>();
	private readonly List<SVDialog> m_open = new List<SVDialog>();
	private SVDialog m_queuedShowing;

	public static SVUIManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new GameObject("SVUIManager").AddComponent<SVUIManager>();
			}
			return s_instance;
		}
	}

	public SVDialog TopDialog
	{
		get
		{
			m_open.RemoveAll(d => d == null);
			return m_open.Count > 0 ? m_open[m_open.Count - 1] : null;
		}
	}

	public SVDialog GetCustomDialogPrefab<T>() where T : Component
	{
		return SVAssetManager.Load<SVDialog>(CustomDialogFolder + typeof(T).Name);
	}

	public void QueueDialog(SVDialog prefab, Action<GameObject> onLoad = null)
	{
		if (prefab == null)
		{
			Debug.LogWarning("SVUIManager: no dialog prefab to queue");
			return;
		}
		m_queue.Add(new KeyValuePair<SVDialog, Action<GameObject>>(prefab, onLoad));
		ShowNextQueued();
	}

	/// <summary>
	/// Builds the dialog now, over whatever is showing, then calls onLoad with it.
	/// </summary>
	public GameObject OpenDialog(SVDialog prefab, Action<GameObject> onLoad = null)
	{
		if (prefab == null)
		{
			Debug.LogWarning("SVUIManager: no dialog prefab to open");
			return null;
		}
		GameObject go = NGUITools.AddChild(gameObject, prefab.gameObject);
		m_open.Add(go.GetComponent<SVDialog>());
		if (onLoad != null)
		{
			onLoad(go);
		}
		return go;
	}

	public void CloseDialog(GameObject dialog, bool instant = false)
	{
		if (dialog == null)
		{
			return;
		}
		SVDialog svDialog = dialog.GetComponent<SVDialog>();
		if (svDialog != null)
		{
			svDialog.CloseDialog(instant);
		}
		else if (dialog == GUIFlowManager.Instance.CurrentScreen)
		{
			GUIFlowManager.Instance.ActivateStateTransition(GUIFlowManager.BackTransition);
		}
		else
		{
			Destroy(dialog);
		}
	}

	/// <summary>
	/// The dialogs showing and waiting, in order; waiting ones are their prefabs.
	/// </summary>
	public List<SVDialog> GetDialogQueueCopy()
	{
		m_open.RemoveAll(d => d == null);
		List<SVDialog> copy = new List<SVDialog>(m_open);
		foreach (KeyValuePair<SVDialog, Action<GameObject>> entry in m_queue)
		{
			copy.Add(entry.Key);
		}
		return copy;
	}

	/// <summary>
	/// The back key: the top dialog's scripts may disable it or keep the dialog open; with no
	/// dialog it goes back a screen.
	/// </summary>
	public void HandleBackButton()
	{
		SVDialog top = TopDialog;
		if (top == null)
		{
			GUIFlowManager.Instance.ActivateStateTransition(GUIFlowManager.BackTransition);
			return;
		}
		BackButtonFlags flags = new BackButtonFlags();
		flags.BackButtonEnabled = true;
		flags.CloseDialogInEngine = SVDialog.shouldCloseOnBackButton;
		foreach (MonoBehaviour behaviour in top.GetComponents<MonoBehaviour>())
		{
			IHardwareBackButtonHandler handler = behaviour as IHardwareBackButtonHandler;
			if (handler != null)
			{
				handler.OnHardwareBackButtonPressed(ref flags);
			}
		}
		if (flags.BackButtonEnabled && flags.CloseDialogInEngine)
		{
			top.CloseDialog(false);
		}
	}

	internal void OnDialogClosed(SVDialog dialog)
	{
		m_open.Remove(dialog);
		if (dialog == m_queuedShowing)
		{
			m_queuedShowing = null;
			ShowNextQueued();
		}
	}

	private void ShowNextQueued()
	{
		if (m_queuedShowing != null || m_queue.Count == 0)
		{
			return;
		}
		KeyValuePair<SVDialog, Action<GameObject>> next = m_queue[0];
		m_queue.RemoveAt(0);
		GameObject go = OpenDialog(next.Key);
		m_queuedShowing = go.GetComponent<SVDialog>();
		if (next.Value != null)
		{
			next.Value(go);
		}
	}
}
