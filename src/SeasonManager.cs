using System.Collections.Generic;

/// <summary>
/// The weekly upkeep the server runs between weeks: the league moves to the new week and takes
/// the task's new standings.
/// </summary>
public class SeasonManager
{
	public static readonly SeasonManager Instance = new SeasonManager();

	public void ProcessUpkeep(int week, Dictionary<string, object> taskData)
	{
		LeagueManager.Instance.UpdateStandings(taskData.GetDictionary("standings"));
		LeagueManager.Instance.SetWeek(week);
	}
}
