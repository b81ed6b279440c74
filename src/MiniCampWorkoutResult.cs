/*
 * Turns the dictionary that the server returns after a mini camp workout into typed values for one
 * player. The constructor reads every field once, converts the next workout timestamp to client
 * time, sums the four yield categories into TotalPoints and reports each category to StatManager;
 * missing scalar keys read as zero or empty. The yield and max dictionaries are kept so that
 * callers can look up points per key afterwards.
 */
using UnityEngine;
using System.Collections.Generic;
using com.wellezo.sps.entity;
using com.wellezo.sps.enums;
using UI.Scripts.Gui.Lib;
using com.wellezo.sps.data;
using com.wellezo.sps.enums.Draft;
using com.wellezo.sps.dialog;
using com.wellezo.sps.config;

public class MiniCampWorkoutResult
{
    public int  TotalPoints         		{ get { return totalPoints; } }
    public long NextWorkoutTime             { get { return nextWorkoutTime; } }
    public int MaxPossiblePoints            { get { return maxPossiblePoints; } }
    /// <summary>
    /// Computed on each read, so it falls as time passes and goes negative once the next workout
    /// time has been reached.
    /// </summary>
    public long TimeUntilNextWorkout        { get { return nextWorkoutTime - SVTime.CurrentUnix(); } }
    public string   BonusName               { get { return bonusName; } }
    public DraftPlayer DraftPlayer          { get { return m_draftPlayer; } }
    
    private int maxPossiblePoints       = 0;
    private int physical                = 0;
    private int playbook                = 0;
    private int trivia                  = 0;
    private int bonus                   = 0;
    private int totalPoints             = 0;
    private long    nextWorkoutTime     = 0;
    
    private DraftPlayer m_draftPlayer   = null;
    private string      bonusName       = string.Empty;
    
    private Dictionary <string, object> m_resultPack                = null;
    private Dictionary <string, object> m_yieldAmounts              = null;
    private Dictionary <string, object> m_maxYieldAmounts           = null;
    
    public MiniCampWorkoutResult(DraftPlayer player, Dictionary < string, object > resultPack)
    {
        m_draftPlayer = player;
        maxPossiblePoints = resultPack.GetOrDefault ("maxPossibleSkillPoints", 0);
        bonusName = resultPack.GetOrDefault ("bonusName", string.Empty);
        nextWorkoutTime = SVTime.ConvertServerTimeToClientTime((long)resultPack.GetOrDefault ("nextWorkoutTs", 0));

        m_yieldAmounts = resultPack.GetDictionary ("yieldAmounts");
        physical = m_yieldAmounts.GetOrDefault ("physical", 0);
        playbook = m_yieldAmounts.GetOrDefault ("playbook", 0);
        trivia = m_yieldAmounts.GetOrDefault ("trivia", 0);
        bonus = m_yieldAmounts.GetOrDefault ("bonus", 0);
        
        // Steps 1 to 4 tag physical, playbook, trivia and bonus; with 3 workouts complete, the
        // physical entry is labelled 3_1.
        TrackStat(player, 1, physical);
        TrackStat(player, 2, playbook);
        TrackStat(player, 3, trivia);
        TrackStat(player, 4, bonus);
        
        m_maxYieldAmounts =  resultPack.GetDictionary ("maxAmounts");
        
        // For example physical 3, playbook 2, trivia 1 and bonus 0 give 6.
        totalPoints = physical + playbook + trivia + bonus;
    }
    
    private void TrackStat(DraftPlayer player, int step, int val)
    {
        StatManager.Instance.TrackCount("resource_flow", "skill_points",
            "earn", player.PlayerId, DraftManager.Instance.GetDraftRound().ToString(),
            player.WorkoutsComplete + "_" + step, val );    
    }
    
    /// <summary>
    /// A key absent from the yields gives 0 instead of an exception.
    /// </summary>
    public int GetPointsEarned(string key)
    {
        int points = 0;
        
        if(m_yieldAmounts.ContainsKey(key))
        {
            points = m_yieldAmounts.GetOrDefault(key, 0);
        }
        
        return points;
    }
    
    /// <summary>
    /// Reads the server's maxAmounts, which is separate from the maxPossibleSkillPoints value
    /// behind MaxPossiblePoints.
    /// </summary>
    public int GetMaxPoints(string key)
    {
        int points = 0;
        
        if(m_maxYieldAmounts.ContainsKey(key))
        {
            points = m_maxYieldAmounts.GetOrDefault(key, 0);
        }
        
        return points;
    }
    
    public override string ToString()
    {
        return string.Format("[MiniCampWorkoutResult] physical:{0} playbook:{1} trivia:{2} bonus:{3}",
            this.physical,
            this.playbook,
            this.trivia,
            this.bonus);
    }
}
