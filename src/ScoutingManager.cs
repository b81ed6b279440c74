using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scouting: whether the feature is on for the user and the matches the user asked to be reminded
/// of (their unique keys), from the user blob's part.
/// </summary>
public class ScoutingManager : MonoBehaviour, IUserBlobCallbacks2
{
	public static ScoutingManager Instance { get; private set; }

	private List<string> m_matchReminders = new List<string>();

	public bool IsFeatureEnabled { get; private set; }

	private void Awake()
	{
		Instance = this;
		SVGameManager.Instance.RegisterComponentForUserBlob(this);
	}

	public List<string> GetMatchReminders()
	{
		return m_matchReminders;
	}

	public void RestoreFromBlobData(Dictionary<string, object> membersAndValues)
	{
		IsFeatureEnabled = membersAndValues.GetOrDefault("enabled", false);
		m_matchReminders = membersAndValues.GetList<string>("matchReminders") ?? new List<string>();
	}
}
