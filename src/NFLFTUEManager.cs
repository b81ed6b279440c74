using UnityEngine;

/// <summary>
/// The first-time tutorial: until the user completes it, the game runs on its rails.
/// </summary>
public class NFLFTUEManager : MonoBehaviour
{
	public static NFLFTUEManager Instance { get; private set; }

	private bool m_complete;

	private void Awake()
	{
		Instance = this;
	}

	public bool IsFTUEComplete()
	{
		return m_complete;
	}

	public bool IsFTUEOnRails()
	{
		return !m_complete;
	}

	public void SetComplete(bool complete)
	{
		m_complete = complete;
	}
}
