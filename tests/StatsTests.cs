using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Wellezo.Zdk.ZMiniJSON;
using Xunit;

public class StatsTests
{
	[Fact]
	public void StatsEngineAddsUpPlaysByTeamAndPlayer()
	{
		GameSimMatch match = new GameSimMatch(new GameSimObject
		{
			HomeTeam = new ProtoTeam { teamId = "CIN" },
			AwayTeam = new ProtoTeam { teamId = "PIT" },
			HomeNFLTeam = new NFLTeam(new ProtoTeam { teamId = "CIN" }, null, null, null),
			AwayNFLTeam = new NFLTeam(new ProtoTeam { teamId = "PIT" }, null, null, null),
		});
		string events = @"[
			{""teamId"":1, ""type"":""pass"", ""down"":1, ""distance"":10, ""yards"":20, ""passerId"":""qb"", ""playerId"":""wr"", ""tacklerId"":""cb"", ""playTime"":6},
			{""teamId"":1, ""type"":""pass"", ""down"":3, ""distance"":15, ""yards"":20, ""passerId"":""qb"", ""playerId"":""te"", ""touchdown"":true},
			{""teamId"":1, ""type"":""sack"", ""down"":2, ""distance"":10, ""yards"":-7, ""passerId"":""qb"", ""defenderId"":""de""},
			{""teamId"":1, ""type"":""rush"", ""down"":1, ""distance"":10, ""yards"":5, ""playerId"":""rb"", ""playTime"":4},
			{""teamId"":2, ""type"":""punt"", ""down"":4, ""distance"":8, ""yardLine"":60, ""playerId"":""p"", ""kickDistance"":45, ""returnerId"":""pr"", ""returnYards"":3, ""tacklerId"":""gunner""},
			{""teamId"":2, ""type"":""fgmade"", ""down"":4, ""distance"":8, ""playerId"":""k"", ""kickDistance"":47},
			{""teamId"":2, ""type"":""interception"", ""down"":2, ""distance"":10, ""passerId"":""aqb"", ""playerId"":""awr"", ""defenderId"":""lb"", ""touchdown"":true}]";
		foreach (Dictionary<string, object> e in (List<object>)Json.Deserialize(events))
		{
			match.SimStats.ProcessSimEvent(ProtoMatchEvent.ParseFromDict(e));
		}
		SimStatsObject s = match.SimStats;

		// Offense: two 20-yard completions and a 7-yard sack make 33 passing yards; the passer has 40.
		Assert.Equal(33, s.GetTotalPassingYardsByTeam("CIN"));
		Assert.Equal(38, s.GetTotalYardsByTeam("CIN"));
		Assert.Equal(40, s.GetTotalPassingYardsByPlayerId("CIN", "qb"));
		Assert.Equal(2, s.GetTotalCompletePassesByPlayerId("CIN", "qb"));
		Assert.Equal(1, s.GetTotalPassingTouchdownsByPlayerId("CIN", "qb"));
		Assert.Equal(1, s.GetTotalReceptionTouchdownsByPlayerId("CIN", "te"));
		Assert.Equal(0, s.GetTotalPassingTouchdownsByPlayerId("CIN", "te")); // the passer's alone
		Assert.Equal(5, s.GetTotalRushingYardsByPlayerId("CIN", "rb"));
		Assert.Equal(10, s.GetTotalPossessionTimeByTeam("CIN"));

		// Downs: a third down converted; kicks are no conversion attempts.
		Assert.Equal(1, s.GetConversionCountByDownNumber("CIN", 3));
		Assert.Equal(2, s.GetConversionAttempts("CIN", 1));
		Assert.Equal(2, s.GetDownCountByDownNumber("PIT", 4));
		Assert.Equal(0, s.GetConversionAttempts("PIT", 4));

		// Kicks: a punt from 60 of 45 yards with a 3-yard return is inside the 20; the return is the other side's.
		Assert.Equal(1, s.GetTotalI20PuntsByPlayerId("PIT", "p"));
		Assert.Equal(3, s.GetTotalPuntReturnDistanceByPlayerId("CIN", "pr"));
		Assert.Equal(47, s.GetLongestFGByPlayerId("PIT", "k"));
		Assert.Equal(1, s.GetTotalKicksByPlayerId("PIT", "k"));

		// Defense: sacks, interceptions, return touchdowns and tackles count for the side that made them.
		Assert.Equal(1, s.GetEventCountByTypeAndOtherId<SackStatsEntry>("PIT", "de"));
		Assert.Equal(1, s.GetEventCountByTypeAndOtherId<InterceptionStatsEntry>("CIN", "lb"));
		Assert.Equal(1, s.GetTotalInterceptedPassesByPlayerId("PIT", "aqb"));
		Assert.Equal(0, s.GetTotalInterceptedPassesByPlayerId("PIT", "awr"));
		Assert.Equal(1, s.GetTotalDefenseTouchdownsByPlayerId("CIN", "lb"));
		Assert.Equal(1, s.GetTotalTacklesByPlayerId("PIT", "cb"));
		Assert.Equal(1, s.GetTotalTacklesByPlayerId("CIN", "gunner"));
	}

	[Fact]
	public void PlayerStatsScreenShowsEachTeamsRows()
	{
		TestGame.Start(Path.Combine(AppContext.BaseDirectory, "sample.json"));
		GameSimMatch match = StatsJobs.FetchMatch("match_1");
		PlayerStatsUI screen = StatsJobs.StatsScreen(match);
		Assert.True(TestGame.RunUntil(() => StatsJobs.Filled(screen)));
		Assert.Equal("match_1", TestGame.Request("match", "getMatchRecap").Params["matchId"]);

		// Away first: each category's rows under its header, sorted, striped; empty categories show no rows.
		List<string> away = new List<string>
		{
			"160 [Passing]", "82 Ben Ward | 2/3 | 65 | 1 | 0 (row2)", "4 [Rushing]",
			"-74 [Receiving]", "-152 Cal Ortiz | 2 | 65 | 1 | 32.5 (row1)", "-230 [Kicking]", "-308 [Punting]",
			"-386 [KickReturns]", "-464 Ian Shaw | 1 | 30.0 | 0 | 30 (row1)", "-542 [PuntReturns]",
			"-620 [Defense]", "-698 Ian Shaw | 3 | 1 | 0 | 0 (row2)", "-776 Cal Ortiz | 1 | 0 | 0 | 0 (row1)",
		};
		Assert.Equal(away, StatsJobs.Lines(screen));
		Assert.Equal("Steelmen", screen.awayButton.GetComponentInChildren<UILabel>().text);
		Assert.Equal("TeamButtonPressed", screen.awayButton.GetComponent<UISprite>().spriteName);

		// Home: the home team's rows in the rows already made; the surplus is hidden.
		ScreenBuilder.Click(screen.homeButton);
		List<string> home = new List<string>
		{
			"160 [Passing]", "82 Sam Baker | 1/2 | 44 | 0 | 0 (row2)", "4 [Rushing]", "-74 Joe Mills | 1 | 6 | 0 | 6.0 (row2)",
			"-152 [Receiving]", "-230 Ray Cole | 1 | 44 | 0 | 44.0 (row2)", "-308 [Kicking]", "-386 Max Hale | 1/1 | 46 | 0/0 | 0.0% (row2)",
			"-464 [Punting]", "-542 [KickReturns]", "-620 Lee Ford | 1 | 28.0 | 0 | 28 (row1)", "-698 [PuntReturns]",
			"-776 [Defense]", "-854 Tom Reed | 2 | 0 | 0 | 0 (row2)",
		};
		Assert.Equal(home, StatsJobs.Lines(screen));
		Assert.Equal("TeamButtonPressed", screen.homeButton.GetComponent<UISprite>().spriteName);

		// A refresh keeps the side shown; a second click on it changes nothing.
		screen.SetRefreshRequired(true);
		Host.RunFrames(30);
		ScreenBuilder.Click(screen.homeButton);
		Assert.Equal(home, StatsJobs.Lines(screen));

		// Opened on the home side: the home rows under headers in the home colour.
		screen = StatsJobs.StatsScreen(match);
		screen.displayAway = false;
		Assert.True(TestGame.RunUntil(() => StatsJobs.Filled(screen)));
		Assert.Equal(home, StatsJobs.Lines(screen));
		Assert.Equal(screen.homeColor, screen.headers[0].GetComponent<UISprite>().color);
	}
}
