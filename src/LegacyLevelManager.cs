using UnityEngine;

/// <summary>
/// The coach's legacy XP and the level it gives: one level per "legacyXPPerLevel" XP (a proto
/// setting), from level 1.
/// </summary>
public class LegacyLevelManager : MonoBehaviour
{
	public static LegacyLevelManager Instance { get; private set; }

	public int XP { get; private set; }

	private void Awake()
	{
		Instance = this;
	}

	public void SetXP(int xp)
	{
		XP = xp;
	}

	public int GetLegacyLevel(int xp)
	{
		int perLevel = Mathf.Max(1, (int)SVProtoDatabase.GetSetting("legacyXPPerLevel"));
		return 1 + xp / perLevel;
	}
}
