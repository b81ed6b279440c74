// Post-match stats: a recap from the server stand-in played into a match, and the player stats screen built on it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class StatsJobs
{
	public static readonly string[] Categories = { "Passing", "Rushing", "Receiving", "Kicking", "Punting", "KickReturns", "PuntReturns", "Defense" };

	/// <summary>
	/// The match of a recap reply (MatchService.GetMatchRecap -> match), its events played; null without one.
	/// </summary>
	public static GameSimMatch FetchMatch(string matchId)
	{
		Dictionary<string, object> match = null;
		bool replied = false;
		MatchService.GetMatchRecap(SVGameManager.PlayerID.ToString(), matchId, result =>
		{
			match = result == null ? null : result.GetDictionary(MatchService.kResponseMatch);
			replied = true;
		});
		Host.RunUntil(() => replied);
		return match == null ? null : new GameSimMatch(match);
	}

	/// <summary>
	/// The stats screen as its prefab holds it (team buttons with a sprite, a button and a name label;
	/// a header per category; one row of five labels under the scroll view), the buttons' clicks wired
	/// to it as the editor does, then Initialize(match) and a refresh, as its caller does.
	/// </summary>
	public static PlayerStatsUI StatsScreen(GameSimMatch match)
	{
		PlayerStatsUI screen = ScreenBuilder.Build<PlayerStatsUI>(s =>
		{
			foreach (Transform button in new[] { s.awayButton, s.homeButton })
			{
				button.gameObject.AddComponent<UISprite>();
				button.gameObject.AddComponent<UIButton>();
				button.gameObject.AddComponent<SVButtonCallDelegate>();
				ScreenBuilder.Child<UILabel>(button, "name");
			}
			s.headers = Categories.Select(c => Row(s, c, 0)).ToArray();
			s.headers[0].transform.localPosition = new Vector3(s.startX, s.startY, 0f);
			s.rows = new[] { Row(s, "Row 0", 5) };
		});
		screen.awayButton.GetComponent<SVButtonCallDelegate>().Clicked += b => screen.LeftButtonClicked();
		screen.homeButton.GetComponent<SVButtonCallDelegate>().Clicked += b => screen.RightButtonClicked();
		screen.Initialize(match);
		screen.SetRefreshRequired(true);
		return screen;
	}

	private static PlayerStatsRow Row(PlayerStatsUI screen, string name, int labels)
	{
		PlayerStatsRow row = ScreenBuilder.Child<PlayerStatsRow>(screen.teamStatsScrollView, name);
		row.gameObject.AddComponent<UISprite>();
		row.labels = Enumerable.Range(0, labels).Select(i => ScreenBuilder.Child<UILabel>(row, "label" + i)).ToArray();
		return row;
	}

	/// <summary>
	/// Whether the screen has laid out its rows: header 1 then sits below the first category.
	/// </summary>
	public static bool Filled(PlayerStatsUI screen)
	{
		return screen.headers[1].transform.localPosition.y != 0f;
	}

	/// <summary>
	/// The screen top to bottom: "y [Header]" or "y name | values (row1|row2)"; rows pushed back are hidden.
	/// </summary>
	public static List<string> Lines(PlayerStatsUI screen)
	{
		IEnumerable<PlayerStatsRow> shown = screen.headers.Concat(screen.rows.Where(r => r.transform.localPosition.z == 0f));
		return shown.OrderByDescending(r => r.transform.localPosition.y).Select(r => r.transform.localPosition.y + " " + (r.labels.Length == 0
			? "[" + r.name + "]"
			: string.Join(" | ", r.labels.Select(l => l.text)) + (r.GetComponent<UIWidget>().color == screen.row1Color ? " (row1)" : " (row2)"))).ToList();
	}

	private static void Print(PlayerStatsUI screen)
	{
		foreach (Transform button in new[] { screen.awayButton, screen.homeButton })
		{
			Console.WriteLine(button.name + ": " + button.GetComponentInChildren<UILabel>().text + " sprite=" + button.GetComponent<UISprite>().spriteName);
		}
		Console.WriteLine("headers " + screen.headers[0].GetComponent<UISprite>().color + ", away " + screen.awayColor + ", home " + screen.homeColor);
		Console.WriteLine(string.Join("\n", Lines(screen)));
	}

	[Job("player-stats", "Post-match player stats: a recap from the server played into a match; the away team's rows, then a click on home; the headers in the side's colour, also on a screen opened on the home side")]
	public static void PlayerStatsJob()
	{
		GameSimMatch match = FetchMatch("match_1");
		PlayerStatsUI screen = StatsScreen(match);
		Host.RunUntil(() => Filled(screen));
		Print(screen);
		Console.WriteLine("-- click " + screen.homeButton.name);
		ScreenBuilder.Click(screen.homeButton);
		Print(screen);
		Console.WriteLine("-- a screen opened on the home side");
		screen = StatsScreen(match);
		screen.displayAway = false;
		Host.RunUntil(() => Filled(screen));
		Print(screen);
	}
}
