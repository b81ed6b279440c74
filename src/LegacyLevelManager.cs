using UnityEngine;

/// <summary>
/// The coach's legacy XP and the level it gives (the user's UserData.UserLegacyLevel): one level
/// per "legacyXPPerLevel" XP (a proto setting), from level 1.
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
		UserManager.Instance.GetUserData().UserLegacyLevel = 1 + xp / Mathf.Max(1, (int)SVProtoDatabase.GetSetting("legacyXPPerLevel"));
	}

	/// <summary>The level a legacy badge shows for a legacy level.</summary>
	public int GetLegacyLevel(int level)
	{
		return level;
	}
}
