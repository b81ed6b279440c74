/*
 * Reads the league block of a server reply into public fields, merged standings and a replaced
 * schedule, which the lookup methods then search. Each field keeps its previous value when its key
 * is absent, so a partial reply changes only what it names. SetWeek raises the static
 * UpdateWeekEvent, but UpdateFromResult sets CurrentWeek without raising it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The user's league: season and week, their lengths and start times, the schedule and the
/// standings (wins, losses, ties and OVR per team), from a server reply's "features"."league".
/// </summary>
public class LeagueManager : MonoBehaviour
{
	/// <summary>
	/// Static, so a listener stays subscribed whichever instance is current; in this class only
	/// SetWeek raises it.
	/// </summary>
	public static event Action UpdateWeekEvent;

	public static LeagueManager Instance { get; private set; }

	public int CurrentSeason;
	public int CurrentWeek;
	public int WeeksInSeason;
	public int WeeksInOffSeason;
	public int SeasonLength;
	public int PostSeasonLength;
	public int DaysPerSeason;
	public int LeagueLevel;
	public int SkillMin;
	public long WeekLength;
	public long CurrentSeasonStartTimestamp;
	public long NextSeasonStartTimestamp;
	public long PostSeasonStartTimestamp;

	/// <summary>
	/// Replaced as a whole by each reply that carries a schedule.
	/// </summary>
	private List<ScheduleEntry> m_schedule = new List<ScheduleEntry>();
	/// <summary>
	/// Keyed by team id; each value is read as a dictionary with wins, losses, ties and ovr by
	/// RecordToString and GetOVRByTeamId.
	/// </summary>
	private Dictionary<string, object> m_standings = new Dictionary<string, object>();

	private void Awake()
	{
		Instance = this;
	}

	public void UpdateFromResult(Dictionary<string, object> result)
	{
		Dictionary<string, object> league = result.GetDictionary("features").GetDictionary("league");
		if (league == null)
		{
			// With no league block the fields, standings and schedule all stay as they were.
			return;
		}
		CurrentSeason = league.GetOrDefault("season", CurrentSeason);
		CurrentWeek = league.GetOrDefault("week", CurrentWeek);
		WeeksInSeason = league.GetOrDefault("weeksInSeason", WeeksInSeason);
		WeeksInOffSeason = league.GetOrDefault("weeksInOffSeason", WeeksInOffSeason);
		SeasonLength = league.GetOrDefault("seasonLength", SeasonLength);
		PostSeasonLength = league.GetOrDefault("postSeasonLength", PostSeasonLength);
		DaysPerSeason = league.GetOrDefault("daysPerSeason", DaysPerSeason);
		LeagueLevel = league.GetOrDefault("leagueLevel", LeagueLevel);
		SkillMin = league.GetOrDefault("skillMin", SkillMin);
		WeekLength = league.GetOrDefault("weekLength", WeekLength);
		// The server's times, moved onto this device's clock, which the callers compare them with.
		CurrentSeasonStartTimestamp = ClientTime(league, "seasonStart", CurrentSeasonStartTimestamp);
		NextSeasonStartTimestamp = ClientTime(league, "nextSeasonStart", NextSeasonStartTimestamp);
		PostSeasonStartTimestamp = ClientTime(league, "postSeasonStart", PostSeasonStartTimestamp);
		// Merges rather than replaces, so teams missing from this reply keep their earlier
		// records.
		UpdateStandings(league.GetDictionary("standings"));
		List<Dictionary<string, object>> schedule = league.GetList<Dictionary<string, object>>("schedule");
		// An absent schedule keeps the old list; a present one, even an empty one, replaces it.
		if (schedule != null)
		{
			m_schedule = schedule.ConvertAll(ToScheduleEntry);
		}
	}

	/// <summary>Takes new standings per team; teams not named keep theirs.</summary>
	public void UpdateStandings(Dictionary<string, object> standings)
	{
		if (standings != null)
		{
			foreach (KeyValuePair<string, object> team in standings)
			{
				// Overwrites the named team's whole record, not single counts.
				m_standings[team.Key] = team.Value;
			}
		}
	}

	/// <summary>Moves the league to the week and tells the listeners.</summary>
	public void SetWeek(int week)
	{
		CurrentWeek = week;
		// Skips the call when nobody listens, since invoking a null event would throw.
		if (UpdateWeekEvent != null)
		{
			UpdateWeekEvent();
		}
	}

	public List<ScheduleEntry> GetMatchesForTeam(string teamId)
	{
		// Matches the team id on either side, so both home and away games are returned.
		return m_schedule.FindAll(entry => IsTeam(entry.homeTeam, teamId) || IsTeam(entry.awayTeam, teamId));
	}

	public ScheduleEntry GetMatchForWeek(string teamId, int week)
	{
		// Gives the first entry for that week, or the default value when the team has no game that
		// week.
		return GetMatchesForTeam(teamId).Find(entry => entry.weekNumber == week);
	}

	public ScheduleEntry GetMatchByUniqueKey(string uniqueKey)
	{
		return m_schedule.Find(entry => entry.UniqueKey == uniqueKey);
	}

	/// <summary>"W-L", or "W-L-T" when the team has ties; "0-0" for a team without standings.</summary>
	public string RecordToString(string teamId)
	{
		// Example: wins 5, losses 3, ties 1 gives "5-3-1"; with ties 0 it gives "5-3".
		Dictionary<string, object> record = m_standings.GetDictionary(teamId) ?? new Dictionary<string, object>();
		int ties = record.GetOrDefault("ties", 0);
		string text = record.GetOrDefault("wins", 0) + "-" + record.GetOrDefault("losses", 0);
		return ties > 0 ? text + "-" + ties : text;
	}

	public float GetOVRByTeamId(string teamId)
	{
		// Gives 0 when the team or its ovr entry is missing.
		return (m_standings.GetDictionary(teamId) ?? new Dictionary<string, object>()).GetOrDefault("ovr", 0f);
	}

	private static bool IsTeam(ProtoTeam team, string teamId)
	{
		return team != null && team.teamId == teamId;
	}

	private static ScheduleEntry ToScheduleEntry(Dictionary<string, object> data)
	{
		ScheduleEntry entry = new ScheduleEntry();
		entry.weekNumber = data.GetOrDefault("week", 0);
		entry.isByeWeek = data.GetOrDefault("bye", false);
		entry.isTBDWeek = data.GetOrDefault("tbd", false);
		entry.timestamp = ClientTime(data, "time", 0L);
		// A missing home or away id becomes an empty string, which FindTeam turns into a
		// placeholder team.
		entry.homeTeam = FindTeam(data.GetOrDefault("home", string.Empty));
		entry.awayTeam = FindTeam(data.GetOrDefault("away", string.Empty));
		return entry;
	}

	private static ProtoTeam FindTeam(string teamId)
	{
		// An unknown id gets a placeholder ProtoTeam holding only that id, so IsTeam can still
		// match the entry by id.
		ProtoTeam team = TeamManager.Instance.GetProtoTeamById(teamId);
		if (team == null)
		{
			team = new ProtoTeam();
			team.teamId = teamId;
		}
		return team;
	}

	private static long ClientTime(Dictionary<string, object> data, string key, long current)
	{
		// Converts only a key that is present; otherwise it returns the caller's current value,
		// which is 0 for schedule entries.
		return data.ContainsKey(key) ? SVTime.ConvertServerTimeToClientTime(data.GetOrDefault(key, 0L)) : current;
	}
}
