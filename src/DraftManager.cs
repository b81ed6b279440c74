/*
 * Keeps the client-side state of a draft feature in which users earn draft points from hooks, pick
 * rookies from a pool the server sends, and then work those rookies out in a minicamp. Startup
 * reads the experiment variant and kill switch, loads the draft player and hook protos, and
 * subscribes to server events, week updates and app-resume syncs. Blob data, restored at load or
 * fetched through DraftClientService, goes through RestoreFromBlobData into cached fields.
 * PostLoadRestoreBlobData then rebuilds the draftable list, syncs the minicamp players and raises
 * the change events. Drafting and workouts are server calls whose handlers update local state and
 * queue dialogs, and a coroutine checks workout timers once a second.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Singleton component that also takes part in user blob restore through IUserBlobCallbacks2.
/// </summary>
public class DraftManager : MonoBehaviour, IUserBlobCallbacks2
{
    /// <summary>
    /// Experiment whose variant gates the whole feature; see IsNFLDraftEnabled.
    /// </summary>
    private const string DRAFT_EXPERIMENT = "nfl_draft";
    /// <summary>
    /// Experiment whose variant settings can override the draft points each hook awards.
    /// </summary>
    private const string DRAFT_HOOK_REWARDS_EXPERIMENT = "nfl_draft_draftpoints";

    // Draft Blob Keys

    private const string KEY_DRAFT_HOOK_PROGRESS = "draftHookProgress";
    /// <summary>
    /// Key for total draft points, read both from the blob and from the draft_points server event
    /// payload.
    /// </summary>
    private const string KEY_DRAFT_POINTS = "draftPoints";
    /// <summary>
    /// Key of the per-hook progress dictionary inside the draft_progress server event payload.
    /// </summary>
    private const string KEY_DRAFT_PROGRESS = "progress";
    /// <summary>
    /// Key for the points that can be spent on a pick; their count caps how many pool entries are
    /// offered.
    /// </summary>
    private const string KEY_DRAFT_POINTS_SPENDABLE = "draftPointsSpendable";
    /// <summary>
    /// Key of the draft pool, stored as one comma-separated string of rookie ids.
    /// </summary>
    private const string KEY_DRAFT_POOL = "draftablePlayers";
    private const string KEY_ROOKIES_DRAFTED_ALL_TIME = "rookiesDraftedAllTime";
    /// <summary>
    /// Key of a dictionary keyed by rookie id that holds this season's drafted rookies.
    /// </summary>
    private const string KEY_ROOKIES_DRAFTED_THIS_SEASON = "rookiesDraftedThisSeason";
    private const string KEY_ROOKIES_DRAFTED_PLAYERS = "draftedPlayers";
    /// <summary>
    /// Key of an integer cast straight to DraftState, so its values must match that enum's numbers.
    /// </summary>
    private const string KEY_ROUND_STATE = "roundState";
    private const string KEY_NEXT_ROUND_WEEK = "nextRoundWeek";
    private const string KEY_NEXT_ROUND_SEASON = "nextRoundSeason";
    /// <summary>
    /// Key read by GetDraftRound.
    /// </summary>
    private const string KEY_DRAFT_ROUND = "absoluteDraftNumber";

    // Server Event Managers
    private const string SERVER_EVENT_DRAFT = "DraftFeature";
    /// <summary>
    /// The event names registered with ServerEventManager are SERVER_EVENT_DRAFT followed directly
    /// by these names, with no separator.
    /// </summary>
    private const string NAME_DRAFT_POINTS = "draft_points";
    private const string NAME_DRAFT_POINTS_PROGRESS = "draft_progress";

    /// <summary>
    /// Set in Awake and null before that; IsNFLDraftEnabled reads it through Instance.
    /// </summary>
    private static DraftManager m_instance = null;

    #region Events

    /// <summary>
    /// Static events, so a listener stays subscribed until it removes itself.
    /// </summary>
    public static event System.Action OnDraftStateChanged;
    public static event System.Action OnDraftPointsChanged;
    public static event System.Action OnDraftHookProgressChanged;
    public static event System.Action OnMinicampNotifsChanged;
    public static event System.Action OnDraftManagerResync;
    #endregion

    #region Getters/Setters

    public static DraftManager Instance
    {
        get
        {
            return m_instance;
        }
    }

    /// <summary>
    /// Returns the live list itself rather than a copy, so changes made by callers change the
    /// manager's own minicamp roster.
    /// </summary>
    public List<DraftPlayer> MiniCampPlayers
    {
        get
        {
            return m_draftedPlayersThisSeason;
        }
    }
    #endregion


    #region Member Vars

    /// <summary>
    /// Stays 0 until StartupInitializer runs, so the feature reads as disabled before then.
    /// </summary>
    private int m_enabledExperimentVariant = 0; // NFL Draft experiment
    private ProtoExperiment m_hookRewardsExperiment;
    private int m_hookRewardsExperimentVariant = 0; // NFL Draft Hook Rewards experiment
    #endregion

    /// <summary>
    /// This season's drafted rookies, kept in step with the blob by SyncMiniCampPlayers and added
    /// to by DraftNewPlayer.
    /// </summary>
    private List<DraftPlayer> m_draftedPlayersThisSeason = new List<DraftPlayer>();
    /// <summary>
    /// Tracks whether CheckTimers was started, so HandleOnMiniCampNotifsChanged starts it only
    /// once.
    /// </summary>
    private bool m_CheckTimersCoroutine = false;

    #region Methods

    /// <summary>
    /// Once a second, asks each minicamp player whether its workout timer rolled over, and raises
    /// the notification event for each one that did, so one tick can raise it several times.
    /// </summary>
    private IEnumerator CheckTimers()
    {
        while (true)
        {
            if (IsNFLDraftEnabled())
            {
                foreach (DraftPlayer miniCampPlayer in m_draftedPlayersThisSeason)
                {
                    if (miniCampPlayer.CheckRollover())
                    {
                        RaiseOnMinicampNotifsChanged();
                    }
                }
            }

            yield return new WaitForSeconds(1);
        }
    }


    public void Awake()
    {
        // Only an object whose exact type is DraftManager becomes the instance; a subclass object
        // does not.
        if (GetType() == typeof(DraftManager))
        {
            m_instance = this;
        }

        // register the component for user blob support
        SVGameManager.Instance.RegisterComponentForUserBlob(this);

        // register for startup initializer
        SVStartupManager.AddInitializer(StartupInitializer,
                                typeof(SVProtoDatabase),
                                typeof(SVZRuntime),
                                typeof(ExperimentManager));
    }

    /// <summary>
    /// Removes the subscriptions that StartupInitializer adds; removing a handler that was never
    /// added does nothing in C#.
    /// </summary>
    private void OnDestroy()
    {
        SVEngineNotifications.GameDidLoad -= this.HandleGameDidLoad;
        LeagueManager.UpdateWeekEvent -= this.FetchDraftBlob;
        OnMinicampNotifsChanged -= this.HandleOnMiniCampNotifsChanged;
        SVGameNotifications.OnUserRefreshOnAppAwakeDone -= this.FetchOnSoftSync;
    }

    /// <summary>
    /// Initializer for the Draft Manager. Will register the event handlers for server events.
    /// </summary>
    /// <returns></returns>
    private IEnumerator StartupInitializer()
    {
        (m_enabledExperimentVariant) = ExperimentManager.GetExperimentVariant(DRAFT_EXPERIMENT);
        // When the feature is off, nothing below runs: no handlers are registered and m_hooks,
        // m_draftPlayerData and m_draftHooks stay null.
        if (!IsNFLDraftEnabled())
        {
            yield break;
        }

        m_hookRewardsExperiment = SVProtoDatabase.GetDataByTypeAndId<ProtoExperiment>(DRAFT_HOOK_REWARDS_EXPERIMENT);
        m_hookRewardsExperimentVariant = ExperimentManager.GetExperimentVariant(DRAFT_HOOK_REWARDS_EXPERIMENT);
        SVEngineNotifications.GameDidLoad += this.HandleGameDidLoad;

        // Indexes the draft player protos by id so that pool ids from the blob can be resolved to
        // protos.
        m_draftPlayerData = new Dictionary<string, ProtoDraftPlayer>();
        m_draftablePlayers = new List<DraftPlayer>();

        var draftPlayers = SVProtoDatabase.GetDataByType<ProtoDraftPlayer>(true);
        foreach (var dp in draftPlayers.Values)
        {
            m_draftPlayerData[dp.id] = dp;
        }

        m_hooks = SVProtoDatabase.GetDataByType<ProtoDraftHook>(true);

        // Ordered copy of the hooks, sorted by ProtoDraftHook.CompareOrder, handed out by
        // GetDraftHooks.
        m_draftHooks = new List<ProtoDraftHook>();

        foreach (var draftHook in m_hooks.Values)
        {
            m_draftHooks.Add(draftHook);
        }
        m_draftHooks.Sort(ProtoDraftHook.CompareOrder);

        // event handlers for the DraftFeature server events
        ServerEventManager.RegisterEventHandler(SERVER_EVENT_DRAFT + NAME_DRAFT_POINTS, OnDraftPointsModified);
        ServerEventManager.RegisterEventHandler(SERVER_EVENT_DRAFT + NAME_DRAFT_POINTS_PROGRESS, OnDraftProgressModified);

        // A week change and a successful app-resume refresh both fetch straight away, without
        // checking m_pendingFetchBlob.
        LeagueManager.UpdateWeekEvent += this.FetchDraftBlob;
        OnMinicampNotifsChanged += this.HandleOnMiniCampNotifsChanged;
        SVGameNotifications.OnUserRefreshOnAppAwakeDone += this.FetchOnSoftSync;
        yield return null;
    }

    /// <summary>
    /// Returns if the feature is enabled by the kill switch and the experiment.
    /// </summary>
    /// <returns></returns>
    public static bool IsNFLDraftEnabled()
    {
        bool e = true;
        // True only when the runtime kill switch value is present and true; a missing value counts
        // as false.
        bool enabled = SVZRuntime.Values.GetOrDefault(RUNTIME_KILLSWITCH, false) == e;
        // Variants 0 and 1 leave the feature off; only variant 2 and above turn it on.
        bool experiment = Instance.m_enabledExperimentVariant >= 2;
        return enabled && experiment;
    }

    /// <summary>
    /// Gets the week of the next draft.
    /// </summary>
    /// <returns></returns>
    public int GetNextDraftWeek()
    {
        // These getters return 0 until a blob has been restored.
        return m_draftBlobData != null ? m_draftBlobData.GetOrDefault(KEY_NEXT_ROUND_WEEK, 0) : 0;
    }

    public int GetNextDraftSeason()
    {
        return m_draftBlobData != null ? m_draftBlobData.GetOrDefault(KEY_NEXT_ROUND_SEASON, 0) : 0;
    }

    public int GetDraftRound()
    {
        return m_draftBlobData != null ? m_draftBlobData.GetOrDefault(KEY_DRAFT_ROUND, 0) : 0;
    }

    #region Event Raisers
    void RaiseOnDraftStateChanged()
    {
        if (OnDraftStateChanged != null)
        {
            OnDraftStateChanged();
        }
    }

    /// <summary>
    /// Every state change goes through here, so OnDraftStateChanged fires even when the new state
    /// equals the old one.
    /// </summary>
    void SetDraftState(DraftState state)
    {
        m_draftState = state;
        RaiseOnDraftStateChanged();
    }

    void RaiseOnDraftPointsChanged()
    {
        if (OnDraftPointsChanged != null)
        {
            OnDraftPointsChanged();
        }
    }

    void RaiseOnDraftHookProgressChanged()
    {
        if (OnDraftHookProgressChanged != null)
        {
            OnDraftHookProgressChanged();
        }
    }

    void RaiseOnMinicampNotifsChanged()
    {
        if (OnMinicampNotifsChanged != null)
        {
            OnMinicampNotifsChanged();
        }
    }

    void RaiseOnDraftManagerResync()
    {
        if (OnDraftManagerResync != null)
        {
            OnDraftManagerResync();
        }
    }

    #endregion
    /// <summary>
    /// Handles Instantiating the blob data on game startup.
    /// </summary>
    private void HandleGameDidLoad()
    {
        PostLoadRestoreBlobData();
        Log(string.Format("Loaded {0} draftable players", m_draftablePlayers.Count));
    }

    /// <summary>
    /// Refetches only when the app-resume refresh succeeded.
    /// </summary>
    private void FetchOnSoftSync(bool success)
    {
        if (success)
        {
            FetchDraftBlob();
        }
    }

    /// <summary>
    /// Skips the request while an earlier fetch is still waiting for its callback.
    /// </summary>
    public void RequestFetchDraftBlob()
    {
        if (!m_pendingFetchBlob)
        {
            FetchDraftBlob();
        }
    }

    /// <summary>
    /// Fetches the blob of the user.
    /// </summary>
    private void FetchDraftBlob()
    {
        // Set before the call and cleared in FetchDraftBlobCallback, whatever the response holds.
        m_pendingFetchBlob = true;
        DraftClientService.UpdateDraftInfo(FetchDraftBlobCallback);
    }

    /// <summary>
    /// Restores the blob data from the fetched update info.
    /// </summary>
    /// <param name="membersAndValues"></param>
    private void FetchDraftBlobCallback(Dictionary<string, object> membersAndValues)
    {
        m_pendingFetchBlob = false;
        // Only the updateInfo dictionary is used; if it is missing, the cached state stays as it
        // was and no events fire.
        var obj = membersAndValues.GetDictionary("updateInfo");
        if (obj != null)
        {
            RestoreFromBlobData(obj);
            PostLoadRestoreBlobData();
        }
    }

    /// <summary>
    /// Must run after RestoreFromBlobData, because it builds on the pool ids and blob cached there.
    /// </summary>
    private void PostLoadRestoreBlobData()
    {
        GenerateDraftablePlayerList();
        if (m_draftBlobData == null)
        {
            LogError("The blob data was null");
            return;
        }

        var minicampPlayers = m_draftBlobData.GetDictionary(KEY_ROOKIES_DRAFTED_THIS_SEASON);
        // sync them up

        SyncMiniCampPlayers(minicampPlayers);

        Log(string.Format("Loaded {0} draftable players", m_draftablePlayers.Count));

        // Raising the minicamp event first lets HandleOnMiniCampNotifsChanged start or stop the
        // timer coroutine before the other listeners run.
        RaiseOnMinicampNotifsChanged();
        RaiseOnDraftManagerResync();
        RaiseOnDraftStateChanged();
    }

    private void GenerateDraftablePlayerList()
    {
        // Rebuilt from scratch each time, in pool id order. An id with no entry in
        // m_draftPlayerData is skipped, so an empty pool string, which splits into one empty id,
        // normally gives an empty list.
        m_draftablePlayers = new List<DraftPlayer>();
        if (m_draftablePlayers == null || m_draftablePlayerIds == null)
        {
            return;
        }
        foreach (string rookieId in m_draftablePlayerIds)
        {
            if (m_draftPlayerData.ContainsKey(rookieId))
            {
                ProtoDraftPlayer protoDraftPlayer = m_draftPlayerData[rookieId];
                ProtoPlayer protoCommonPlayer = PlayerManager.Instance.GetPlayerById(protoDraftPlayer.playerId);
                m_draftablePlayers.Add(new DraftPlayer(protoCommonPlayer, protoDraftPlayer));
            }
        }
    }

    /// <summary>
    /// Syncs Minicamp players with rookies drafted for your team.
    /// </summary>
    public void SyncMiniCampPlayers(Dictionary<string, object> draftedPlayers)
    {
        // A null dictionary leaves the roster untouched, so players are not cleared when the blob
        // has no entry.
        if (draftedPlayers == null)
        {
            LogError("Invalid minicamp player list");
            return;
        }

        foreach (var data in draftedPlayers)
        {
            var miniCampStr = data.Value as Dictionary<string, object>;
            // find player
            var minicampPlayer = GetMiniCampPlayer(data.Key);
            if (minicampPlayer == null)
            {
                minicampPlayer = DraftPlayer.CreateDraftPlayer(miniCampStr);
                if (minicampPlayer == null)
                {
                    LogError("Invalid Minicamp player");
                    continue;
                }
                m_draftedPlayersThisSeason.Add(minicampPlayer);
            }

            // setup
            minicampPlayer.SetSkillsData(miniCampStr);
            minicampPlayer.SetMiniCampData(miniCampStr);
        }

        // Drops any roster player whose RookieId is not a key of the incoming dictionary, so the
        // roster ends up matching the server set.
        m_draftedPlayersThisSeason.RemoveAll(miniCampPlayer => !draftedPlayers.ContainsKey(miniCampPlayer.RookieId));

    }

    /// <summary>
    /// Starts from the hook proto's draftPoints, or 1 for an unknown hook id. The hook rewards
    /// experiment can then override it: its variant settings are keyed by the variant number as a
    /// string, and their parameters by hook id. For example, with variant 2 and settings "2"
    /// holding {hookId: "3"}, the result is 3.
    /// </summary>
    public int GetDraftPointRewardByHookId(string hookId)
    {
        var hook = m_hooks.GetOrDefault(hookId, null);
        int draftPoints = hook != null ? hook.draftPoints : 1;

        if (m_hookRewardsExperiment != null && m_hookRewardsExperiment.variantSettings.ContainsKey(m_hookRewardsExperimentVariant.ToString()))
        {
            var variantSetting = m_hookRewardsExperiment.variantSettings[m_hookRewardsExperimentVariant.ToString()];
            if (variantSetting != null && variantSetting.parameters.ContainsKey(hookId))
            {
                draftPoints = int.Parse(variantSetting.parameters[hookId]);
            }
        }
        return draftPoints;
    }

    /// <summary>
    /// Counts weeks from the current season's start to the week before the draft week, then
    /// converts them to seconds from now. For example, with a next draft season one above the
    /// current season, 20 weeks per season counting the offseason, and draft week 3: (1 * 20) + 3 -
    /// 1 = 22 weeks, so the result is 22 * WeekLength + CurrentSeasonStartTimestamp - now. Despite
    /// its name, weeksUntilNewSeason holds a count of seasons.
    /// </summary>
    public long GetSecondsUntilDraft()
    {
        int nextDraftSeason = GetNextDraftSeason();
        int nextDraftWeek = GetNextDraftWeek();
        int weeksInLeague = LeagueManager.Instance.WeeksInSeason + LeagueManager.Instance.WeeksInOffSeason;

        int weeksUntilNewSeason = nextDraftSeason - LeagueManager.Instance.CurrentSeason;
        int numWeekLowerBound = (weeksUntilNewSeason * weeksInLeague) + nextDraftWeek - 1;
        long numSeconds = numWeekLowerBound * LeagueManager.Instance.WeekLength + LeagueManager.Instance.CurrentSeasonStartTimestamp - SVTime.CurrentUnix();
        return numSeconds;
    }

    public DraftState GetDraftState()
    {
        return m_draftState;
    }

    public int GetDraftPoints()
    {
        return m_draftPoints;
    }

    /// <summary>
    /// The maximum equals the pool size, with 30 used when the pool is null or empty.
    /// </summary>
    public int GetMaxDraftPoints()
    {
        // for now it's the number of draftable players.
        if (m_draftablePlayers != null && m_draftablePlayers.Count > 0)
        {
            return m_draftablePlayers.Count;
        }
        LogError("GetMaxDraftScore: No draftable players to count");
        return 30; // Default
    }

    public int GetDraftHookProgress(string hookId)
    {
        return m_draftHookProgress.GetOrDefault(hookId, 0);
    }

    /// <summary>
    /// This function will return progress for this cycle for hooks will max progress > 1
    /// If the hook is at 3/5 it will return 3.
    /// If the hook is at 6/5 it will return 1.
    /// If the hook is at 8/5 it will return 3.
    /// If the hook is at 5/5 it will return 5.
    /// If the hook is at 10/5 it will return 5.
    /// </summary>
    /// <param name="hookId"></param>
    /// <returns></returns>
    public int GetDraftHookProgressForThisCycle(string hookId)
    {
        ProtoDraftHook hook = m_hooks.GetOrDefault(hookId, null);
        int progress = 0;
        if (hook != null)
        {
            progress = GetDraftHookProgress(hookId);

            // Progress at or above maxProgress is folded into the current cycle; an exact multiple
            // shows as full rather than zero. For example, 7 with a maximum of 3 gives 1, and 6
            // gives 3.
            if (progress >= hook.maxProgress)
            {
                int remainder = progress % hook.maxProgress;
                if (remainder == 0)
                {
                    progress = hook.maxProgress;
                }
                else
                {
                    progress = remainder;
                }
            }
        }

        return progress;
    }

    /// <summary>
    /// Returns the number of times, the hook has gone through a full progress cycle.  
    /// </summary>
    /// <param name="hookId"></param>
    /// <returns></returns>
    public int GetDraftHookFullCyclesComplete(string hookId)
    {
        ProtoDraftHook hook = m_hooks.GetOrDefault(hookId, null);
        int progress = 0;
        if (hook != null)
        {
            // Integer division, so partial cycles are dropped: 8 with a maximum of 5 gives 1, and
            // 10 gives 2.
            progress = GetDraftHookProgress(hookId) / hook.maxProgress;
        }
        return progress;
    }

    public bool GetAtMaxDraftScore()
    {
        return GetDraftPoints() >= GetMaxDraftPoints();
    }

    public List<DraftPlayer> GetDraftablePlayers()
    {
        return m_draftablePlayers;
    }

    public List<ProtoDraftHook> GetDraftHooks()
    {
        return m_draftHooks;
    }

    /// <summary>
    /// Counts the minicamp players that can work out right now.
    /// </summary>
    public int GetMinicampNotifs()
    {
        int count = 0;
        foreach (var player in Instance.MiniCampPlayers)
        {
            if (player.CanWorkout)
            {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// Returns the smallest positive wait among players who cannot work out yet and have not
    /// finished minicamp, or 0 when none qualifies. HandleOnMiniCampNotifsChanged uses a result of
    /// 0 to stop the timer coroutine.
    /// </summary>
    public long GetTimeUntilNextWorkout()
    {
        long time = long.MaxValue;

        long timestampNow = SVTime.CurrentUnix();
        foreach (var player in Instance.MiniCampPlayers)
        {
            long playerTime = player.NextWorkoutTime - timestampNow;
            if (!player.CanWorkout && playerTime < time && !player.MiniCampCompleted && playerTime > 0)
            {
                time = playerTime;
            }
        }

        if (time == long.MaxValue)
        {
            time = 0;
        }

        return time;
    }

    #region GetDraftedMembers
    /// <summary>
    /// Returns the list of players filter by draftPoints.  This is the list 
    /// of players that the user can draft with his/her current draftpoints.
    /// </summary>
    /// <returns></returns>
    public List<DraftPlayer> GetDraftablePlayersPerDraftPoints()
    {
        List<DraftPlayer> draftPlayers = new List<DraftPlayer>();
        // Offers the first entries of the pool in order, one per spendable point. For example, a
        // pool of 30 with 4 spendable points gives the first 4, and 0 points gives an empty list.
        int draftEligibleCount = Mathf.Min(m_draftablePlayers.Count, m_draftPointsSpendable);
        for (int i = 0; i < draftEligibleCount; ++i)
        {
            draftPlayers.Add(m_draftablePlayers[i]);
        }
        return draftPlayers;
    }

    public void DraftNewPlayer(string rookieId, Action<bool> callback = null)
    {
        // The callback learns the outcome on every path, so a missing one becomes one that does nothing.
        callback = callback ?? delegate { };
        // Runs when the server answers; on every failure path it returns before touching local
        // state.
        BaseService.ServiceResultHandler handler = delegate(Dictionary<string, object> resultPack)
        {
            if (resultPack == null)
            {
                callback(false);
                return;
            }
            var player = resultPack.GetDictionary(rookieId);
            if (player == null)
            {
                callback(false);
                return;
            }
            // As in the sync path, rookie data that CreateDraftPlayer rejects is not taken.
            var draftPlayer = DraftPlayer.CreateDraftPlayer(player);
            if (draftPlayer == null)
            {
                callback(false);
                return;
            }
            draftPlayer.SetSkillsData(player);
            draftPlayer.SetMiniCampData(player);
            m_draftedPlayersThisSeason.Add(draftPlayer);
            m_draftedPlayersAllTime.Add(rookieId);
            // The server's result replaces local points and the pool, and spendable points drop to
            // zero after a pick; the events follow, so their listeners see the new state.
            m_draftPoints = resultPack.GetOrDefault(KEY_DRAFT_POINTS, 0);
            string draftablePlayerIds = resultPack.GetOrDefault(KEY_DRAFT_POOL, string.Empty);
            m_draftablePlayerIds = new List<string>(draftablePlayerIds.Split(','));
            m_draftPointsSpendable = 0;
            GenerateDraftablePlayerList();
            SetDraftState(DraftState.Prepare);
            RaiseOnMinicampNotifsChanged();
            RaiseOnDraftManagerResync();
            LaunchPlayerDraftedPopup(draftPlayer);
            callback(true);
        };

        // The server call takes the rookie id; the result pack returns that rookie's data under
        // the same id.
        DraftClientService.DraftPlayer(rookieId, handler);

    }
    #endregion

    public void WorkoutRookie(DraftPlayer draftPlayer)
    {
        // fix to prevent spamming of http requests when the user hits workout too quickly
        if (draftPlayer.WorkoutPending)
        {
            return;
        }

        // Set before the dialog is queued and cleared only in the server handler, so a second tap
        // is ignored until the response arrives.
        draftPlayer.WorkoutPending = true;

        // prepopulate the dialog
        var dialogPrefab = SVAssetManager.Load<SVDialog>(@"UIPrefabFolder/Screens/MiniCampWorkoutScreen");
        // The workout request is sent only after the dialog has been created, so the popup can
        // show the result when it comes back.
        SVUIManager.Instance.QueueDialog(dialogPrefab, (workoutPopup) =>
        {
            if (workoutPopup != null)
            {
                workoutPopup.GetComponent<MiniCampWorkoutScreenScript>().SetInitialData(draftPlayer);
            }

            BaseService.ServiceResultHandler handler = delegate(Dictionary<string, object> resultPack)
            {
                // Cleared first so that a failed response also lets the user try again.
                draftPlayer.WorkoutPending = false;
                if (resultPack == null)
                {
                    if (workoutPopup != null)
                    {
                        SVUIManager.Instance.CloseDialog(workoutPopup, false);
                    }
                    return;
                }
                MiniCampWorkoutResult workoutResult = new MiniCampWorkoutResult(draftPlayer, resultPack);
                draftPlayer.ApplyWorkoutRewards(workoutResult); // updates talent/stats/exhaustion
                if (workoutPopup != null)
                {
                    workoutPopup.GetComponent<MiniCampWorkoutScreenScript>().SetData(draftPlayer, workoutResult);
                }

                // A workout changes the player's workout availability, so the notification count
                // and timer coroutine are refreshed.
                RaiseOnMinicampNotifsChanged();
            };

            DraftClientService.WorkoutRookie(draftPlayer.RookieId, handler);
        });
    }

    private void LaunchPlayerDraftedPopup(DraftPlayer player)
    {
        // after/if the result pack comes in we launch the rewards popup
        var dialogPrefab = SVUIManager.Instance.GetCustomDialogPrefab<DraftPlayerAcquired>();
        // Runs once the dialog is created; plays the recap sound and hands the drafted player to
        // the popup.
        SVUIManager.Instance.QueueDialog(dialogPrefab, (popup) =>
        {
            SVEngineNotifications.RaiseSound(@"sndGameRecap", false);
            DraftPlayerAcquired draftPlayerAcquistion = popup.GetComponent<DraftPlayerAcquired>();
            draftPlayerAcquistion.SetData(player);
        });
    }

    /// <summary>
    /// Returns null for an unknown id.
    /// </summary>
    public ProtoDraftPlayer GetProtoDraftPlayerById(string key)
    {
        if (m_draftPlayerData.ContainsKey(key))
        {
            return m_draftPlayerData[key];
        }
        return null;
    }

    #region Server communication
    public void RestoreFromBlobData(Dictionary<string, object> membersAndValues)
    {
        Log("RestoreFromBlobData");

        // An empty or null blob is ignored, so the previous cached state remains.
        if (membersAndValues == null || membersAndValues.Count == 0)
        {
            return;
        }

        m_draftBlobData = membersAndValues;

        // A user with no hook progress yet (a new user) has none in the blob.
        m_draftHookProgressData = m_draftBlobData.GetDictionary(KEY_DRAFT_HOOK_PROGRESS) ?? new Dictionary<string, object>();
        m_draftHookProgress = new Dictionary<string, int>();
        foreach (KeyValuePair<string, object> pair in m_draftHookProgressData)
        {
            // Values must arrive boxed as long; unboxing straight to int would throw, so the value
            // is unboxed as long and then narrowed.
            m_draftHookProgress.Add(pair.Key, (int)(long)pair.Value);
        }

        m_draftedPlayersAllTime = m_draftBlobData.GetList<string>(KEY_ROOKIES_DRAFTED_ALL_TIME) ?? new List<string>();

        // This raises OnDraftStateChanged before the points and pool below are updated;
        // PostLoadRestoreBlobData raises it again once everything is in place.
        SetDraftState((DraftState)m_draftBlobData.GetOrDefault(KEY_ROUND_STATE, 0));
        m_draftPoints = m_draftBlobData.GetOrDefault(KEY_DRAFT_POINTS, 0);
        m_draftPointsSpendable = m_draftBlobData.GetOrDefault(KEY_DRAFT_POINTS_SPENDABLE, 0);
        string draftablePlayerIds = m_draftBlobData.GetOrDefault(KEY_DRAFT_POOL, string.Empty);
        m_draftablePlayerIds = new List<string>(draftablePlayerIds.Split(','));

        Log("<color=magenta>RestoreFromBlobData Complete</color>");
    }
    #endregion


    /// <summary>
    /// Replaces the cached total with the event's value, or 0 if it is missing; the spendable count
    /// is left as it was.
    /// </summary>
    private bool OnDraftPointsModified(Dictionary<string, object> eventParams)
    {
        if (eventParams == null)
        {
            LogError("null event params for draft_points");
            return false;
        }
        int draftPoints = eventParams.GetOrDefault(KEY_DRAFT_POINTS, 0);
        m_draftPoints = draftPoints;
        Log(string.Format("Draft Points={0} ", m_draftPoints));
        RaiseOnDraftPointsChanged();
        return true;
    }

    private bool OnDraftProgressModified(Dictionary<string, object> eventParams)
    {
        if (eventParams == null)
        {
            LogError("null event params for draft_progress");
            return false;
        }
        Log("OnDraftProgressModified");
        Dictionary<string, object> hookProgress = eventParams.GetDictionary(KEY_DRAFT_PROGRESS);
        foreach (KeyValuePair<string, object> pair in hookProgress)
        {
            if (pair.Value == null)
            {
                continue;
            }
            Log("Hook=" + pair.Key + " progress=" + pair.Value.ToString());
            // Same long-to-int unboxing as the blob restore. This merges into m_draftHookProgress,
            // which is empty until a blob has been restored.
            Int32 progress = (Int32)(Int64)pair.Value;
            m_draftHookProgress[pair.Key] = progress;
        }
        RaiseOnDraftHookProgressChanged();
        return true;
    }
    #endregion


    #region Helpers
    private DraftPlayer GetMiniCampPlayer(string rookieId)
    {
        DraftPlayer item = null;
        // If several roster entries share the id, the last one found is returned.
        foreach (var miniCampPlayer in MiniCampPlayers)
        {
            if (miniCampPlayer.RookieId == rookieId)
            {
                item = miniCampPlayer;
            }
        }
        return item;
    }

    /// <summary>
    /// Keeps CheckTimers running only while some player is waiting on a future workout time. The
    /// string forms of StartCoroutine and StopCoroutine are paired, since stopping by name only
    /// affects a coroutine started by name.
    /// </summary>
    private void HandleOnMiniCampNotifsChanged()
    {
        if (GetTimeUntilNextWorkout() > 0)
        {
            if (!m_CheckTimersCoroutine)
            {
                m_CheckTimersCoroutine = true;
                StartCoroutine("CheckTimers");
            }
        }
        else
        {
            m_CheckTimersCoroutine = false;
            StopCoroutine("CheckTimers");
        }
    }
    #endregion

    #region Popups

    /// <summary>
    /// Loads the popup prefab by path and queues it with no setup callback.
    /// </summary>
    public void FirstDraftUnavailablePopup()
    {
        var FirstDraftUnavailablePopupPrefab = SVAssetManager.Load<SVDialog>(@"UIPrefabFolder/Popups/FirstDraftUnavailablePopup");
        SVUIManager.Instance.QueueDialog(FirstDraftUnavailablePopupPrefab);
    }
    #endregion

    #region Logging

    public static void Log(string msg)
    {
        if (verbose)
        {
        }
    }

    public static void LogWarning(string msg)
    {
        if (verbose)
        {
        }
    }

    public static void LogError(string msg)
    {
    }
    #endregion
    
    #region Member Vars
    private bool m_pendingFetchBlob = false;
    private Dictionary<string, ProtoDraftHook> m_hooks; // Loaded from proto files.
    /// <summary>
    /// Starts empty, so hook progress reads as 0 until a blob or server event fills it in.
    /// </summary>
    private Dictionary<string, int> m_draftHookProgress = new Dictionary<string, int>(); // User's Progress data retrieved from blob.
    private Dictionary<string, object> m_draftBlobData;
    /// <summary>
    /// Comma-split pool ids from the blob or the draft result; null until the first restore.
    /// </summary>
    private List<string> m_draftablePlayerIds = null;
    private List<DraftPlayer> m_draftablePlayers = null; // From m_draftablePlayerIds we get the protoplayer data for each one
    private Int32 m_draftPoints;
    private Int32 m_draftPointsSpendable;
    private List<string> m_draftedPlayersAllTime;
    private Dictionary<string, object> m_draftHookProgressData;
    /// <summary>
    /// Restored from the blob and changed to Prepare after a successful pick.
    /// </summary>
    private DraftManager.DraftState m_draftState;
    /// <summary>
    /// Runtime value that must be true, together with the experiment variant, for the feature to
    /// run.
    /// </summary>
    const string RUNTIME_KILLSWITCH = "CZRT_FeatureDraftEnabled";
    private Dictionary<string, ProtoDraftPlayer> m_draftPlayerData;
    private List<ProtoDraftHook> m_draftHooks;
    /// <summary>
    /// The numbers are cast straight from the blob's roundState value.
    /// </summary>
    public enum DraftState
    {
        Prepare = 0,
        DraftNow = 1,
        FirstDraftNotStarted = 2
    };
    #endregion
    static private bool verbose = true;
}
#region Event Classes
/// <summary>
/// Holds a draft point total and a spendable point count as plain fields.
/// </summary>
public class DraftPointsEventPayload
{
    public int draftPoints;
    public int draftPointsSpendable;
}

#endregion
