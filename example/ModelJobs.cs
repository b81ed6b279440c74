/*
 * Prints the logged-in user's names and legacy level. When the team manager holds a team, it then
 * prints the team's header line with record, season, week and overall rating, one aligned line per
 * player, and one line per league team from the proto data.
 */
using System;
using UnityEngine;

// The model jobs: the user's team from the log-in reply, the league's teams from the proto data.
public static class ModelJobs
{
	[Job("team", "print the user, the user's team and its players (log-in reply) and the league's teams (proto data)")]
	public static void Team()
	{
		UserData user = UserManager.Instance.GetUserData();
		NFLTeam team = TeamManager.Instance.GetNFLTeam();
		Console.WriteLine("User: " + user.UserName + " (" + user.UserFirstName + " " + user.UserLastName + "), legacy level " + user.UserLegacyLevel);
		// A null team ends the job before both the player list and the league list, so the league
		// teams are printed only when a team exists.
		if (team == null)
		{
			Console.WriteLine("No team in the log-in reply");
			return;
		}
		Console.WriteLine("Team: " + team.protoTeam.city + " " + team.Name + " (" + team.TeamId + "), record " + LeagueManager.Instance.RecordToString(team.TeamId)
			+ ", season " + LeagueManager.Instance.CurrentSeason + " week " + LeagueManager.Instance.CurrentWeek + ", OVR " + team.TeamOvr.ToString("0.00"));
		// PadRight widths keep the columns lined up; a longer value is not cut and pushes the
		// later columns to the right.
		foreach (NFLPlayer player in team.GetPlayerList())
		{
			Console.WriteLine("  " + player.UserPlayerId.PadRight(6) + player.Position.PadRight(4) + player.FullName.PadRight(14) + " OVR " + player.Ovr.ToString("0.00")
				+ " " + NFLPlayer.GetOvrColorString(player.Ovr).PadRight(7) + " intensity " + (TrainingIntensity)player.trainingIntensity);
		}
		Console.WriteLine("League teams:");
		foreach (ProtoTeam proto in TeamManager.Instance.GetAllTeams())
		{
			Console.WriteLine("  " + proto.teamId.PadRight(4) + (proto.city + " " + proto.name).PadRight(24) + proto.conference + " " + proto.division);
		}
	}
}
