using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves between the game's screens: a named transition opens its screen on a stack, hands it the
/// transition's metadata (IScreenInterface.TransitionUpdate) and raises StateChanged; "BackButton"
/// returns to the screen below. An info screen sits over the current one until hidden.
/// </summary>
public class GUIFlowManager : MonoBehaviour
{
	public enum TransitionMetadataType
	{
		NoMetadata,
		NFLPlayer,
		NFLPlayerList,
	}

	public const string BackTransition = "BackButton";

	/// <summary>
	/// Transition (or info screen) name to the prefab of the screen it opens; each area adds the
	/// transitions its buttons name.
	/// </summary>
	public static readonly Dictionary<string, string> Transitions = new Dictionary<string, string>()
	{
		{ "DraftPrepButton", "UIPrefabFolder/Screens/DraftPrepScreen" },
		{ "DraftButton", "UIPrefabFolder/Screens/DraftScreen" },
		{ "MiniCampButton", "UIPrefabFolder/Screens/MiniCampScreen" },
		{ "CoachTransition", "UIPrefabFolder/Screens/CoachScreen" },
		{ "ScoutingTransition", "UIPrefabFolder/Screens/ScoutingScreen" },
		{ "PLAYER_INFO", "UIPrefabFolder/Screens/PlayerInfoScreen" },
	};

	/// <summary>
	/// Raised with the state left and the state entered.
	/// </summary>
	public static event Action<string, string> StateChanged;

	private static GUIFlowManager s_instance;

	private readonly List<KeyValuePair<string, GameObject>> m_stack = new List<KeyValuePair<string, GameObject>>();
	private GameObject m_infoScreen;
	private string m_infoState;

	public static GUIFlowManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new GameObject("GUIFlowManager").AddComponent<GUIFlowManager>();
			}
			return s_instance;
		}
	}

	public string CurrentState
	{
		get
		{
			if (m_infoState != null)
			{
				return m_infoState;
			}
			return m_stack.Count > 0 ? m_stack[m_stack.Count - 1].Key : string.Empty;
		}
	}

	public GameObject CurrentScreen
	{
		get
		{
			if (m_infoState != null)
			{
				return m_infoScreen;
			}
			return m_stack.Count > 0 ? m_stack[m_stack.Count - 1].Value : null;
		}
	}

	public int StackCount
	{
		get { return m_stack.Count; }
	}

	public static void RaiseStateChanged(string from, string to)
	{
		Action<string, string> stateChanged = StateChanged;
		if (stateChanged != null)
		{
			stateChanged(from, to);
		}
	}

	/// <summary>
	/// Opens the transition's screen over the current one. A transition to the screen already on top
	/// hands it the new metadata without rebuilding it, unless forced.
	/// </summary>
	public void ActivateStateTransition(string transition, TransitionMetadataType metadataType = TransitionMetadataType.NoMetadata, object metadata = null, bool force = false)
	{
		string from = CurrentState;
		HideInfoScreen();
		if (transition == BackTransition)
		{
			if (m_stack.Count > 1)
			{
				Destroy(m_stack[m_stack.Count - 1].Value);
				m_stack.RemoveAt(m_stack.Count - 1);
				SetActive(CurrentScreen, true);
				SendTransitionUpdate(CurrentScreen, metadataType, metadata, null);
			}
		}
		else if (!force && m_stack.Count > 0 && CurrentState == transition)
		{
			SendTransitionUpdate(CurrentScreen, metadataType, metadata, null);
		}
		else
		{
			GameObject screen = OpenScreen(transition, metadataType, metadata, null);
			SetActive(CurrentScreen, false);
			m_stack.Add(new KeyValuePair<string, GameObject>(transition, screen));
		}
		RaiseStateChanged(from, CurrentState);
	}

	public void ShowInfoScreen(string screenName, TransitionMetadataType metadataType, object metadata, string substate)
	{
		string from = CurrentState;
		HideInfoScreen();
		m_infoScreen = OpenScreen(screenName, metadataType, metadata, substate);
		m_infoState = screenName;
		RaiseStateChanged(from, screenName);
	}

	public void HideInfoScreen()
	{
		if (m_infoState == null)
		{
			return;
		}
		string from = m_infoState;
		if (m_infoScreen != null)
		{
			Destroy(m_infoScreen);
		}
		m_infoScreen = null;
		m_infoState = null;
		RaiseStateChanged(from, CurrentState);
	}

	/// <summary>
	/// Drops every screen above the first, which shows again.
	/// </summary>
	public void ClearStackUntilOneItemLeft()
	{
		while (m_stack.Count > 1)
		{
			Destroy(m_stack[m_stack.Count - 1].Value);
			m_stack.RemoveAt(m_stack.Count - 1);
		}
		SetActive(CurrentScreen, true);
	}

	private GameObject OpenScreen(string name, TransitionMetadataType metadataType, object metadata, string substate)
	{
		string path;
		GameObject prefab = Transitions.TryGetValue(name, out path) ? SVAssetManager.Load<GameObject>(path) : null;
		if (prefab == null)
		{
			Debug.LogWarning("GUIFlowManager: no screen for " + name);
			return null;
		}
		GameObject screen = NGUITools.AddChild(gameObject, prefab);
		SendTransitionUpdate(screen, metadataType, metadata, substate);
		return screen;
	}

	private static void SendTransitionUpdate(GameObject screen, TransitionMetadataType metadataType, object metadata, string substate)
	{
		if (screen == null)
		{
			return;
		}
		foreach (MonoBehaviour behaviour in screen.GetComponents<MonoBehaviour>())
		{
			IScreenInterface target = behaviour as IScreenInterface;
			if (target != null)
			{
				target.TransitionUpdate(metadataType, metadata, substate);
			}
		}
	}

	private static void SetActive(GameObject screen, bool active)
	{
		if (screen != null)
		{
			screen.SetActive(active);
		}
	}
}
