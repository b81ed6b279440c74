/*
 * Turns simulated match events into per-team stat entries and answers stat queries over them. The
 * constructor finds, by reflection, every concrete SimStatsEntry subclass in its own assembly and
 * keeps one prototype instance of each. ProcessSimEvent asks each prototype whether an event
 * applies; for each that says yes it creates a fresh instance of that type, lets it read the
 * event, and files it both in a flat per-team log and in a per-team, per-type index. Count queries
 * mostly scan the flat log by exact type, while the sum, longest and per-player queries read the
 * index through GetEventListByType, or through GetEventListByTypeOtherTeam to reach the opponent's
 * entries. Every query returns zero or an empty list until events have been processed with known
 * team ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Wellezo.Zdk.ZMiniJSON;

public class SimStatsObject
{
    /// <summary>
    /// Per team id, every stored entry in the order it was processed. One event can add several
    /// entries here, one for each entry type that found it relevant.
    /// </summary>
    private Dictionary<string, List<SimStatsEntry>> m_log = new Dictionary<string, List<SimStatsEntry>>();

    /// <summary>
    /// Index of the same entry objects held in m_log, keyed first by team id and then by the
    /// entry's exact runtime type, so both structures always hold the same entries.
    /// </summary>
    private Dictionary<string, Dictionary<Type, List<SimStatsEntry>>> m_entriesByTeamAndType = new Dictionary<string, Dictionary<Type, List<SimStatsEntry>>>();

    /// <summary>
    /// Concrete SimStatsEntry subclasses found in this class's assembly when the object was built.
    /// </summary>
    private List<Type> m_classes;

    /// <summary>
    /// One prototype per class in m_classes. They are only asked IsEventRelevant and give their
    /// type; they are never processed or stored.
    /// </summary>
    private List<SimStatsEntry> m_dummyObjects;

	private GameSimObject m_gameSim;

    /// <summary>
    /// Index 0 holds the home team id and index 1 the away team id. Stays null when the sim or
    /// either team is missing, and then ProcessSimEvent stores nothing.
    /// </summary>
    private string[] m_teamIds;

    public SimStatsObject(GameSimObject simObj)
    {
        m_gameSim = simObj;
        if(m_gameSim != null && m_gameSim.HomeTeam != null && m_gameSim.AwayTeam != null)
        {
            m_teamIds = new string[] { m_gameSim.HomeTeam.teamId, m_gameSim.AwayTeam.teamId };
        }
		// Only types in the assembly that contains SimStatsObject are scanned, and IsSubclassOf
		// leaves out SimStatsEntry itself, so a new entry type is picked up just by deriving from
		// it here.
		m_classes = GetType().Assembly.GetTypes().Where(type => type.IsClass && !type.IsAbstract && type.IsSubclassOf(typeof(SimStatsEntry))).ToList();

        m_dummyObjects = new List<SimStatsEntry>();

        foreach(Type t in m_classes)
        {
            // Activator.CreateInstance(Type) needs a public parameterless constructor, so an entry
            // subclass without one makes this constructor throw.
            m_dummyObjects.Add((SimStatsEntry)Activator.CreateInstance(t));
        }
    }

    /// <summary>
    /// Loads events from a JSON file at a path relative to the working directory and expects the
    /// layout result.match.events. All events are parsed before any is processed, so a parse error
    /// stops the run before anything is stored.
    /// </summary>
    public void GenerateUsingDummyData()
    {
        string contents = System.IO.File.ReadAllText(@"Assets/Scripts/Game/GameSim/Stats/sampleGame.json");

        Dictionary<string, object> jsonDict = Json.Deserialize(contents) as Dictionary<string, object>;

        Dictionary<string, object> responseNode  = jsonDict.GetDictionary("result");
        Dictionary<string, object> matchData = responseNode.GetDictionary("match");
        List<Dictionary<string, object>> simEvents = matchData.GetList("events");

        List<ProtoMatchEvent> matchEvents = new List<ProtoMatchEvent>();

        foreach(Dictionary<string, object> d in simEvents)
        {
            matchEvents.Add(ProtoMatchEvent.ParseFromDict(d));
        }

        foreach(ProtoMatchEvent e in matchEvents)
        {
            ProcessSimEvent(e);
        }
    }

    /// <summary>
    /// Routes one event to every entry type that wants it. The event's teamId is 1-based: 1 selects
    /// m_teamIds[0] (home) and 2 selects m_teamIds[1] (away), and when the ids are known any other
    /// value throws IndexOutOfRangeException.
    /// </summary>
    public void ProcessSimEvent(ProtoMatchEvent matchEvent)
    {
        string teamId = null; 

        if(m_teamIds != null)
        {
            teamId = m_teamIds[matchEvent.teamId - 1];
        }

        // The loop does not stop at the first match, so one play can yield, for example, both a
        // down entry and a passing entry.
        foreach(SimStatsEntry s in m_dummyObjects)
        {
            if(s.IsEventRelevant(matchEvent))
            {
                Type t = s.GetType();

                // Copy and process the object
                SimStatsEntry entryObj = (SimStatsEntry)Activator.CreateInstance(t);
                // The entry is processed even when teamId is null; in that case it is not kept
                // anywhere and is dropped.
                entryObj.ProcessEntry(matchEvent);

                if(teamId != null)
                {
                    // First, keep it into the log.
                    if(!m_log.ContainsKey(teamId))
                    {
                        m_log[teamId] = new List<SimStatsEntry>();
                    }

                    // Appending keeps play order, which ToString depends on.
                    m_log[teamId].Add(entryObj);

                    // Now save it inside a more organized data structure.
                    if(!m_entriesByTeamAndType.ContainsKey(teamId))
                    {
                        m_entriesByTeamAndType[teamId] = new Dictionary<Type, List<SimStatsEntry>>();
                    }

                    if(!m_entriesByTeamAndType[teamId].ContainsKey(t))
                    {
                        m_entriesByTeamAndType[teamId][t] = new List<SimStatsEntry>();
                    }

                    // The same object reference is added to m_log above, so it is not copied
                    // between the two structures.
                    m_entriesByTeamAndType[teamId][t].Add(entryObj);
                }
            }
        }
    }

    /// <summary>
    /// Adds up the per-team count for each team key in m_log, giving the total across both teams.
    /// </summary>
    public int GetEventCountByType<T>()
    {
        int count = 0;

        foreach(KeyValuePair<string, List<SimStatsEntry>> li in m_log)
        {
            count += GetEventCountByType<T>(li.Key);
        }

        return count;
    }

    /// <summary>
    /// Gets the number of events of a certain type for a specific team.
    /// </summary>
    public int GetEventCountByType<T>(string teamId)
    {
        if(m_log.ContainsKey(teamId))
        {
            // Matches only on the exact runtime type, so entries of a subclass of T are not
            // counted.
            return m_log[teamId].Where(obj => obj.GetType() == typeof(T)).Count();
        }
        return 0;
    }

    /// <summary>
    /// True once at least one entry has been stored for any team. It stays false if nothing
    /// relevant was processed or if team ids were unknown.
    /// </summary>
    public bool HasBeenInitialized()
    {
        return m_log.Keys.Count > 0;
    }

    /// <summary>
    /// Gets the list of events of a certain type played by a team.
    /// </summary>
    public List<T> GetEventListByType<T>(string teamId) where T : class
    {
        // Always a new list, empty when the team or the type has no entries, so callers may modify
        // it without touching the stored index.
        List<T> eventList = new List<T>();

        if(m_entriesByTeamAndType.ContainsKey(teamId) && m_entriesByTeamAndType[teamId].ContainsKey(typeof(T)))
        {
            List<SimStatsEntry> entryList = m_entriesByTeamAndType[teamId][typeof(T)];

            for(int i = 0; i < entryList.Count; ++i)
            {
                eventList.Add(entryList[i] as T);
            }
        }

        return eventList;
    }

    /// <summary>
    /// Gets the list of events of a certain type played by the opponent of a team.
    /// </summary>
    public List<T> GetEventListByTypeOtherTeam<T>(string teamId) where T : class
    {
        // Returns an empty list when the sim or either NFL team is missing.
        List<T> eventList = new List<T>();

        // The opponent lookup uses the AwayNFLTeam and HomeNFLTeam ids rather than
        // m_teamIds. Any teamId that does not match the away id is treated as home, so an unknown
        // id yields the away team's entries.
        if(m_gameSim != null && m_gameSim.AwayNFLTeam != null && m_gameSim.HomeNFLTeam != null)
        {
            if(m_gameSim.AwayNFLTeam.TeamId == teamId)
            {
                eventList = GetEventListByType<T>(m_gameSim.HomeNFLTeam.TeamId);
            }
            else
            {
                eventList = GetEventListByType<T>(m_gameSim.AwayNFLTeam.TeamId);
            }
        }

        return eventList;
    }

    /// <summary>
    /// Counts down entries of exactly type DownStatsEntry whose DownNumber equals downNumber,
    /// scanning the flat log.
    /// </summary>
    public int GetDownCountByDownNumber(string teamId, int downNumber)
    {
        if(m_log.ContainsKey(teamId))
        {
            return m_log[teamId].Where<SimStatsEntry>(obj => obj.GetType() == typeof(DownStatsEntry) && (obj as DownStatsEntry).DownNumber == downNumber).Count();
        }
        return 0;
    }

    public int GetConversionAttempts(string teamId, int downNumber)
    {
        int conversionCount = 0;

        if(m_log.ContainsKey(teamId))
        {
            // Like GetDownCountByDownNumber but leaving out down entries whose play was a punt,
            // field goal made or missed, kickoff, sub or pregame sub. For example a fourth-down
            // punt logged with DownNumber 4 is not an attempt, while a fourth-down run is.
            conversionCount = m_log[teamId].Where<SimStatsEntry>(obj => obj.GetType() == typeof(DownStatsEntry) && (obj as DownStatsEntry).DownNumber == downNumber && obj.EventType != ProtoMatchEvent.PlayTypes.punt && obj.EventType != ProtoMatchEvent.PlayTypes.fgmade && obj.EventType != ProtoMatchEvent.PlayTypes.fgmissed && obj.EventType != ProtoMatchEvent.PlayTypes.kickoff && obj.EventType != ProtoMatchEvent.PlayTypes.sub && obj.EventType != ProtoMatchEvent.PlayTypes.pregamesub).Count();
        }

        return conversionCount;
    }

    public int GetTotalYardsByTeam(string teamId)
    {
        // Passing yards here already include sack yards, as summed in GetTotalPassingYardsByTeam.
        return GetTotalPassingYardsByTeam(teamId) + GetTotalRushingYardsByTeam(teamId);
    }

    public int GetConversionCountByDownNumber(string teamId, int downNumber)
    {
        if(m_log.ContainsKey(teamId))
        {
            // Counts conversions as FirstDownStatsEntry entries with the matching DownNumber;
            // together with GetConversionAttempts this gives a down's conversion rate.
            return m_log[teamId].Where<SimStatsEntry>(obj => obj.GetType() == typeof(FirstDownStatsEntry) && (obj as FirstDownStatsEntry).DownNumber == downNumber).Count();
        }
        return 0;
    }

    /// <summary>
    /// Gets the number stat entries by team.
    /// </summary>
    /// <returns>The number stat entries by team.</returns>
    public int GetNumberStatEntriesByTeam<T>(string teamId) where T: SimStatsEntry
    {
        // Same exact-type count over m_log as GetEventCountByType<T>(teamId), with T limited to
        // entry types.
        if(m_log.ContainsKey(teamId))
        {
            return m_log[teamId].Where<SimStatsEntry>(obj => obj.GetType() == typeof(T)).Count();
        }
        return 0;
    }

    /// <summary>
    /// Gets the number stat entries of the opponent of a team.
    /// </summary>
    /// <returns>The number stat entries of the opponent.</returns>
    public int GetNumberStatEntriesByOtherTeamId<T>(string teamId) where T: SimStatsEntry
    {
        // The team's own log must have entries before the opponent is looked up, so this returns 0
        // for a team with no stored entries even if its opponent has some.
        if(m_log.ContainsKey(teamId))
        {
            return GetEventListByTypeOtherTeam<T>(teamId).Count;
        }
        return 0;
    }

    public int GetTotalPossessionTimeByTeam(string teamId)
    {
        int possessionTime = 0;
        // Sums PossessionTime over the team's possession entries, in whatever unit those entries
        // store.
        List<PossessionStatsEntry> possessionList = GetEventListByType<PossessionStatsEntry>(teamId);

        foreach(PossessionStatsEntry pEntry in possessionList)
        {
            possessionTime += pEntry.PossessionTime;
        }

        return possessionTime;
    }

    public int GetTotalRushingYardsByTeam(string teamId)
    {
        int rushingYards = 0;
        List<RushingStatsEntry> rushingList = GetEventListByType<RushingStatsEntry>(teamId);

        foreach(RushingStatsEntry rEntry in rushingList)
        {
            rushingYards += rEntry.YardsGained;
        }

        return rushingYards;
    }

    public int GetTotalPassingYardsByTeam(string teamId)
    {
        int passingYards = 0;
        List<PassingStatsEntry> passingList = GetEventListByType<PassingStatsEntry>(teamId);

        foreach(PassingStatsEntry pEntry in passingList)
        {
            passingYards += pEntry.YardsGained;
        }

        // Sack YardsGained values are added with whatever sign they carry, so a sack stored as a
        // negative number lowers the team's passing total.
        List<SackStatsEntry> sackList = GetEventListByType<SackStatsEntry>(teamId);

        foreach(SackStatsEntry sEntry in sackList)
        {
            passingYards += sEntry.YardsGained;
        }

        return passingYards;
    }

    public int GetTotalPassingYardsByPlayerId(string teamId, string playerId)
    {
        int passingYards = 0;
        // Filters on QuarterBackId, crediting yards to the passer;
        // GetTotalReceptionsYardsByPlayerId reads the same entries by PlayerId for the receiver.
        List<PassingStatsEntry> passingList = GetEventListByType<PassingStatsEntry>(teamId);

        foreach(PassingStatsEntry pEntry in passingList)
        {
            if(pEntry.QuarterBackId == playerId)
            {
                passingYards += pEntry.YardsGained;
            }
        }

        return passingYards;
    }

    public int GetTotalPassingTouchdownsByPlayerId(string teamId, string playerId)
    {
        int passingTouchdowns = 0;
        List<TouchdownStatsEntry> tdList = GetEventListByType<TouchdownStatsEntry>(teamId);

        foreach(TouchdownStatsEntry tdEntry in tdList)
        {
            // The touchdown counts for the passer; the receiver's is a reception touchdown.
            if(tdEntry.QBPlayerId == playerId)
            {
                if(tdEntry.EventType == ProtoMatchEvent.PlayTypes.pass)
                {
                    passingTouchdowns++;
                }
            }
        }

        return passingTouchdowns;
    }

    public int GetEventCountByTypeAndId<T>(string teamId, string playerId) where T : SimStatsEntry
    {
        int count = 0;
        // Reads the team's index for exact type T and counts entries whose base PlayerId matches.
        List<T> eventList = GetEventListByType<T>(teamId);

        foreach(T e in eventList)
        {
            if(e.PlayerId == playerId)
            {
                count++;
            }
        }

        return count;
    }

    public int GetEventCountByTypeAndOtherId<T>(string teamId, string playerId) where T : SimStatsEntry
    {
        int count = 0;
        // Same count taken over the opponent's entries, for a player who acts against the team
        // given by teamId.
        List<T> eventList = GetEventListByTypeOtherTeam<T>(teamId);

        foreach(T e in eventList)
        {
            if(e.PlayerId == playerId)
            {
                count++;
            }
        }

        return count;
    }

    public int GetTotalRushingYardsByPlayerId(string teamId, string playerId)
    {
        int rushingYards = 0;
        List<RushingStatsEntry> rushingList = GetEventListByType<RushingStatsEntry>(teamId);

        foreach(RushingStatsEntry rEntry in rushingList)
        {
            if(rEntry.PlayerId == playerId)
            {
                rushingYards += rEntry.YardsGained;
            }
        }

        return rushingYards;
    }

    public int GetTotalTacklesByPlayerId(string teamId, string playerId)
    {
        int tackles = 0;
        // Tackles are gathered from the opponent's entries and from the team's own. Both lists are
        // fresh copies, so AddRange does not change the stored index.
        List<TackleStatsEntry> tackleList = GetEventListByTypeOtherTeam<TackleStatsEntry>(teamId);
        List<TackleStatsEntry> tackleList2 = GetEventListByType<TackleStatsEntry>(teamId);

        tackleList.AddRange(tackleList2);

        foreach(TackleStatsEntry tEntry in tackleList)
        {
            if(tEntry.PlayerId == playerId)
            {
                tackles++;
            }
        }

        return tackles;
    }

    public int GetTotalRushingTouchdownsByPlayerId(string teamId, string playerId)
    {
        int rTouchdowns = 0;
        List<TouchdownStatsEntry> tdList = GetEventListByType<TouchdownStatsEntry>(teamId);

        foreach(TouchdownStatsEntry tdEntry in tdList)
        {
            // A rushing touchdown counts if the player is either PlayerId or QBPlayerId. Because
            // of the OR, an entry naming the same player in both fields still adds only one.
            if(tdEntry.PlayerId == playerId || tdEntry.QBPlayerId == playerId)
            {
                if(tdEntry.EventType == ProtoMatchEvent.PlayTypes.rush)
                {
                    rTouchdowns++;
                }
            }
        }

        return rTouchdowns;
    }

    public int GetTotalReceptionsYardsByPlayerId(string teamId, string playerId)
    {
        int recYards = 0;
        // Reception yards come from PassingStatsEntry filtered on PlayerId, the receiver side of
        // the same entries used for passing yards.
        List<PassingStatsEntry> recList = GetEventListByType<PassingStatsEntry>(teamId);

        foreach(PassingStatsEntry pEntry in recList)
        {
            if(pEntry.PlayerId == playerId)
            {
                recYards += pEntry.YardsGained;
            }
        }

        return recYards;
    }

    public int GetTotalReceptionTouchdownsByPlayerId(string teamId, string playerId)
    {
        int rTouchdowns = 0;
        List<TouchdownStatsEntry> tdList = GetEventListByType<TouchdownStatsEntry>(teamId);

        foreach(TouchdownStatsEntry tdEntry in tdList)
        {
            // Credits a touchdown to the player in PlayerId when the play was a pass; the passer's
            // side is counted by GetTotalPassingTouchdownsByPlayerId.
            if(tdEntry.PlayerId == playerId)
            {
                if(tdEntry.EventType == ProtoMatchEvent.PlayTypes.pass)
                {
                    rTouchdowns++;
                }
            }
        }

        return rTouchdowns;
    }

    public int GetTotalCompletePassesByPlayerId(string teamId, string playerId)
    {
        int completePass = 0;
        // Every PassingStatsEntry the player threw as QuarterBackId counts as one completion;
        // incompletions come from IncompletePassStatsEntry instead.
        List<PassingStatsEntry> passingList = GetEventListByType<PassingStatsEntry>(teamId);

        foreach(PassingStatsEntry pEntry in passingList)
        {
            if(pEntry.QuarterBackId == playerId)
            {
                completePass++;
            }
        }

        return completePass;
    }

    public int GetTotalIncompletePassesByPlayerId(string teamId, string playerId)
    {
        int incompletePass = 0;
        // Incomplete passes are matched on PlayerId, not on a separate quarterback field.
        List<IncompletePassStatsEntry> incompletePassList = GetEventListByType<IncompletePassStatsEntry>(teamId);

        foreach(IncompletePassStatsEntry pEntry in incompletePassList)
        {
            if(pEntry.PlayerId == playerId)
            {
                incompletePass++;
            }
        }

        return incompletePass;
    }

    public int GetTotalInterceptedPassesByPlayerId(string teamId, string playerId)
    {
        int interceptions = 0;
        List<InterceptionStatsEntry> interceptionList = GetEventListByType<InterceptionStatsEntry>(teamId);

        foreach(InterceptionStatsEntry iEntry in interceptionList)
        {
            // The interception counts for the passer, not for the intended receiver.
            if(iEntry.PassingPlayer == playerId)
            {
                interceptions++;
            }
        }

        return interceptions;
    }

    public int GetTotalPuntDistanceByPlayerId(string teamId, string playerId)
    {
        int totalPuntDistance = 0;
        List<PuntingStatsEntry> puntList = GetEventListByType<PuntingStatsEntry>(teamId);

        foreach(PuntingStatsEntry pEntry in puntList)
        {
            if(pEntry.PlayerId == playerId)
            {
                // Sums KickDistance over the player's punts.
                totalPuntDistance += pEntry.KickDistance;
            }
        }

        return totalPuntDistance;
    }

    public int GetTotalKicksWithTouchBackByPlayerId(string teamId, string playerId)
    {
        int puntTouchBack = 0;
        List<KickOffStatsEntry> kickOffList = GetEventListByType<KickOffStatsEntry>(teamId);

        foreach(KickOffStatsEntry kEntry in kickOffList)
        {
            if(kEntry.PlayerId == playerId)
            {
                // Only kickoff entries are read, so punt touchbacks are not counted here.
                puntTouchBack += (kEntry.TouchBack)? 1 : 0;
            }
        }


        return puntTouchBack;
    }

    public int GetTotalKicksByPlayerId(string teamId, string playerId)
    {
        // Total kicks is the sum of three separate counts: punts, kickoffs and field goal
        // attempts.
        return GetEventCountByTypeAndId<PuntingStatsEntry>(teamId, playerId) + GetEventCountByTypeAndId<KickOffStatsEntry>(teamId, playerId) + GetEventCountByTypeAndId<FieldGoalAttemptStatsEntry>(teamId, playerId);
    }

    public int GetLongestPuntByPlayerId(string teamId, string playerId)
    {
        int longestPunt = 0;
        List<PuntingStatsEntry> puntList = GetEventListByType<PuntingStatsEntry>(teamId);

        foreach(PuntingStatsEntry pEntry in puntList)
        {
            if(pEntry.PlayerId == playerId)
            {
                // The maximum starts at 0, so a player with no punts, or with only zero or
                // negative distances, gets 0.
                if(longestPunt < pEntry.KickDistance)
                {
                    longestPunt = pEntry.KickDistance;
                }
            }
        }

        return longestPunt;
    }

    public int GetTotalI20PuntsByPlayerId(string teamId, string playerId)
    {
        int totalI20Punt = 0;
        List<PuntingStatsEntry> puntList = GetEventListByType<PuntingStatsEntry>(teamId);

        foreach(PuntingStatsEntry pEntry in puntList)
        {
            if(pEntry.PlayerId == playerId)
            {
                // A punt counts when it was not a touchback and the spot YardLine - KickDistance +
                // ReturnDistance is under 20. Example: YardLine 60, KickDistance 45,
                // ReturnDistance 3 gives 18 and counts; YardLine 60, KickDistance 35,
                // ReturnDistance 0 gives 25 and does not.
                if(pEntry.TouchBack == false && (pEntry.YardLine - pEntry.KickDistance + pEntry.ReturnDistance) < 20)
                {
                    totalI20Punt++;
                }
            }
        }

        return totalI20Punt;
    }

    public int GetTotalPuntReturnsByPlayerId(string teamId, string playerId)
    {
        int totalPuntReturns = 0;
        // Returns are read from the opponent's punts, since they are logged under the kicking team
        // and the returner belongs to teamId. Only returns with a positive distance count.
        List<PuntingStatsEntry> puntList = GetEventListByTypeOtherTeam<PuntingStatsEntry>(teamId);

        foreach(PuntingStatsEntry pEntry in puntList)
        {
            if(pEntry.ReturnPlayerId == playerId)
            {
                if(pEntry.ReturnDistance > 0)
                {
                    totalPuntReturns++;
                }
            }
        }

        return totalPuntReturns;
    }

    public int GetTotalPuntReturnDistanceByPlayerId(string teamId, string playerId)
    {
        int totalReturnDistance = 0;
        List<PuntingStatsEntry> puntList = GetEventListByTypeOtherTeam<PuntingStatsEntry>(teamId);

        foreach(PuntingStatsEntry pEntry in puntList)
        {
            if(pEntry.ReturnPlayerId == playerId)
            {
                // Zero and negative returns are skipped, so they neither count nor lower the
                // total.
                if(pEntry.ReturnDistance > 0)
                {
                    totalReturnDistance += pEntry.ReturnDistance;
                }
            }
        }

        return totalReturnDistance;
    }

    public int GetTotalPuntReturnTouchdownsByPlayerId(string teamId, string playerId)
    {
        int totalPuntReturnTouchdowns = 0;
        // Punt return touchdowns are read from touchdown entries logged under the opponent whose
        // play type is punt, credited through PlayerId.
        List<TouchdownStatsEntry> tdList = GetEventListByTypeOtherTeam<TouchdownStatsEntry>(teamId);

        foreach(TouchdownStatsEntry tdEntry in tdList)
        {
            if(tdEntry.PlayerId == playerId)
            {
                if(tdEntry.EventType == ProtoMatchEvent.PlayTypes.punt)
                {
                    totalPuntReturnTouchdowns++;
                }
            }
        }

        return totalPuntReturnTouchdowns;
    }

    public int GetLongestPuntReturnByPlayerId(string teamId, string playerId)
    {
        int longestPuntReturn = 0;
        List<PuntingStatsEntry> puntList = GetEventListByTypeOtherTeam<PuntingStatsEntry>(teamId);

        foreach(PuntingStatsEntry pEntry in puntList)
        {
            if(pEntry.ReturnPlayerId == playerId)
            {
                if(pEntry.ReturnDistance > 0)
                {
                    // Like the other longest queries, the result is 0 when the player has no
                    // positive return.
                    if(longestPuntReturn < pEntry.ReturnDistance)
                    {
                        longestPuntReturn = pEntry.ReturnDistance;
                    }
                }
            }
        }

        return longestPuntReturn;
    }

    public int GetLongestFGByPlayerId(string teamId, string playerId)
    {
        int longestFG = 0;
        // The field goal entry's YardsGained serves as the kick length.
        List<FieldGoalStatsEntry> fgList = GetEventListByType<FieldGoalStatsEntry>(teamId);

        foreach(FieldGoalStatsEntry fgEntry in fgList)
        {
            if(fgEntry.PlayerId == playerId)
            {
                if(longestFG < fgEntry.YardsGained)
                {
                    longestFG = fgEntry.YardsGained;
                }
            }
        }

        return longestFG;
    }

    public int GetLongestKickByPlayerId(string teamId, string playerId)
    {
        // Takes the longest over kickoffs and punts together; field goals are not included.
        int longestKick = 0;
        List<KickOffStatsEntry> kickOffList = GetEventListByType<KickOffStatsEntry>(teamId);
        List<PuntingStatsEntry> puntList = GetEventListByType<PuntingStatsEntry>(teamId);

        foreach(KickOffStatsEntry kEntry in kickOffList)
        {
            if(kEntry.PlayerId == playerId)
            {
                if(longestKick < kEntry.KickDistance)
                {
                    longestKick = kEntry.KickDistance;
                }
            }
        }

        foreach(PuntingStatsEntry pEntry in puntList)
        {
            if(pEntry.PlayerId == playerId)
            {
                if(longestKick < pEntry.KickDistance)
                {
                    longestKick = pEntry.KickDistance;
                }
            }
        }

        return longestKick;
    }


    public int GetTotalKickReturnsByPlayerId(string teamId, string playerId)
    {
        int totalKickReturns = 0;
        // Kick returns are read from the opponent's kickoffs, counting only those with a positive
        // ReturnDistance by the player.
        List<KickOffStatsEntry> kickList = GetEventListByTypeOtherTeam<KickOffStatsEntry>(teamId);

        foreach(KickOffStatsEntry kEntry in kickList)
        {
            if(kEntry.ReturnPlayerId == playerId)
            {
                if(kEntry.ReturnDistance > 0)
                {
                    totalKickReturns++;
                }
            }
        }

        return totalKickReturns;
    }

    public int GetTotalKickReturnsDistanceByPlayerId(string teamId, string playerId)
    {
        int totalKickReturnDistance = 0;
        List<KickOffStatsEntry> kickList = GetEventListByTypeOtherTeam<KickOffStatsEntry>(teamId);

        foreach(KickOffStatsEntry kEntry in kickList)
        {
            if(kEntry.ReturnPlayerId == playerId)
            {
                if(kEntry.ReturnDistance > 0)
                {
                    totalKickReturnDistance += kEntry.ReturnDistance;
                }
            }
        }

        return totalKickReturnDistance;
    }

    public int GetLongestKickReturnsDistanceByPlayerId(string teamId, string playerId)
    {
        int longestReturn = 0;
        List<KickOffStatsEntry> kickList = GetEventListByTypeOtherTeam<KickOffStatsEntry>(teamId);

        foreach(KickOffStatsEntry kEntry in kickList)
        {
            if(kEntry.ReturnPlayerId == playerId)
            {
                if(kEntry.ReturnDistance > 0)
                {
                    if(longestReturn < kEntry.ReturnDistance)
                    {
                        longestReturn = kEntry.ReturnDistance;
                    }
                }
            }
        }

        return longestReturn;
    }

    public int GetTotalKickReturnTouchdownsByPlayerId(string teamId, string playerId)
    {
        int totalKickReturnTouchdowns = 0;
        List<TouchdownStatsEntry> tdList = GetEventListByTypeOtherTeam<TouchdownStatsEntry>(teamId);

        foreach(TouchdownStatsEntry tdEntry in tdList)
        {
            if(tdEntry.PlayerId == playerId)
            {
                // Only touchdowns whose play type is kickoff count as kick return touchdowns.
                if(tdEntry.EventType == ProtoMatchEvent.PlayTypes.kickoff)
                {
                    totalKickReturnTouchdowns++;
                }
            }
        }

        return totalKickReturnTouchdowns;
    }

    public int GetTotalDefenseTouchdownsByPlayerId(string teamId, string playerId)
    {
        int totalDefTouchdowns = 0;
        List<TouchdownStatsEntry> tdList = GetEventListByTypeOtherTeam<TouchdownStatsEntry>(teamId);

        foreach(TouchdownStatsEntry tdEntry in tdList)
        {
            if(tdEntry.PlayerId == playerId)
            {
                // Defensive touchdowns are opponent-logged touchdown entries of type interception
                // or fumble, credited to PlayerId.
                if(tdEntry.EventType == ProtoMatchEvent.PlayTypes.interception || tdEntry.EventType == ProtoMatchEvent.PlayTypes.fumble)
                {
                    totalDefTouchdowns++;
                }
            }
        }

        return totalDefTouchdowns;
    }

    public int GetPointAfterTryMadeByPlayerId(string teamId, string playerId)
    {
        int patMade = 0;
        List<PATStatsEntry> patList = GetEventListByType<PATStatsEntry>(teamId);

        foreach(PATStatsEntry patEntry in patList)
        {
            if(patEntry.PlayerId == playerId)
            {
                // Only a PointsScored value of exactly 1 counts as made; any other value, such as
                // 0 or 2, is skipped.
                if(patEntry.PointsScored == 1)
                {
                    patMade++;
                }
            }
        }

        return patMade;
    }

    public override string ToString ()
    {
        // Builds one line per stored entry, prefixed with its team id, grouped by team as m_log
        // enumerates them and in processing order within each team.
        string returnString = string.Empty;

        foreach(KeyValuePair<string, List<SimStatsEntry>> listPerTeamKV in m_log)
        {
            List<SimStatsEntry> loggedEvents = listPerTeamKV.Value;

            foreach(SimStatsEntry entry in loggedEvents)
            {
                returnString += ("Team Id " + listPerTeamKV.Key + ": ");
                returnString += entry.ToString();
                returnString += "\n";
            }
        }

        return returnString;
    }
}
