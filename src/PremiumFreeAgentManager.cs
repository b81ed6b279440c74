/*
 * Registering in Awake lets the game manager hand this object the user blob. RestoreFromBlobData
 * then builds one PremiumFreeAgentScout per "scouts" entry.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The user's premium free agent slots, from the user blob's part ("scouts").
/// </summary>
public class PremiumFreeAgentManager : MonoBehaviour, IUserBlobCallbacks2
{
	public static PremiumFreeAgentManager Instance { get; private set; }

	private List<PremiumFreeAgentScout> m_scouts = new List<PremiumFreeAgentScout>();

	private void Awake()
	{
		Instance = this;
		SVGameManager.Instance.RegisterComponentForUserBlob(this);
	}

	public List<PremiumFreeAgentScout> GetScoutList()
	{
		return m_scouts;
	}

	public void RestoreFromBlobData(Dictionary<string, object> membersAndValues)
	{
		List<Dictionary<string, object>> scouts = membersAndValues.GetList<Dictionary<string, object>>("scouts");
		// The list is replaced rather than refilled, so a list taken earlier from GetScoutList
		// keeps the old slots. A missing key leaves no slots.
		m_scouts = scouts != null ? scouts.ConvertAll(s => new PremiumFreeAgentScout(s)) : new List<PremiumFreeAgentScout>();
	}
}
