/*
 * Shows a per-player box score for one team of a simulated match, with a pair of team buttons to
 * switch between away and home. `Initialize` stores the match, and `Start` uses it to colour and
 * label the buttons. A refresh requested through `SetRefreshRequired` is picked up in `Update`.
 * `InitLists` then rebuilds sixteen lists, one per stat category and team, by running
 * `SetPlayerStats`, which sends each player's formatted line through `SetData`. `CreateRows` lays
 * out the chosen team's lists under the category headers, reusing a pool of row widgets and
 * cloning more when needed. The button handlers re-lay out from the stored lists without querying
 * the stats again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerStatsUI : MonoBehaviour {

	/// <summary>
	/// Sprite names swapped onto the team buttons to show which side is selected.
	/// </summary>
	private string pressedButton = "TeamButtonPressed";
	private string unpressedButton = "TeamButtonUnpressed";
	public Transform awayButton;
	public Transform homeButton;
	public UIScrollView teamStatsScrollView;
	/// <summary>
	/// One header per category, in the same order as the lists `CreateRows` receives (passing
	/// first, defense last); header i+1 is placed after category i's rows.
	/// </summary>
	public PlayerStatsRow [] headers;
	/// <summary>
	/// Pool of row widgets reused across layouts; it grows when a layout needs more, and its first
	/// element is the template for new rows.
	/// </summary>
	public PlayerStatsRow [] rows;
	
	public float rowHeight = 78.0f;
	/// <summary>
	/// Fallback origin for the layout; `Start` replaces `startX` and `startY` with the first
	/// header's local position when a header exists.
	/// </summary>
	public float startY = 160.0f;
	public float startX = 178.0f;
	public Color awayColor;
	public Color homeColor;
	public Color row1Color = new Color(38.0f/255.0f, 38.0f/255.0f, 38.0f/255.0f, 25.0f);
	public Color row2Color = new Color(66.0f/255.0f, 66.0f/255.0f, 66.0f/255.0f, 25.0f);
	public bool displayAway = true;
	
	//Data to set the stats
	private List<PlayerStatsHolder> passingAway;
	/// <summary>
	/// Away and home lists per category, replaced with empty lists at the start of each refresh and
	/// filled only through `SetData`.
	/// </summary>
	private List<PlayerStatsHolder> rushingAway;
	private List<PlayerStatsHolder> receivingAway;
	private List<PlayerStatsHolder> kickingAway;
	private List<PlayerStatsHolder> puntingAway;
	private List<PlayerStatsHolder> kickReturnsAway;
	private List<PlayerStatsHolder> puntReturnsAway;
	private List<PlayerStatsHolder> defenseAway;
	
	private List<PlayerStatsHolder> passingHome;
	private List<PlayerStatsHolder> rushingHome;
	private List<PlayerStatsHolder> receivingHome;
	private List<PlayerStatsHolder> kickingHome;
	private List<PlayerStatsHolder> puntingHome;
	private List<PlayerStatsHolder> kickReturnsHome;
	private List<PlayerStatsHolder> puntReturnsHome;
	private List<PlayerStatsHolder> defenseHome;

	/// <summary>
	/// Set from outside, then consumed once by `Update`, so each request triggers a single rebuild.
	/// </summary>
	private bool m_refreshRequired = false;

	private GameSimMatch m_gameSimMatch = null;
	
	/// <summary>
	/// `m_gameSimMatch` is read here, so the team colours and names only come from the match if
	/// `Initialize` ran before `Start`. Otherwise the placeholder names and the buttons' own sprite
	/// colours are used.
	/// </summary>
	void Start () {
		if( headers != null && headers.Length >= 1 )
		{
			startX = headers[0].transform.localPosition.x;
			startY = headers[0].transform.localPosition.y;
		}

		GameSimObject simObj = null;
		if (m_gameSimMatch != null)
		{
			simObj = m_gameSimMatch.SimData;
		}

		string awayName = "Broncos";
		string homeName = "Ravens";
		if (simObj != null)
		{
			ProtoTeam awayTeam = simObj.AwayTeam;
			ProtoTeam homeTeam = simObj.HomeTeam;
			awayColor = awayTeam.GetColor();
			homeColor = homeTeam.GetColor();
			awayName = awayTeam.name;
			homeName = homeTeam.name;
		}
		else
		{
			awayColor = awayButton.GetComponent<UISprite>().color;
			homeColor = homeButton.GetComponent<UISprite>().color;
		}

		UIButton awayButtonComponent = awayButton.GetComponent<UIButton>();
		UIButton homeButtonComponent = homeButton.GetComponent<UIButton>();
		// `Color.Lerp(a, b, t)` moves each channel t of the way from a to b; for a pure red away
		// colour, hover becomes (1, 0.2, 0.2).
		awayButtonComponent.hover = Color.Lerp(awayColor, Color.white, 0.2f);
		awayButtonComponent.pressed = Color.Lerp(awayColor, Color.gray, 0.3f);
		awayButtonComponent.disabledColor = Color.Lerp(awayColor, Color.gray, 0.2f);
		awayButtonComponent.defaultColor = awayColor;
		((UIWidget) awayButton.GetComponent<UISprite>()).color = awayColor;
		homeButtonComponent.hover = Color.Lerp(homeColor, Color.white, 0.2f);
		homeButtonComponent.pressed = Color.Lerp(homeColor, Color.gray, 0.3f);
		homeButtonComponent.disabledColor = Color.Lerp(homeColor, Color.gray, 0.2f);
		homeButtonComponent.defaultColor = homeColor;
		((UIWidget) homeButton.GetComponent<UISprite>()).color = homeColor;
		// Tells both buttons to re-tint from the colours just assigned, so the new default shows
		// before any interaction.
		awayButtonComponent.UpdateColor(false, true);
		homeButtonComponent.UpdateColor(false, true);
		
		UILabel[] awayLabels = awayButton.GetComponentsInChildren<UILabel>();
		// The first label found under each button receives the team name, so each button needs at
		// least one `UILabel` child.
		awayLabels[0].text = awayName;	
		
		UILabel[] homeLabels = homeButton.GetComponentsInChildren<UILabel>();
		homeLabels[0].text = homeName;	
		
		// Headers start in the colour of the side shown. The team buttons recolour them when switching teams.
		foreach(PlayerStatsRow p in headers)
		{
			((UIWidget) p.GetComponent<UISprite>()).color = displayAway ? awayColor : homeColor;
		}

		// The pressed sprite marks the side that `displayAway` says is shown first.
		if (displayAway)
		{
			homeButton.GetComponent<UISprite>().spriteName = unpressedButton;
			awayButton.GetComponent<UISprite>().spriteName = pressedButton;
		}
		else
		{
			homeButton.GetComponent<UISprite>().spriteName = pressedButton;
			awayButton.GetComponent<UISprite>().spriteName = unpressedButton;
		}
	}

	/// <summary>
	/// Must run before `Start` for team colours, and before any refresh, because `InitLists` and
	/// `SetPlayerStats` use the match without a null check.
	/// </summary>
	public void Initialize(GameSimMatch gameSimMatch)
	{
		m_gameSimMatch = gameSimMatch;
	}

	/// <summary>
	/// Category keys shared by `SetPlayerStats`, `InitLists` and `SetData`; C# `==` on strings
	/// compares their text.
	/// </summary>
	public static string PASSING = "Passing";
	public static string RUSHING = "Rushing";
	public static string RECEIVING = "Receiving";
	public static string KICKING = "Kicking";
	public static string PUNTING = "Punting";
	public static string KICK_RETURNS = "KickReturns";
	public static string PUNT_RETURNS = "PuntReturns";
	public static string DEFENSE = "Defense";

	/// <summary>
	/// Builds one category for one team. For each player in the team's list who passes the
	/// category's filter, it formats four stat strings, sorts the lines, then routes each through
	/// `SetData`. All work happens before the single yield, so the coroutine finishes in the frame
	/// it starts. If anything throws, the exception is swallowed, and that category and team add no
	/// lines at all, because `SetData` is only reached after the sort.
	/// </summary>
	IEnumerator SetPlayerStats(string type, SimStatsObject simStats, bool away)
	{
		List<PlayerStatsHolder> attributeList = new List<PlayerStatsHolder>();
		
		NFLTeam m_homeTeam = m_gameSimMatch.SimData.HomeNFLTeam;
		NFLTeam m_awayTeam = m_gameSimMatch.SimData.AwayNFLTeam;
		
		NFLTeam nflTeam = away ? m_awayTeam : m_homeTeam;
		PlayerStatsHolder passStats;
		
		try
		{	
			if(type == PASSING)
			{
				foreach(NFLPlayer p in nflTeam.GetPlayerList(false, false))
				{

					//check if player has had any passing yards for him
					if(simStats.GetTotalPassingYardsByPlayerId(nflTeam.TeamId, p.UserPlayerId) > 0)
					{
						// Gives completions over completions plus incompletions; 18 complete and 9
						// incomplete show as "18/27".
						string comp = string.Empty + simStats.GetTotalCompletePassesByPlayerId(nflTeam.TeamId, p.UserPlayerId) + "/" + (simStats.GetTotalCompletePassesByPlayerId(nflTeam.TeamId, p.UserPlayerId) + simStats.GetTotalIncompletePassesByPlayerId(nflTeam.TeamId, p.UserPlayerId));
						string yards = string.Empty + simStats.GetTotalPassingYardsByPlayerId(nflTeam.TeamId, p.UserPlayerId);
						string touchdowns = string.Empty + simStats.GetTotalPassingTouchdownsByPlayerId(nflTeam.TeamId, p.UserPlayerId);
						string interceptions = string.Empty + simStats.GetTotalInterceptedPassesByPlayerId(nflTeam.TeamId, p.UserPlayerId);
						passStats = new PlayerStatsHolder(p.FullName, comp, yards, touchdowns, interceptions);
						
						attributeList.Add (passStats);
					}
				}
				
				// Passing y before x reverses the order `CompareTo` gives, with 1 as its second
				// argument; the other categories do the same, with 0 for kicking, punting and
				// defense.
				attributeList.Sort (delegate(PlayerStatsHolder x, PlayerStatsHolder y) { return y.CompareTo(x,1); });
			}
			else if(type == RUSHING)
			{
				
				foreach(NFLPlayer p in nflTeam.GetPlayerList(false, false))
				{
					// Players qualify on rushing yards above zero, so a player with carries but
					// zero or negative net yards is left out.
					if(simStats.GetTotalRushingYardsByPlayerId(nflTeam.TeamId, p.UserPlayerId) > 0)
					{
						string rushAttempts = string.Empty + simStats.GetEventCountByTypeAndId<RushingStatsEntry>(nflTeam.TeamId, p.UserPlayerId);
						string yards = string.Empty + simStats.GetTotalRushingYardsByPlayerId(nflTeam.TeamId, p.UserPlayerId);
						string touchdowns = string.Empty + simStats.GetTotalRushingTouchdownsByPlayerId(nflTeam.TeamId, p.UserPlayerId);
						// Yards per carry is yards over the count of rushing events, done in
						// float; 85 yards on 17 carries gives 5 before `TextFormatter.PlayerStat`
						// formats it.
						string ypc = string.Empty + TextFormatter.PlayerStat( (float)simStats.GetTotalRushingYardsByPlayerId(nflTeam.TeamId, p.UserPlayerId) / ((float)simStats.GetEventCountByTypeAndId<RushingStatsEntry>(nflTeam.TeamId, p.UserPlayerId)));		
						attributeList.Add (new PlayerStatsHolder(p.FullName, rushAttempts, yards, touchdowns, ypc));
					}
				}
				attributeList.Sort (delegate(PlayerStatsHolder x, PlayerStatsHolder y) { return y.CompareTo(x,1); });
			}
			else if(type == RECEIVING)
			{
				
				
				foreach(NFLPlayer p in nflTeam.GetPlayerList(false, false))
				{
					
					if(simStats.GetTotalReceptionsYardsByPlayerId(nflTeam.TeamId, p.UserPlayerId) > 0)
					{
						
						// The attempts column is the player's count of passing events under this
						// team, found through the same id lookup as the other stats.
						string receivingAttempts = string.Empty + simStats.GetEventCountByTypeAndId<PassingStatsEntry>(nflTeam.TeamId, p.UserPlayerId);
						string yards = string.Empty + simStats.GetTotalReceptionsYardsByPlayerId(nflTeam.TeamId, p.UserPlayerId);
						string rec = string.Empty + simStats.GetTotalReceptionTouchdownsByPlayerId(nflTeam.TeamId, p.UserPlayerId);
						string ypr = string.Empty + TextFormatter.PlayerStat((float)simStats.GetTotalReceptionsYardsByPlayerId(nflTeam.TeamId, p.UserPlayerId) / ((float)simStats.GetEventCountByTypeAndId<PassingStatsEntry>(nflTeam.TeamId, p.UserPlayerId)));		
						attributeList.Add (new PlayerStatsHolder(p.FullName, receivingAttempts, yards, rec, ypr));
					}
				}
				attributeList.Sort (delegate(PlayerStatsHolder x, PlayerStatsHolder y) { return y.CompareTo(x,1); });
			}
			else if(type == KICKING)
			{
				
				foreach(NFLPlayer p in nflTeam.GetPlayerList(false, false))
				{
					if(simStats.GetEventCountByTypeAndId<FieldGoalStatsEntry>(nflTeam.TeamId, p.UserPlayerId) > 0)
					{
						// Each count is cast to float before concatenation; whole floats print
						// without decimals, so 3 and 4 show as "3/4".
						string fkickatt = string.Empty + (float)simStats.GetEventCountByTypeAndId<FieldGoalStatsEntry>(nflTeam.TeamId, p.UserPlayerId) + "/" + (float)simStats.GetEventCountByTypeAndId<FieldGoalAttemptStatsEntry>(nflTeam.TeamId, p.UserPlayerId);
						string longkick = string.Empty + simStats.GetLongestFGByPlayerId(nflTeam.TeamId, p.UserPlayerId);
						string patmade = string.Empty + (float) simStats.GetPointAfterTryMadeByPlayerId(nflTeam.TeamId, p.UserPlayerId) + "/" + (float)simStats.GetEventCountByTypeAndId<PATStatsEntry>(nflTeam.TeamId, p.UserPlayerId);
						// Touchback rate is 100 × touchbacks ÷ kickoffs; 3 of 5 gives 60 and then
						// "%".
						string touchback = string.Empty + TextFormatter.PlayerStat(100.0f * (float)simStats.GetTotalKicksWithTouchBackByPlayerId(nflTeam.TeamId, p.UserPlayerId) / (float)simStats.GetEventCountByTypeAndId<KickOffStatsEntry>(nflTeam.TeamId, p.UserPlayerId)) + "%";
						
						// With no kickoff events the float division yields NaN rather than an
						// exception; any formatted text starting with 'N' is shown as "0%".
						if(touchback[0] == 'N')
						{
							touchback = "0%";
						}
						attributeList.Add (new PlayerStatsHolder(p.FullName, fkickatt, longkick, patmade, touchback));
					}
				}
				attributeList.Sort (delegate(PlayerStatsHolder x, PlayerStatsHolder y) { return y.CompareTo(x,0); });
			}
			else if(type == PUNTING)
			{
				
				foreach(NFLPlayer p in nflTeam.GetPlayerList(false, false))
				{
					if(simStats.GetEventCountByTypeAndId<PuntingStatsEntry>(nflTeam.TeamId, p.UserPlayerId) > 0)
					{
						string punts = string.Empty + simStats.GetEventCountByTypeAndId<PuntingStatsEntry>(nflTeam.TeamId, p.UserPlayerId);
						// Average punt is total punt distance divided by the number of punting
						// events.
						string avg = string.Empty + TextFormatter.PlayerStat( (float)simStats.GetTotalPuntDistanceByPlayerId(nflTeam.TeamId, p.UserPlayerId) / (float)simStats.GetEventCountByTypeAndId<PuntingStatsEntry>(nflTeam.TeamId, p.UserPlayerId));
						string in20 = string.Empty + simStats.GetTotalI20PuntsByPlayerId(nflTeam.TeamId, p.UserPlayerId);
						string longp = string.Empty + simStats.GetLongestPuntByPlayerId(nflTeam.TeamId, p.UserPlayerId);
						attributeList.Add (new PlayerStatsHolder(p.FullName, punts, avg, in20, longp));
					}
				}
				attributeList.Sort (delegate(PlayerStatsHolder x, PlayerStatsHolder y) { return y.CompareTo(x,0); });
			}
			else if(type == KICK_RETURNS)
			{
				
				foreach(NFLPlayer p in nflTeam.GetPlayerList(false, false))
				{
					// Kick returners qualify on return count, while punt returners below qualify
					// on total return distance, so a punt returner with zero or negative total
					// yards is left out.
					if(simStats.GetTotalKickReturnsByPlayerId(nflTeam.TeamId, p.UserPlayerId) > 0)
					{
						string kr = string.Empty + simStats.GetTotalKickReturnsByPlayerId(nflTeam.TeamId, p.UserPlayerId);
						string avg = string.Empty + TextFormatter.PlayerStat((float) simStats.GetTotalKickReturnsDistanceByPlayerId(nflTeam.TeamId, p.UserPlayerId) / ((float) simStats.GetTotalKickReturnsByPlayerId(nflTeam.TeamId, p.UserPlayerId)));
						string tds = string.Empty + simStats.GetTotalKickReturnTouchdownsByPlayerId(nflTeam.TeamId, p.UserPlayerId);
						string longKr = string.Empty + simStats.GetLongestKickReturnsDistanceByPlayerId(nflTeam.TeamId, p.UserPlayerId);
						attributeList.Add (new PlayerStatsHolder(p.FullName, kr, avg, tds, longKr));
					}
				}
				attributeList.Sort (delegate(PlayerStatsHolder x, PlayerStatsHolder y) { return y.CompareTo(x,1); });	
			}
			else if(type == PUNT_RETURNS)
			{
				
				
				foreach(NFLPlayer p in nflTeam.GetPlayerList(false, false))
				{
					
					if(simStats.GetTotalPuntReturnDistanceByPlayerId(nflTeam.TeamId, p.UserPlayerId) > 0)
					{
						string pr = string.Empty + simStats.GetTotalPuntReturnsByPlayerId(nflTeam.TeamId, p.UserPlayerId);
						string avg = string.Empty + TextFormatter.PlayerStat((float)simStats.GetTotalPuntReturnDistanceByPlayerId(nflTeam.TeamId, p.UserPlayerId) / (float)simStats.GetTotalPuntReturnsByPlayerId(nflTeam.TeamId, p.UserPlayerId));
						string punts = string.Empty + simStats.GetTotalPuntReturnTouchdownsByPlayerId(nflTeam.TeamId, p.UserPlayerId);
						string longpr = string.Empty + simStats.GetLongestPuntReturnByPlayerId(nflTeam.TeamId, p.UserPlayerId);
						attributeList.Add (new PlayerStatsHolder(p.FullName, pr, avg, punts, longpr));
						
					}
				}
				attributeList.Sort (delegate(PlayerStatsHolder x, PlayerStatsHolder y) { return y.CompareTo(x,1); });
			}
			else if(type == DEFENSE)
			{
				
				foreach(NFLPlayer p in nflTeam.GetPlayerList(false, false))
				{
					if(simStats.GetTotalTacklesByPlayerId(nflTeam.TeamId, p.UserPlayerId) > 0)
					{
						string tackles = string.Empty + simStats.GetTotalTacklesByPlayerId(nflTeam.TeamId, p.UserPlayerId);
						// Sacks and interceptions use `GetEventCountByTypeAndOtherId`, not the
						// `...ByTypeAndId` lookup used by the other categories.
						string sack = string.Empty + simStats.GetEventCountByTypeAndOtherId<SackStatsEntry>(nflTeam.TeamId, p.UserPlayerId);
						string de = string.Empty + simStats.GetEventCountByTypeAndOtherId<InterceptionStatsEntry>(nflTeam.TeamId, p.UserPlayerId);
						string touchDowns = string.Empty + simStats.GetTotalDefenseTouchdownsByPlayerId(nflTeam.TeamId, p.UserPlayerId);
						attributeList.Add (new PlayerStatsHolder(p.FullName, tackles, sack, de, touchDowns));
					}
				}
				attributeList.Sort (delegate(PlayerStatsHolder x, PlayerStatsHolder y) { return y.CompareTo(x,0); });
			}
			
			// Lines are handed over in sorted order, and `SetData` appends, so each list keeps
			// that order for `CreateRows`.
			foreach(PlayerStatsHolder temp in attributeList)
				SetData(type, temp, away);

		}
		catch(System.Exception)
		{
		}
		
		yield return null;
	}

	public void SetRefreshRequired(bool refresh)
	{
		m_refreshRequired = refresh;
	}

	void Update()
	{
		// Polled every frame; any caller can request a rebuild by setting the flag, and the
		// rebuild then starts on the next frame.
		RefreshIfRequired();
	}

	private void RefreshIfRequired()
	{
		if (m_refreshRequired)
		{
			// Cleared before the coroutine starts so one request starts exactly one rebuild.
			m_refreshRequired = false;
			StartCoroutine(InitLists());
		}
	}

	/// <summary>
	/// Rebuilds all sixteen lists from `SimStats` and then lays out the side currently shown. Fresh
	/// lists keep a second refresh from appending duplicates. For each category it waits on the
	/// away run, then the home run, so lists fill in the same order every time.
	/// </summary>
	IEnumerator InitLists()
	{
		passingAway = new List<PlayerStatsHolder>();
		passingHome = new List<PlayerStatsHolder>();
		
		rushingAway = new List<PlayerStatsHolder>();
		rushingHome = new List<PlayerStatsHolder>();
		
		receivingAway = new List<PlayerStatsHolder>();
		receivingHome = new List<PlayerStatsHolder>();
		kickingAway = new List<PlayerStatsHolder>();
		kickingHome = new List<PlayerStatsHolder>();
		
		puntingAway = new List<PlayerStatsHolder>();
		puntingHome = new List<PlayerStatsHolder>();
		
		kickReturnsAway = new List<PlayerStatsHolder>();
		kickReturnsHome = new List<PlayerStatsHolder>();
		
		puntReturnsAway = new List<PlayerStatsHolder>();
		puntReturnsHome = new List<PlayerStatsHolder>();
		
		defenseAway = new List<PlayerStatsHolder>();
		defenseHome = new List<PlayerStatsHolder>();
		
		SimStatsObject currSimStats = m_gameSimMatch.SimStats;
		
		string[] playerTypes = new string[]{PASSING, RUSHING, RECEIVING, KICKING, PUNTING, KICK_RETURNS, PUNT_RETURNS, DEFENSE};
		foreach(string type in playerTypes)
		{
			Coroutine t = StartCoroutine(SetPlayerStats(type, currSimStats, true));
			yield return t;
			Coroutine t2 = StartCoroutine(SetPlayerStats(type, currSimStats, false));
			yield return t2;
		}
		if (displayAway)
		{
			CreateRows(passingAway, rushingAway,receivingAway,kickingAway,puntingAway,kickReturnsAway,puntReturnsAway,defenseAway);
		}
		else
		{
			CreateRows(passingHome, rushingHome,receivingHome,kickingHome,puntingHome,kickReturnsHome,puntReturnsHome,defenseHome);
		}
	}
	
    /// <summary>
    /// Lays out one team's eight category lists in fixed order. The row pool is resized first: it
    /// grows by cloning the first row, or shifts surplus rows along world z by 10 instead of
    /// disabling them. `rowIndex` counts slots from the first header down, including header slots,
    /// so both rows and headers sit at `startY - rowIndex * rowHeight`.
    /// </summary>
    private void CreateRows(List<PlayerStatsHolder> passing, 
		List<PlayerStatsHolder> rushing, 
		List<PlayerStatsHolder> receiving,
		List<PlayerStatsHolder> kicking,
		List<PlayerStatsHolder> punting,
		List<PlayerStatsHolder> kickReturns,
		List<PlayerStatsHolder> puntReturns,
		List<PlayerStatsHolder> defense)
	{
		// Total number of player lines; this is how many pool rows the layout fills.
		int count = passing.Count + rushing.Count + receiving.Count + kicking.Count + punting.Count + kickReturns.Count + puntReturns.Count + defense.Count;

		//add more rows as necessary in order to fit stats
		if( rows.Length < count )
		{
			PlayerStatsRow [] olderRows = rows;
			rows = new PlayerStatsRow[count];
			for(int i = 0; i < olderRows.Length; i++)
			{
				rows[i] = olderRows[i];
			}
			
			for (int i = olderRows.Length; i < count; i++)
			{
				// New rows are cloned from the first pooled row under the scroll view, so growth
				// needs at least one row in the pool.
				GameObject newRow = NGUITools.AddChild(teamStatsScrollView.gameObject, olderRows[0].gameObject);
				
				newRow.name = "Row " + i;
				rows[i] = newRow.GetComponent<PlayerStatsRow>();


			}
		}
		else if (rows.Length > count)
		{
			//Use position to effectively hide extra rows
			for (int i = count; i < rows.Length; i++)
			{
				rows[i].transform.position += Vector3.forward * 10;
			}
		}
		
		List<List<PlayerStatsHolder> > playerStats = new List<List<PlayerStatsHolder> >();
		playerStats.Add(passing);
		playerStats.Add(rushing);
		playerStats.Add(receiving);
		playerStats.Add(kicking);
		playerStats.Add(punting);
		playerStats.Add(kickReturns);
		playerStats.Add(puntReturns);
		playerStats.Add(defense);
	
		// Starts at 1 because slot 0 belongs to the first header at `startY`. With two passers and
		// one rusher, the passers take slots 1 and 2, header 1 takes slot 3, and the rusher takes
		// slot 4.
		int rowIndex = 1;
		int currentRow = 0;
		for(int i = 0; i < playerStats.Count; i++)
		{
			for(int j = 0; j < playerStats[i].Count; j++)
			{
				// Guard for when the pool is still smaller than the total, which can only happen
				// if the growth above did not run.
				if(currentRow < rows.Length)
				{
					rows[currentRow].transform.parent = teamStatsScrollView.transform;
					rows[currentRow].SetLabelTextByIndex(playerStats[i][j].name, 0);
					// Label 0 holds the name, and labels 1 to 4 take the holder's four values in
					// order.
					for(int z = 1; z < 5; z++)
					{
						rows[currentRow].SetLabelTextByIndex(playerStats[i][j].vals[z - 1], z);

					}
					rows[currentRow].transform.localPosition = new Vector3(startX, startY - rowIndex * rowHeight, 0.0f);
					// Stripes follow `rowIndex`, which also counts header slots, so shading
					// alternates by screen position rather than by player.
					if(rowIndex % 2 == 0)
					{
						rows[currentRow].GetComponent<UIWidget>().color = row1Color;
					}
					else
					{
						rows[currentRow].GetComponent<UIWidget>().color = row2Color;
					}
					currentRow++;
					rowIndex++;
				}
			}
			// A category's header is still placed when the category has no lines, leaving it
			// directly above the next header.
			if(i + 1< headers.Length)
			{
				headers[i + 1].transform.localPosition = new Vector3(startX, startY - rowIndex * rowHeight, 0.0f);
				rowIndex++;
			}
		}
	}
	
	/// <summary>
	/// Appends one line to the list for its category and team. Unknown categories are ignored, and
	/// the lists must already exist, which `InitLists` ensures.
	/// </summary>
	public void SetData(string typeName, PlayerStatsHolder playerStats, bool awayTeam)
	{
		if (typeName == PASSING)
		{
			if(awayTeam)
				passingAway.Add(playerStats);
			
			else
				passingHome.Add(playerStats);
		}
		else if (typeName == RUSHING)
		{
			if(awayTeam)
				rushingAway.Add(playerStats);
			else
				rushingHome.Add(playerStats);;
		}
		else if (typeName == RECEIVING)
		{
			if(awayTeam)
				receivingAway.Add(playerStats);
			else
				receivingHome.Add(playerStats);
		}
		else if (typeName == KICKING)
		{
			if(awayTeam)
				kickingAway.Add(playerStats);
			else
				kickingHome.Add(playerStats);
		}
		else if (typeName == PUNTING)
		{
			if(awayTeam)
				puntingAway.Add(playerStats);
			else
				puntingHome.Add(playerStats);
		}
		else if (typeName == KICK_RETURNS)
		{
			if(awayTeam)
				kickReturnsAway.Add(playerStats);
			else
				kickReturnsHome.Add(playerStats);
		}
		else if (typeName == PUNT_RETURNS)
		{
			if(awayTeam)
				puntReturnsAway.Add(playerStats);
			else
				puntReturnsHome.Add(playerStats);
		}
		else if (typeName == DEFENSE)
		{
			if(awayTeam)
				defenseAway.Add(playerStats);
			else
				defenseHome.Add(playerStats);
		}
	}
	
	/// <summary>
	/// Switches to the away side only if home is showing. It recolours the headers and re-lays out
	/// from the away lists built by the last refresh, and sets `displayAway` after the layout.
	/// </summary>
	public void LeftButtonClicked()
	{
		if(!displayAway)
		{
			homeButton.GetComponent<UISprite>().spriteName = unpressedButton;
			awayButton.GetComponent<UISprite>().spriteName = pressedButton;
			foreach(PlayerStatsRow a in headers)
			{
				if(a != null)
				{
					((UIWidget) a.GetComponent<UISprite>()).color = awayColor;
				}
			}
			CreateRows(passingAway, rushingAway,receivingAway,kickingAway,puntingAway,kickReturnsAway,puntReturnsAway,defenseAway);
			displayAway = true;
		}
	}
	/// <summary>
	/// Mirror of `LeftButtonClicked` for the home side; it acts only if away is showing.
	/// </summary>
	public void RightButtonClicked()
	{
		if(displayAway)
		{
			awayButton.GetComponent<UISprite>().spriteName = unpressedButton;
			homeButton.GetComponent<UISprite>().spriteName = pressedButton;
			foreach(PlayerStatsRow a in headers)
			{
				if(a != null)
				{
					((UIWidget) a.GetComponent<UISprite>()).color = homeColor;
				}
			}
			CreateRows(passingHome, rushingHome,receivingHome,kickingHome,puntingHome,kickReturnsHome,puntReturnsHome,defenseHome);
				
			displayAway = false;
		}
	}
}
