/*
 * Each static opener loads a dialog prefab, opens or queues it through SVUIManager, and passes the
 * new object's PopupInstance a dictionary built by Texts, which Init copies into the labels. The
 * OK and X buttons are wired once in Awake and read m_data only when clicked, so their callbacks
 * come from the last Init. A back key press never closes the popup; it only runs the callbacks set
 * through SetBackButtonCallbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The generic popup (a title, a body, OK and X buttons) and the wait spinner. A button runs its
/// callback and then closes the popup; a back key press runs the back callbacks.
/// </summary>
[RequireComponent(typeof(SVDialog))]
public class PopupInstance : MonoBehaviour, IHardwareBackButtonHandler
{
	public delegate void Callback(PopupInstance popup);

	public const string SmallGenericPath = "UIPrefabFolder/Popups/SmallGenericPopup";
	public const string SmallGenericNoButtonPath = "UIPrefabFolder/Popups/SmallGenericNoButtonPopup";
	public const string GenericSpinnerPath = "UIPrefabFolder/Popups/GenericSpinner";

	public UILabel titleLabel;
	public UILabel bodyLabel;
	public SVButtonCallDelegate okButton;
	public SVButtonCallDelegate closeButton;

	private PopupData m_data;
	private Action[] m_backCallbacks;

	/// <summary>
	/// Subscribing here rather than in Init keeps a repeated Init from adding a second handler. A
	/// click before any Init finds m_data null and only closes the popup.
	/// </summary>
	private void Awake()
	{
		if (okButton != null)
		{
			okButton.Clicked += OnOkClicked;
		}
		if (closeButton != null)
		{
			closeButton.Clicked += OnCloseClicked;
		}
	}

	public void Init(Dictionary<string, string> dict, Callback onConfirm, Callback onClose, bool showXButton)
	{
		Init(new PopupData(dict, onConfirm, onClose, showXButton));
	}

	public void Init(PopupData data)
	{
		m_data = data;
		string text;
		// A null dict or a missing key leaves that label's prefab text in place.
		if (data.dict != null && titleLabel != null && data.dict.TryGetValue("title", out text))
		{
			titleLabel.text = text;
		}
		if (data.dict != null && bodyLabel != null && data.dict.TryGetValue("body", out text))
		{
			bodyLabel.text = text;
		}
		if (closeButton != null)
		{
			// The spinner and the no-button popup pass false, so their X button is hidden.
			closeButton.gameObject.SetActive(data.m_ShowXButton);
		}
	}

	public void SetBackButtonCallbacks(Action[] callbacks)
	{
		m_backCallbacks = callbacks;
	}

	/// <summary>
	/// The flags are left as they are. With no callbacks set, the press does nothing.
	/// </summary>
	public void OnHardwareBackButtonPressed(ref BackButtonFlags flags)
	{
		if (m_backCallbacks != null)
		{
			foreach (Action callback in m_backCallbacks)
			{
				callback();
			}
		}
	}

	/// <summary>
	/// Queued behind the dialogs already waiting; the stat tag names the popup in analytics.
	/// </summary>
	public static void QueueSmallGeneric(string title, string body, string statTag, Callback onConfirm, Callback onClose)
	{
		// Init runs inside the lambda handed to QueueDialog, on the GameObject that QueueDialog
		// supplies, so no label is set at queue time.
		SVUIManager.Instance.QueueDialog(SVAssetManager.Load<SVDialog>(SmallGenericPath),
			(GameObject go) => go.GetComponent<PopupInstance>().Init(Texts(title, body), onConfirm, onClose, true));
	}

	public static GameObject OpenSmallGenericNoButton(string title, string body, string statTag)
	{
		GameObject go = SVUIManager.Instance.OpenDialog(SVAssetManager.Load<SVDialog>(SmallGenericNoButtonPath));
		go.GetComponent<PopupInstance>().Init(Texts(title, body), null, null, false);
		return go;
	}

	public static GameObject OpenGenericSpinner(string text)
	{
		GameObject go = SVUIManager.Instance.OpenDialog(SVAssetManager.Load<SVDialog>(GenericSpinnerPath));
		go.GetComponent<PopupInstance>().Init(Texts(null, text), null, null, false);
		return go;
	}

	public static void HideSpinner(GameObject spinner)
	{
		SVUIManager.Instance.CloseDialog(spinner, true);
	}

	private static Dictionary<string, string> Texts(string title, string body)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		// A null title adds no key, so the spinner keeps its prefab title. The body key is always
		// written, even with a null value.
		if (title != null)
		{
			dict["title"] = title;
		}
		dict["body"] = body;
		return dict;
	}

	private void OnOkClicked(SVButtonCallDelegate button)
	{
		Finish(m_data != null ? m_data.OnConfirm : null);
	}

	private void OnCloseClicked(SVButtonCallDelegate button)
	{
		Finish(m_data != null ? m_data.OnClose : null);
	}

	/// <summary>
	/// The callback runs before the close, so it still gets this live popup. Either callback may be
	/// null, and the popup closes anyway.
	/// </summary>
	private void Finish(Callback callback)
	{
		if (callback != null)
		{
			callback(this);
		}
		SVUIManager.Instance.CloseDialog(gameObject, false);
	}
}
