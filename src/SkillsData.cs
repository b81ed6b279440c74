using System.Collections.Generic;

/// <summary>
/// A player's skill values (skill name to value) and the upgrade points he has not spent yet.
/// </summary>
public class SkillsData
{
	public Dictionary<string, int> skills = new Dictionary<string, int>();
	public int upgradePoints;

	public SkillsData()
	{
	}

	/// <summary>Reads "skills" and "upgradePoints" of a player's data.</summary>
	public SkillsData(Dictionary<string, object> playerData)
	{
		upgradePoints = playerData.GetOrDefault("upgradePoints", 0);
		Dictionary<string, object> values = playerData.GetDictionary("skills");
		if (values != null)
		{
			foreach (KeyValuePair<string, object> skill in values)
			{
				skills[skill.Key] = System.Convert.ToInt32(skill.Value);
			}
		}
	}
}
