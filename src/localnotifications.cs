/*
 * Builds the game's scheduled local notifications from the current game state. Generate runs a
 * fixed list of builders, all handed the same currentTime. Each builder looks up a configuration
 * record through NotificationManager.GetNotificationData and, in most cases, checks an experiment
 * variant. It then reads state from a manager singleton (league schedule, training, draft,
 * auctions, scouting, premium free agents) and queues entries with
 * NotificationManager.Instance.AddLocalNotification. Trigger times are Unix seconds. Several are
 * moved to a configured hour of the local day through SpecificLocalTime, which relies on the
 * ChangeTime and DateTimeToUnixTimestamp extension methods at the bottom of the class.
 */
using System;
using System.Collections.Generic;
using Wellezo.Zdk.ZLocalization;

/// <summary>
/// Because the class is static and top-level, ChangeTime and DateTimeToUnixTimestamp can be
/// DateTime extension methods, and the day-3 reactivation check calls DateTimeToUnixTimestamp that
/// way.
/// </summary>
static internal class LocalNotifications  
{
    /// <summary>
    /// One reactivation reminder. m_startTime is an offset in seconds added to currentTime,
    /// m_protoNotifId selects the configuration record, and the other two fields pass straight
    /// through to AddLocalNotification. As a struct it is copied into each
    /// CreateReactivationNotification call, so the day-0 block can change m_startTime on one local
    /// value between calls.
    /// </summary>
    private struct ReactivationNotification {
        public long m_startTime;
        public string m_protoNotifId;
        public string m_message;
        public NotificationSubtype m_notifSubType;

        public ReactivationNotification(long startTime = 0,
                                        string notifId = null,
                                        string message = null,
                                        NotificationSubtype notifSubtype = NotificationSubtype.End) {

            m_startTime = startTime;
            m_protoNotifId = notifId;
            m_message = message;
            m_notifSubType = notifSubtype;
        }
    }

    /// <summary>
    /// Ids of configuration records read through NotificationManager.GetNotificationData;
    /// ContractAutoRenew receives one of the two contract ids as its parameter.
    /// </summary>
    public const string GAME_SOON = "gameSoon";
    public const string GAME_NOW = "gameNow";
    public const string SCOUT_REMINDER = "scoutReminder";
    public const string TRAINING_COMPLETE = "trainingComplete";
    public const string AUCTION_SOON = "auctionSoon";
    public const string AUCTION_ENDED = "auctionEnded";
    public const string NEW_SEASON = "newSeason";
    public const string PLAYOFFS = "playoffs";
    public const string FANTASY_BONUS = "fantasyBonus";
    public const string CONTRACT_AUTO_RENEW_D1 = "contractD1";
    public const string CONTRACT_AUTO_RENEW_D21 = "contractD21";
    public const string PFA_AVAILABLE = "pfaAvailable";
    public const string PFA_EXPIRING = "pfaExpiring";
    public const string REACTIVATION_D0 = "reactivationD0";
    public const string REACTIVATION_D1 = "reactivationD1";
    public const string REACTIVATION_D2 = "reactivationD2";
    public const string REACTIVATION_D3 = "reactivationD3";
    public const string REACTIVATION_D7 = "reactivationD7";
    public const string REACTIVATION_D10 = "reactivationD10";
    public const string REACTIVATION_D14 = "reactivationD14";
    public const string DRAFT_PICK_AVAIL = "draft_avail";
    public const string DRAFT_MINICAMP_AVAIL = "minicamp_avail";

    /// <summary>
    /// Runtime value key whose integer, default 0, is added in seconds to the new-season trigger
    /// time.
    /// </summary>
    public const string NEWSEASON_OFFSET = "CZRT_NewSeasonLocalNotifOffset";

    private const string REPLACEMENT_PL = "pl";

    /// <summary>
    /// TrainingComplete, AuctionsSoon, AuctionsEnded, NewSeasons and Playoffs return when the
    /// variant is EXPERIMENT_OFF or higher, while ContractAutoRenew returns when it is below
    /// EXPERIMENT_OFF.
    /// </summary>
    private const int EXPERIMENT_ON = 1;
    private const int EXPERIMENT_OFF = 2;

    // for standard experiments the default values appear to be "off" and "on" .. wow
    private const int STANDARD_EXPERIMENT_OFF = 1;
    private const int STANDARD_EXPERIMENT_ON = 2;
    
    /// <summary>
    /// String package passed to ZLoc for most message texts; team names use the "NFLScreen" package
    /// instead.
    /// </summary>
    private const string LOC_PACKAGE =  "Dialogs";

    /// <summary>
    /// Every builder is called with the same currentTime, so all trigger offsets are measured from
    /// one instant; the two ContractAutoRenew calls differ in the configuration id alone.
    /// </summary>
    public static void Generate(long currentTime, long debugTime) {
        UserGamesStarting(currentTime);
        TrainingComplete(currentTime);
        DraftAvailable(currentTime);
        MiniCampAvailable(currentTime);
        AuctionsSoon(currentTime);
        AuctionsEnded(currentTime);
        NewSeasons(currentTime);
        Playoffs(currentTime);
        ScoutingReminders(currentTime);
        ContractAutoRenew(currentTime, CONTRACT_AUTO_RENEW_D1);
        ContractAutoRenew(currentTime, CONTRACT_AUTO_RENEW_D21);
        PremiumFreeAgentsReminders(currentTime);
        GenerateReactivationNotifs(currentTime, debugTime);
    }
    
    // Reactivation Notification
    private static void GenerateReactivationNotifs(long currentTime, long debugTime = 0) {
        // All four managers are dereferenced below (team lookup, IsFTUEComplete, queueing), so the
        // method queues nothing unless every one of them exists.
        if (TeamManager.Instance == null || NFLFTUEManager.Instance == null || 
            ExperimentManager.Instance == null || NotificationManager.Instance == null) {
            return;
        }
        
        // A null team skips the day-0 branch and the day-3 reminder, but the day-1, 2, 7, 10 and
        // 14 reminders still go ahead.
        NFLTeam team = TeamManager.Instance.GetNFLTeam();
        if (team != null) {
            bool ftueFinished = NFLFTUEManager.Instance.IsFTUEComplete();
            ReactivationNotification notification = new ReactivationNotification();
            notification.m_message = ZLoc.T2(LOC_PACKAGE, "ReactivationMessageDay0", "team", team.Name);
            notification.m_notifSubType = NotificationSubtype.ReactivationDay0;
            notification.m_protoNotifId = REACTIVATION_D0;

            // When the day-0 variant is above STANDARD_EXPERIMENT_OFF and IsFTUEComplete is false,
            // reminders at 1, 2, 6 and 24 hours are queued and the early return skips the
            // later-day reminders for this run.
            if (ExperimentManager.GetExperimentVariant("nfl_notif_0day") > STANDARD_EXPERIMENT_OFF && !ftueFinished) {
                notification.m_startTime = 3600;
                CreateReactivationNotification(notification, currentTime);
                notification.m_startTime = 7200;
                CreateReactivationNotification(notification, currentTime);
                notification.m_startTime = 21600;
                CreateReactivationNotification(notification, currentTime);
                // This is the one day-0 offset of at least 86400, so
                // CreateReactivationNotification may move it to the configured hour of its local
                // day, while the three shorter offsets stay exact.
                notification.m_startTime = 86400;
                CreateReactivationNotification(notification, currentTime);
                return;
            }
        }

        

        // The day-1 to day-14 reminders follow one pattern: the struct is filled, then queued when
        // that day's own experiment key has a variant above STANDARD_EXPERIMENT_OFF. Offsets are
        // 1, 2, 3, 7, 10 and 14 days in seconds.
        ReactivationNotification day1Notif = new ReactivationNotification();
        day1Notif.m_message        = ZLoc.T2(LOC_PACKAGE, "ReactivationMessageDay1");
        day1Notif.m_notifSubType   = NotificationSubtype.ReactivationDay1;
        day1Notif.m_protoNotifId   = REACTIVATION_D1;
        day1Notif.m_startTime      = 86400;
        if (ExperimentManager.GetExperimentVariant("nfl_notif_1day") > STANDARD_EXPERIMENT_OFF) {
            CreateReactivationNotification(day1Notif, currentTime);
        } 
        
        ReactivationNotification day2Notif = new ReactivationNotification();
        day2Notif.m_message        = ZLoc.T2(LOC_PACKAGE, "ReactivationMessageDay2");
        day2Notif.m_notifSubType   = NotificationSubtype.ReactivationDay2;
        day2Notif.m_protoNotifId   = REACTIVATION_D2;
        day2Notif.m_startTime      = 172800;
        if (ExperimentManager.GetExperimentVariant("nfl_notif_2day") > STANDARD_EXPERIMENT_OFF) {
            CreateReactivationNotification(day2Notif, currentTime);
        }
        
        ReactivationNotification day3Notif = new ReactivationNotification();
        if (team != null) {
            // The day-3 message names the team's quarterback with the highest "ovr"; with no team
            // or no such player this reminder is left out.
            NFLPlayer qb = team.GetTopPlayerByPositionAndAttribute("QB", "ovr");
            if (qb != null) {
                day3Notif.m_message        = ZLoc.T2(LOC_PACKAGE, "ReactivationMessageDay3", "quarterback", qb.FullNameAbbrev);
                day3Notif.m_notifSubType   = NotificationSubtype.ReactivationDay3;
                day3Notif.m_protoNotifId   = REACTIVATION_D3;
                day3Notif.m_startTime      = 259200;
                if (ExperimentManager.GetExperimentVariant("nfl_notif_3day") > STANDARD_EXPERIMENT_OFF) {
                    // Day 3 is queued while the current Unix time is less than 86400 seconds past
                    // SVGameManager's metadata timestamp. That timestamp goes to local time and
                    // back through DateTimeToUnixTimestamp before the comparison.
                    if(SVTime.CurrentUnix() < SVGameManager.Instance.GetMetadataTimeStamp().ToLocalTime().AddSeconds(86400).DateTimeToUnixTimestamp()) {
                        CreateReactivationNotification(day3Notif, currentTime);
                    }
                }
            }
        }
        

        ReactivationNotification day7Notif = new ReactivationNotification();
        day7Notif.m_message        = ZLoc.T2(LOC_PACKAGE, "ReactivationMessageDay7");
        day7Notif.m_notifSubType   = NotificationSubtype.ReactivationDay7;
        day7Notif.m_protoNotifId   = REACTIVATION_D7;
        day7Notif.m_startTime      = 604800;
        if (ExperimentManager.GetExperimentVariant("nfl_notif_7day") > STANDARD_EXPERIMENT_OFF) {
            CreateReactivationNotification(day7Notif, currentTime);
        }
        
        ReactivationNotification day10Notif = new ReactivationNotification();
        day10Notif.m_message        = ZLoc.T2(LOC_PACKAGE, "ReactivationMessageDay10");
        day10Notif.m_notifSubType   = NotificationSubtype.ReactivationDay10;
        day10Notif.m_protoNotifId   = REACTIVATION_D10;
        day10Notif.m_startTime      = 864000;
        if (ExperimentManager.GetExperimentVariant("nfl_notif_10day") > STANDARD_EXPERIMENT_OFF) {
            CreateReactivationNotification(day10Notif, currentTime);
        }

        ReactivationNotification day14Notif = new ReactivationNotification();
        day14Notif.m_message        = ZLoc.T2(LOC_PACKAGE, "ReactivationMessageDay14");
        day14Notif.m_notifSubType   = NotificationSubtype.ReactivationDay14;
        day14Notif.m_protoNotifId   = REACTIVATION_D14;
        day14Notif.m_startTime      = 1209600;
        if (ExperimentManager.GetExperimentVariant("nfl_notif_14day") > STANDARD_EXPERIMENT_OFF) {
            CreateReactivationNotification(day14Notif, currentTime);
        }
    }

    /// <summary>
    /// A missing configuration record drops the reminder without error. The trigger is currentTime
    /// plus the offset. For offsets of a day or more with a positive notificationTime,
    /// SpecificLocalTime keeps the calendar day and sets the hour. Example: currentTime + 86400
    /// falling at 21:30 local with notificationTime 18 becomes 18:00 that day, 3.5 hours earlier.
    /// </summary>
    private static void CreateReactivationNotification(ReactivationNotification notification, long currentTime) {
        ProtoNotificationData protoNote = NotificationManager.GetNotificationData(notification.m_protoNotifId);
        if (protoNote == null) return;

        long notifTime = currentTime + (long)notification.m_startTime;
        if (protoNote.notificationTime > 0 && notification.m_startTime >= 86400) { // 1 day
            notifTime = (long)SpecificLocalTime(notifTime, protoNote.notificationTime);
        }
        // The id appends "_" and the trigger time, so the four day-0 reminders, which share one
        // configuration id, get different ids. Tier is passed one lower than configured, as in
        // every builder here.
        NotificationManager.Instance.AddLocalNotification(notification.m_notifSubType,
                                                                     protoNote.tier - 1,
                                                                     protoNote.notificationId + "_" + notifTime.ToString(),
                                                                     notification.m_message,
                                                                     notifTime,
                                                                     NotificationAggregation.None, String.Empty,
                                                                     "reactivation", protoNote.notificationId, notifTime.ToString());
    }


    /// <summary>
    /// For each of the user's non-bye matches, this queues a "game now" and a "game soon" reminder.
    /// Both configuration records must exist or nothing is queued. Ids are the configured id plus
    /// the week number, giving one id per kind per week.
    /// </summary>
    private static void UserGamesStarting(long currentTime) 
    {
        ProtoNotificationData gameNowProto  = NotificationManager.GetNotificationData(GAME_NOW);
        ProtoNotificationData gameSoonProto = NotificationManager.GetNotificationData(GAME_SOON);
        if (gameNowProto == null || gameSoonProto == null) {
            return;
        }

        // Variants are read once, before the loop, and apply to every match.
        int variantNow  = ExperimentManager.GetExperimentVariant(gameNowProto.experiment);
        int variantSoon = ExperimentManager.GetExperimentVariant(gameSoonProto.experiment);

        List<ScheduleEntry> matches = LeagueManager.Instance.GetMatchesForTeam(TeamManager.Instance.UserTeamId);
        if (matches != null) {
            foreach (ScheduleEntry match in matches){
                if (match == null || match.isByeWeek) {
                    continue;
                }
                if (TeamManager.Instance == null || match == null || string.IsNullOrEmpty(match.homeTeam.teamId) || string.IsNullOrEmpty(match.awayTeam.teamId)) {
                    continue;
                }
                // The opponent starts as the home team and switches to the away team when the home
                // team is the user's.
                string opponentId = match.homeTeam.teamId;
                if (TeamManager.Instance.UserTeamId == opponentId) {
                    opponentId = match.awayTeam.teamId;
                }
                ProtoTeam protoTeam = TeamManager.Instance.GetProtoTeamById(opponentId);
                if (protoTeam == null) {
                    continue;
                }

                // The opponent's name is localized from its proto team name as a key in the
                // "NFLScreen" package.
                string opponentName = ZLoc.T2("NFLScreen", protoTeam.name);

                // The counts come from the user's current roster, not from the match. A starter
                // counts when confidence or energy is below a runtime trigger, default 40 for
                // both; one player can add to both counts.
                int numLowStarters = 0;
                int numLowEnergyStarters = 0;

                NFLTeam myTeam = TeamManager.Instance.GetNFLTeam();
                if (myTeam != null) {
                    List<NFLPlayer> players = myTeam.GetPlayerList();
                    if (players != null) {
                        foreach (NFLPlayer player in players) {
                            if (player != null && myTeam.IsStarter(player)) {
                                if (player.Confidence < SVZRuntime.Current.GetOrDefault("CZRT_Confidence_Trigger", 40)) {
                                    numLowStarters++;
                                }
                                if (player.Energy < SVZRuntime.Current.GetOrDefault("CZRT_Energy_Trigger", 40)) {
                                    numLowEnergyStarters++;
                                }
                            }
                        }
                    }
                }

                // Example for the clamp below: match at 10000, warningSeconds 300, currentTime
                // 9800 gives 9700, raised to 9801. A match already started is excluded by the
                // timestamp test.
                if (variantNow <= STANDARD_EXPERIMENT_OFF && match.timestamp > currentTime) {
                    // The warning time is clamped into [currentTime + 1, match.timestamp], so a
                    // warning already in the past fires one second from now instead of being
                    // dropped.
                    long matchTime = Math.Clamp(match.timestamp - gameNowProto.warningSeconds, currentTime + 1, match.timestamp);
                    string message = ZLoc.T2(LOC_PACKAGE, "Notifications_GameNow_Title", "opponent", opponentName) + " " + ZLoc.T2(LOC_PACKAGE, "Notifications_GameNow");
                    NotificationManager.Instance.AddLocalNotification (NotificationSubtype.GameNow,
                                                                       gameNowProto.tier - 1,
                                                                       gameNowProto.notificationId + match.weekNumber,
                                                                       message,
                                                                       matchTime,
                                                                       NotificationAggregation.None,
                                                                       String.Empty,
                                                                       "gamesim", 
                                                                       "game_starting_now",
                                                                       protoTeam.name);
                }

                // Unlike game-now, no clamp is applied: if the warning moment is not after
                // currentTime, no game-soon reminder is queued for that match.
                long matchTimeSoon = match.timestamp - gameSoonProto.warningSeconds;
                if (variantSoon <= STANDARD_EXPERIMENT_OFF && matchTimeSoon > currentTime) {
                    string message = String.Empty;
                    // Energy wins over confidence. Example with both thresholds at the default 5:
                    // six low-energy starters and seven low-confidence ones choose the energy
                    // text; four and seven choose the confidence text.
                    if (numLowEnergyStarters >= SVZRuntime.Current.GetOrDefault("CZRT_Energy_Notif_Count", 5)) {
                        message = "Notifications_GameSoon_EnergyLow";
                    }
                    else if (numLowStarters >= SVZRuntime.Current.GetOrDefault("CZRT_Confidence_Notif_Count", 5)) {
                        message = "Notifications_GameSoon_ConfidenceLow";
                    }
                    else {
                        message = "Notifications_GameSoon";
                    }
                    
                    message = ZLoc.T2(LOC_PACKAGE, message);
                    // Minutes use integer division of warningSeconds, so 900 shows 15 and 90 shows
                    // 1.
                    string title = ZLoc.T2(LOC_PACKAGE, "Notifications_GameSoon_Title", "opponent", opponentName, "minutes", (gameSoonProto.warningSeconds / 60).ToString() );

                    NotificationManager.Instance.AddLocalNotification (NotificationSubtype.GameSoon,
                                                                       gameSoonProto.tier - 1,
                                                                       gameSoonProto.notificationId + match.weekNumber,
                                                                       title +" "+ message,
                                                                       matchTimeSoon,
                                                                       NotificationAggregation.None, 
                                                                       String.Empty,
                                                                       "gamesim", 
                                                                       "game_starting_soon",
                                                                       protoTeam.name);
                }
            }
        }
    }

    /// <summary>
    /// Stored match reminders are queued first, then possibly one for the user's current-week
    /// opponent. notificationIndex increases across both steps, so every reminder from one run gets
    /// a different id suffix.
    /// </summary>
    private static void ScoutingReminders(long currentTime) 
    {
        if(!ScoutingManager.Instance.IsFeatureEnabled) {
            return;
        }
        List<string> matchReminders = ScoutingManager.Instance.GetMatchReminders();
        int notificationIndex = 0;

        if (matchReminders != null) {
            foreach (string matchKey in matchReminders) {
                SetScoutingReminder(currentTime, matchKey, "Notifications_ScoutingReminder", notificationIndex++);
            }
        }

        // Week 0 and weeks from WeeksInSeason on are excluded; CurrentWeek above 0 also keeps
        // CurrentWeek - 1 from going negative.
        if(LeagueManager.Instance.CurrentWeek > 0 && LeagueManager.Instance.CurrentWeek < LeagueManager.Instance.WeeksInSeason) {
            string uid = TeamManager.Instance.UserTeamId;
            if(string.IsNullOrEmpty(uid)) {
                return;
            }

            ScheduleEntry match = LeagueManager.Instance.GetMatchForWeek(uid, LeagueManager.Instance.CurrentWeek);
            if(match != null && !match.isByeWeek && !match.isTBDWeek) {
                string nextOppId = (match.homeTeam.teamId == uid) 
                    ? match.awayTeam.teamId 
                    : match.homeTeam.teamId;

                // The reminder is for the opponent's match in the previous week, so the user can
                // scout the team they face next.
                ScheduleEntry nextOppMatchEntry = LeagueManager.Instance.GetMatchForWeek(nextOppId, LeagueManager.Instance.CurrentWeek - 1);
                // The Contains test keeps a match already queued from the stored reminders from
                // being queued twice.
                if (nextOppMatchEntry != null && !nextOppMatchEntry.isByeWeek && !nextOppMatchEntry.isTBDWeek && (matchReminders == null || !matchReminders.Contains(nextOppMatchEntry.UniqueKey))) {
                    SetScoutingReminder(currentTime, nextOppMatchEntry.UniqueKey, "Notifications_ScoutingNextOpponent", notificationIndex++);
                }
            }
        }
    }
    
    /// <summary>
    /// The reminder fires at the match's own timestamp, not ahead of it, and matches not after
    /// currentTime are skipped. The id is the configured id plus the caller's index, so callers
    /// pass distinct indexes.
    /// </summary>
    private static void SetScoutingReminder(long currentTime, string uniqueKey, string locKey, int notificationIndex) {
        ProtoNotificationData notificationProto = NotificationManager.GetNotificationData(SCOUT_REMINDER);
        ScheduleEntry match = LeagueManager.Instance.GetMatchByUniqueKey(uniqueKey);
        if (notificationProto == null || match == null) {
            return;
        }

        if (TeamManager.Instance != null) {

            var homeTeam = ZLoc.T2("NFLScreen", TeamManager.Instance.GetProtoTeamById(match.homeTeam.teamId).name);
            var awayTeam = ZLoc.T2("NFLScreen", TeamManager.Instance.GetProtoTeamById(match.awayTeam.teamId).name);
            
            long matchTimestamp = match.timestamp;
            
            if(matchTimestamp > currentTime) {
                NotificationManager.Instance.AddLocalNotification (NotificationSubtype.Scouting,
                                                                   notificationProto.tier - 1,
                                                                   notificationProto.notificationId + notificationIndex,
                                                                   ZLoc.T2(LOC_PACKAGE, locKey, "awayTeam", awayTeam, "homeTeam", homeTeam),
                                                                   matchTimestamp,
                                                                   NotificationAggregation.None, 
                                                                   String.Empty,
                                                                   "gamesim", 
                                                                   "scouting_reminder",
                                                                   match.timestamp.ToString());
            }
        }
    }
    
    /// <summary>
    /// Available scouts get an expiring reminder and Backlog scouts an available reminder; other
    /// states are ignored. One index runs across both kinds.
    /// </summary>
    private static void PremiumFreeAgentsReminders(long currentTime) 
    {
        int index = 0;
        foreach(var scout in PremiumFreeAgentManager.Instance.GetScoutList()) {
            if(scout.GetState() == PremiumFreeAgentScout.StateEnum.Available) {
                SetPFAExpiringNotif(scout, index++);
            }
            else if(scout.GetState() == PremiumFreeAgentScout.StateEnum.Backlog) {
                SetPFAAvailableNotif(scout, index++);
            }
        }
    }
    
    /// <summary>
    /// Public, so it checks the state again. It uses SVTime.CurrentUnix rather than a passed time.
    /// Example: 3600 seconds remaining and warningSeconds 600 give now + 3000. A result before now,
    /// meaning remaining time shorter than the warning, is dropped.
    /// </summary>
    public static void SetPFAAvailableNotif(PremiumFreeAgentScout scout, int notificationIndex) {
        if(scout.GetState() != PremiumFreeAgentScout.StateEnum.Backlog) {
            return;
        }
        
        long availableTime = scout.GetTimeRemaining() + SVTime.CurrentUnix();
        ProtoNotificationData notificationProto = NotificationManager.GetNotificationData(PFA_AVAILABLE);
        if(notificationProto == null) {
            return;
        }
         
        availableTime -= notificationProto.warningSeconds;
        if(availableTime < SVTime.CurrentUnix()) {
            return;
        }

        NotificationManager.Instance.AddLocalNotification (NotificationSubtype.PremiumFreeAgent,
                                                           notificationProto.tier - 1,
                                                           notificationProto.notificationId + notificationIndex,
                                                           ZLoc.T2(LOC_PACKAGE, "Notifications_PFAAvailable"),
                                                           availableTime,
                                                           NotificationAggregation.None, 
                                                           String.Empty,
                                                           "pfa", 
                                                           "available",
                                                           availableTime.ToString());
    }
    
    
    /// <summary>
    /// For a Backlog scout, scout.AvailableTime is added on top of the remaining time. Example: 600
    /// remaining, AvailableTime 7200, warningSeconds 1800 give now + 6000. An Available scout with
    /// 1200 remaining and the same warning gives a past time and is dropped.
    /// </summary>
    public static void SetPFAExpiringNotif(PremiumFreeAgentScout scout, int notificationIndex) {
        if(scout.GetState() != PremiumFreeAgentScout.StateEnum.Available &&
           scout.GetState() != PremiumFreeAgentScout.StateEnum.Backlog) {
            return;
        }
        
        long timeLeft = scout.GetTimeRemaining() + SVTime.CurrentUnix();
        if(scout.GetState() == PremiumFreeAgentScout.StateEnum.Backlog) {
            timeLeft += scout.AvailableTime;
        }
        ProtoNotificationData notificationProto = NotificationManager.GetNotificationData(PFA_EXPIRING);
        if(notificationProto == null) {
            return;
        }
         
        timeLeft -= notificationProto.warningSeconds;
        if(timeLeft < SVTime.CurrentUnix()) {
            return;
        }

        NotificationManager.Instance.AddLocalNotification (NotificationSubtype.PremiumFreeAgent,
                                                           notificationProto.tier - 1,
                                                           notificationProto.notificationId + notificationIndex,
                                                           ZLoc.T2(LOC_PACKAGE, "Notifications_PFAExpiring", 
                                                                   "playerName", scout.GetNFLPlayer().FullName, 
                                                                   "percentage", TextFormatter.Percentage(scout.UpgradeOverCurrentPosition()), 
                                                                   "position", scout.GetNFLPlayer().Position),
                                                           timeLeft,
                                                           NotificationAggregation.None, 
                                                           String.Empty,
                                                           "pfa", 
                                                           "expiring",
                                                           timeLeft.ToString());
    }
    
    
    
    /// <summary>
    /// Queues one reminder at the earliest positive workout cooldown among the minicamp players.
    /// When the variant is at or below STANDARD_EXPERIMENT_OFF, or when no player has a positive
    /// cooldown, nothing is queued. Example: cooldowns 0, 300 and 120 give currentTime + 120.
    /// </summary>
    private static void MiniCampAvailable(long currentTime) {
        ProtoNotificationData notifProto = NotificationManager.GetNotificationData(DRAFT_MINICAMP_AVAIL);
        if(notifProto == null) {
            return;
        }
        int variant = ExperimentManager.GetExperimentVariant(notifProto.experiment);
        if(variant <= STANDARD_EXPERIMENT_OFF) {
            return;
        }
        
        List<DraftPlayer> players = DraftManager.Instance.MiniCampPlayers;
        
        // Get a list of all cooldown times.
        List<long> cooldowns = new List<long>();
        foreach(DraftPlayer player in players) {
            if(player.TimeUntilNextWorkout > 0) {
                cooldowns.Add(player.TimeUntilNextWorkout);
            }
        }
        if(cooldowns.Count == 0) {
            return;
        }
        
        // Sort the cooldown times
        cooldowns.Sort();
        
        // Get the earliest in the list
        long minTimeRemaining = cooldowns[0];
        
        // Add the current time to the difference to get the notif time
        long startNotifTime = minTimeRemaining + currentTime;
        
        DraftManager.LogWarning("Draft Ready: " + startNotifTime);
        
        NotificationManager.Instance.AddLocalNotification(NotificationSubtype.MiniCamp,
                                                          notifProto.tier - 1,
                                                          notifProto.notificationId,
                                                          ZLoc.T(LOC_PACKAGE, "Notifications_MiniCampAvailable", (Dictionary<string, object>)null),
                                                          startNotifTime,
                                                          NotificationAggregation.None, 
                                                          string.Empty,
                                                          "minicamp",
                                                          "minicamp_ready",
                                                          "minicamp");
    }

    /// <summary>
    /// Trigger is seconds until the draft, plus currentTime, plus the runtime
    /// "CZRT_DraftNotifOffset" value (default 0). Example: 7200 until the draft with offset -600
    /// gives currentTime + 6600. It uses a fixed id, so one draft reminder per configuration.
    /// </summary>
    private static void DraftAvailable(long currentTime) {
        int notifOffset = SVZRuntime.Values.GetOrDefault("CZRT_DraftNotifOffset", 0);
        
        ProtoNotificationData notifProto = NotificationManager.GetNotificationData(DRAFT_PICK_AVAIL);
        if(notifProto == null) {
            return;
        }
        int variant = ExperimentManager.GetExperimentVariant(notifProto.experiment);
        if(variant <= STANDARD_EXPERIMENT_OFF) {
            return;
        }
        
        long secondsUntilDraft = DraftManager.Instance.GetSecondsUntilDraft();
        
        long startNotifTime = secondsUntilDraft + currentTime + notifOffset;
        
        DraftManager.LogWarning("Draft Ready: " + startNotifTime);
        
        NotificationManager.Instance.AddLocalNotification(NotificationSubtype.Draft,
                                                          notifProto.tier - 1,
                                                          notifProto.notificationId,
                                                          ZLoc.T(LOC_PACKAGE, "Notifications_DraftAvailable", (Dictionary<string, object>)null),
                                                          startNotifTime,
                                                          NotificationAggregation.None, 
                                                          string.Empty,
                                                          "draft",
                                                          "draft_ready",
                                                          "draft");
    }

    /// <summary>
    /// Runs when the variant is below EXPERIMENT_OFF and the server reports practice time
    /// remaining. The message shows the activity's localized name, while the tracking field gets
    /// the raw activity string.
    /// </summary>
    private static void TrainingComplete(long currentTime) 
    {
        ProtoNotificationData notifProto = NotificationManager.GetNotificationData(TRAINING_COMPLETE);
        if(notifProto == null) {
            return;
        }
        int variant = ExperimentManager.GetExperimentVariant(notifProto.experiment);
        if(variant >= EXPERIMENT_OFF) {
            return;
        }
        
        long timeRemaining = TrainingManager.Instance.ServerPracticeDurationRemaining;
        string type = TrainingManager.Instance.CurrentTrainingActivity;
        
        string practice = ZLoc.T2(TextFormatter.dialogsStringPackage, TrainingManager.Instance.CurrentTrainingActivity);
        
        if (timeRemaining > 0) {
            NotificationManager.Instance.AddLocalNotification (NotificationSubtype.Practice,
                                                               notifProto.tier - 1,
                                                               notifProto.notificationId,
                                                               ZLoc.T2(LOC_PACKAGE, "Notifications_PracticeComplete", "practice", practice),
                                                               currentTime + timeRemaining,
                                                               NotificationAggregation.None, 
                                                               String.Empty,
                                                               "training",
                                                               "training_completed",
                                                               type);
        }
    }

    /// <summary>
    /// Bids and watched auctions are merged by auction id, so an auction both bid on and watched is
    /// queued once; the watched entry, written second, replaces the bid entry. Entries need
    /// roundNum at most 0 and positive time left.
    /// </summary>
    private static void AuctionsSoon(long currentTime) 
    {
        ProtoNotificationData notifProto = NotificationManager.GetNotificationData(AUCTION_SOON);
        if(notifProto == null) {
            return;
        }
        int variant = ExperimentManager.GetExperimentVariant(notifProto.experiment);
        if(variant >= EXPERIMENT_OFF) {
            return;
        }
        
        Dictionary<string, KeyValuePair<string, AuctionBidItem>> auctions = new Dictionary<string, KeyValuePair<string, AuctionBidItem>>();
        
        Dictionary<string, AuctionBidItem> myBids = AuctionManager.Instance.GetMyBids();
        if (myBids != null) {
            foreach (AuctionBidItem bid in myBids.Values) {
                long timeLeft = bid.UpdateAndGetTimeLeft();
                if (bid.roundNum <= 0 && timeLeft > 0) {
                    KeyValuePair<string, AuctionBidItem> kvPair = new KeyValuePair<string, AuctionBidItem>(bid.GetNFLPlayer().FullName, bid);
                    auctions[bid.auctionId] = kvPair;
                }
            }
        }

        Dictionary<string, AuctionBidItem> myWatched = AuctionManager.Instance.GetMyWatchedAuctions();
        if (myWatched != null) {
            foreach (AuctionBidItem bid in myWatched.Values) {
                long timeLeft = bid.UpdateAndGetTimeLeft();
                if (bid.roundNum <= 0 && timeLeft > 0) {
                    KeyValuePair<string, AuctionBidItem> kvPair = new KeyValuePair<string, AuctionBidItem>(bid.GetNFLPlayer().FullName, bid);
                    auctions[bid.auctionId] = kvPair;
                }
            }
        }
        
        foreach(KeyValuePair<string, KeyValuePair<string, AuctionBidItem>> auc in auctions) {
            // Time left is read again here. Example: 1800 seconds left with warningSeconds 300
            // gives currentTime + 1500. The id suffix is the player's full name stored as the
            // outer key.
            long time = (long)(currentTime + auc.Value.Value.UpdateAndGetTimeLeft() - notifProto.warningSeconds);
            NotificationManager.Instance.AddLocalNotification(NotificationSubtype.AuctionBid,
                                                               notifProto.tier - 1,
                                                               notifProto.notificationId + auc.Key,
                                                               ZLoc.T2(LOC_PACKAGE, "Notifications_AuctionSoon", "name", auc.Value.Key, "seconds", notifProto.warningSeconds),
                                                               time,
                                                               NotificationAggregation.None, 
                                                               String.Empty,
                                                               "auction",
                                                               "auction_ending_bid",
                                                               auc.Value.Value.GetNFLPlayer().FullName);
        }
    }

    /// <summary>
    /// Queues one reminder per own auctioned player with roundNum at most 0 and time left, firing
    /// at the end of the auction. The auction id keeps the ids distinct.
    /// </summary>
    private static void AuctionsEnded(long currentTime) 
    {
        ProtoNotificationData notifProto = NotificationManager.GetNotificationData(AUCTION_ENDED);
        if(notifProto == null) {
            return;
        }
        int variant = ExperimentManager.GetExperimentVariant(notifProto.experiment);
        if(variant >= EXPERIMENT_OFF) {
            return;
        }
                        
        Dictionary<string, AuctionSellItem> myAuction = AuctionManager.Instance.GetMyAuctionedPlayers();
        if (myAuction != null) {
            foreach (AuctionSellItem auc in myAuction.Values) {
                long timeLeft = auc.UpdateAndGetTimeLeft();
                long time = currentTime + timeLeft;
                if (auc.roundNum <= 0 && timeLeft > 0) {
                    NotificationManager.Instance.AddLocalNotification(NotificationSubtype.AuctionSell,
                                                                      notifProto.tier - 1,
                                                                      notifProto.notificationId + auc.auctionId,
                                                                      ZLoc.T2(LOC_PACKAGE, "Notifications_AuctionEnded", "name", auc.GetNFLPlayer().FullName),
                                                                      time,
                                                                      NotificationAggregation.None, 
                                                                      String.Empty,
                                                                      "auction",
                                                                      "auction_ending_sell",
                                                                      auc.GetNFLPlayer().FullName);
                }
            }
        }
    }

    /// <summary>
    /// The next season start is moved to the configured hour of its local day, shifted by
    /// NEWSEASON_OFFSET, then repeated timesToQueue times one season apart. Example: DaysPerSeason
    /// 14 and timesToQueue 3 give offsets 0, 1209600 and 2419200; ids end in 0, 1 and 2.
    /// </summary>
    private static void NewSeasons(long currentTime)
    {
        ProtoNotificationData notifProto =  NotificationManager.GetNotificationData(NEW_SEASON);
        if(notifProto == null) {
            return;
        }
        int variant = ExperimentManager.GetExperimentVariant(notifProto.experiment);
        if(variant >= EXPERIMENT_OFF) {
            return;
        }
        
        // Used for the tracking field, as a short date in the current culture's format of the
        // local start time.
        var nextSeasonStartTimeStamp = SVTime.ToLocalDateTime(LeagueManager.Instance.NextSeasonStartTimestamp);
        
        long notifTime = (long)SpecificLocalTime(LeagueManager.Instance.NextSeasonStartTimestamp, notifProto.notificationTime) 
            + SVZRuntime.Values.GetOrDefault(NEWSEASON_OFFSET, 0);
        long seasonSeconds = LeagueManager.Instance.DaysPerSeason * 86400;

        for(int i = 0; i < notifProto.timesToQueue; i++) {
            long time = notifTime + (seasonSeconds * i);

            NotificationManager.Instance.AddLocalNotification (NotificationSubtype.NewSeason,
                                                               notifProto.tier - 1,
                                                               notifProto.notificationId + i.ToString(),
                                                               ZLoc.T2(LOC_PACKAGE, "Notifications_NewSeason"),
                                                               time,
                                                               NotificationAggregation.None, 
                                                               String.Empty,
                                                               "announcement",
                                                               "newseason_starting",
                                                               nextSeasonStartTimeStamp.ToString("d"));
        }
    }

    private static void Playoffs(long currentTime) 
    {
        ProtoNotificationData notifProto = NotificationManager.GetNotificationData(PLAYOFFS);
        if (notifProto == null) {
            return;
        }
        int variant = ExperimentManager.GetExperimentVariant(notifProto.experiment);
        if (variant >= EXPERIMENT_OFF) {
            return;
        }
        // The hour is set on the postseason start's local calendar day, so the reminder can fall
        // before the postseason actually starts.
        long notifTime = (long)SpecificLocalTime(LeagueManager.Instance.PostSeasonStartTimestamp, notifProto.notificationTime);
        NotificationManager.Instance.AddLocalNotification(NotificationSubtype.Playoffs,
                                                           notifProto.tier - 1,
                                                           notifProto.notificationId,
                                                           ZLoc.T2(LOC_PACKAGE, "Notifications_Playoffs"),
                                                           notifTime,
                                                           NotificationAggregation.None,
                                                           String.Empty,
                                                           "announcement",
                                                           "playoff",
                                                           String.Empty);
    }

    /// <summary>
    /// Shared by both contract reminders. It runs when the variant is EXPERIMENT_OFF or higher.
    /// Text key, tracking categories and subtype come from the record, with null read as empty.
    /// Enum.Parse matches the subtype name case-sensitively and throws ArgumentException for an
    /// unknown one.
    /// </summary>
    private static void ContractAutoRenew(long currentTime, string notificationId)
    {
        ProtoNotificationData notifProto = NotificationManager.GetNotificationData(notificationId);
        if (notifProto == null) {
            return;
        }

        int variant = ExperimentManager.GetExperimentVariant(notifProto.experiment);
        if (variant < EXPERIMENT_OFF) {
            return;
        }

        string locKey = string.IsNullOrEmpty(notifProto.locTag) ? string.Empty : notifProto.locTag;
        string trackingCat =  string.IsNullOrEmpty(notifProto.trackingCategory) ? string.Empty : notifProto.trackingCategory;
        string trackingSubCat =  string.IsNullOrEmpty(notifProto.trackingSubCategory) ? string.Empty : notifProto.trackingSubCategory;
        string notifSubType = string.IsNullOrEmpty(notifProto.notifSubType) ? string.Empty : notifProto.notifSubType;

        NotificationSubtype subType = NotificationSubtype.Other;
        if (!string.IsNullOrEmpty(notifSubType)) {
            subType = (NotificationSubtype)Enum.Parse(typeof(NotificationSubtype), notifSubType);
        }

        // This value is a count of weeks; times weekLength it spaces the repeats one season apart.
        long weeksPerSeason = (	LeagueManager.Instance.SeasonLength + LeagueManager.Instance.PostSeasonLength);
        long weekLength = LeagueManager.Instance.WeekLength;
        long seasonStart = LeagueManager.Instance.CurrentSeasonStartTimestamp;
        // Example: notificationDay 3, weekLength 86400, warningSeconds 3600 give seasonStart +
        // 169200. With SeasonLength 14 and PostSeasonLength 3, repeats are 17 * 86400 seconds
        // apart.
        long notificationTime = seasonStart + (notifProto.notificationDay - 1) * weekLength - notifProto.warningSeconds;
        
        // A null schedule returns with nothing queued.
        List<ScheduleEntry> matches = LeagueManager.Instance.GetMatchesForTeam(TeamManager.Instance.UserTeamId);
        if(matches == null) {
            return;
        }
        if(matches.Count > 0) {
            seasonStart = matches[0].timestamp;
        }

        for (int i = 0; i < notifProto.timesToQueue; i++) {
            long time = notificationTime + (weeksPerSeason * weekLength * i);
            // A repeat for which SVTime.beyondTimestamp returns true is skipped without ending the
            // loop, so later repeats can still be queued.
            if (SVTime.beyondTimestamp(time)) {
                continue;
            }

            NotificationManager.Instance.AddLocalNotification(subType,
                                                              notifProto.tier - 1,
                                                              notifProto.notificationId + i.ToString(),
                                                              ZLoc.T2(LOC_PACKAGE, locKey),
                                                              time,
                                                              NotificationAggregation.None,
                                                              String.Empty,
                                                              trackingCat,
                                                              trackingSubCat,
                                                              string.Empty);
        }
    }

    /// <summary>
    /// Keeps the local calendar day of timestamp and sets its clock to TimeOfDay:00:00. Example:
    /// 22:15 local with TimeOfDay 9 becomes 09:00 the same day, 13h15m earlier. TimeOfDay outside 0
    /// to 23 makes the DateTime constructor throw ArgumentOutOfRangeException.
    /// </summary>
    private static double SpecificLocalTime(long timestamp, int TimeOfDay)
    {
        var ConvertedTime = SVTime.ToLocalDateTime(timestamp);
        ConvertedTime = ConvertedTime.ChangeTime(TimeOfDay, 0, 0, 0);

        return DateTimeToUnixTimestamp(ConvertedTime);
    }

    /// <summary>
    /// Copies year, month, day and Kind and replaces the time parts. Out-of-range parts throw
    /// ArgumentOutOfRangeException, so a local time keeps its Kind for the later UTC conversion.
    /// </summary>
    public static DateTime ChangeTime(this DateTime dateTime, int hours, int minutes, int seconds, int milliseconds)
    {
        return new DateTime(
            dateTime.Year,
            dateTime.Month,
            dateTime.Day,
            hours,
            minutes,
            seconds,
            milliseconds,
            dateTime.Kind);
    }

    /// <summary>
    /// Returns seconds as a double; callers cast it to long. A Utc value passes through
    /// ToUniversalTime unchanged, while Local and Unspecified values are both converted as local
    /// time.
    /// </summary>
    public static double DateTimeToUnixTimestamp(this DateTime dateTime)
    {
        // A local DateTime is taken to UTC with the offset of its own date, then measured from the
        // UTC epoch.
        return (dateTime.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
    }
}
