/*
 * Routes server-pushed events to game managers. Init registers each static handler under a key
 * built from an event type and an event name, so the event manager can call it with the event's
 * parameter dictionary. Every handler returns false on null parameters. Otherwise each one reads
 * its values through WellezoUtil lookups with defaults, then updates season, XP, gift or inventory
 * state, or raises game notifications and popups. The only state kept between calls is the count
 * of rank-up popups that are queued but not yet set up, which caps how many upgrade popups a burst
 * of events can queue.
 */
using System.Collections.Generic;
using UnityEngine;
using Wellezo.Zdk;

internal static class ServerEventHandlers
{
	/// <summary>
	/// Event type prefixes; each is joined with a name below to form a registration key.
	/// </summary>
	private const string TYPE_SEASON_TASK = "seasonTask";
	private const string TYPE_LEGACY_FEATURE = "LegacyFeature";
	private const string TYPE_LEAGUE_FEATURE = "LeagueFeature";
	private const string TYPE_GIFT = "gift";
	private const string TYPE_ROSTER = "roster";
	private const string TYPE_WALLET = "wallet";

	/// <summary>
	/// Event name suffixes; release_escrow is paired with both the roster and wallet types, so
	/// those two events differ only by prefix.
	/// </summary>
	private const string NAME_TASK_RUN = "taskRun";
	private const string NAME_ADD_XP = "addXP";
	private const string NAME_LEVEL_UP = "levelUp";
	private const string NAME_RANK_UP = "rankUp";
	private const string NAME_GIFT_ACCEPT = "accept";
	private const string NAME_RELEASE_ESCROW = "release_escrow";

	/// <summary>
	/// Keys read from an event's parameter dictionary.
	/// </summary>
	private const string PLAYER_ID = "playerId";
	private const string TASK_DATA = "taskData";
	private const string WEEK_NUMBER = "weekNumber";
	private const string NEW_RANK = "newRank";
	private const string XP = "xp";
	private const string PLAYER_IDS = "playerIds";
	private const string NEW_XP = "newXP";
	private const string NEW_LEVEL = "newLevel";

	/// <summary>
	/// Number of upgrade popups queued by OnRankUp whose setup callback has not run yet; it is
	/// raised when queueing, lowered in that callback, and compared against
	/// PlayerUpgradePopup.kMaxNumPlayerUpgradePopups.
	/// </summary>
	private static int m_rankUpEventCount = 0;

	public static void Init()
	{
		ServerEventManager.ClearHandlers();
		// Keys are joined with no separator, e.g. "seasonTask" + "taskRun" gives
		// "seasonTasktaskRun".
		ServerEventManager.RegisterEventHandler(TYPE_SEASON_TASK + NAME_TASK_RUN, new ServerEventManager.ServerEventHandler(OnTaskRun));
		ServerEventManager.RegisterEventHandler(TYPE_LEGACY_FEATURE + NAME_ADD_XP, new ServerEventManager.ServerEventHandler(OnAddXP));
		ServerEventManager.RegisterEventHandler(TYPE_LEGACY_FEATURE + NAME_LEVEL_UP, new ServerEventManager.ServerEventHandler(OnLevelUp));
		ServerEventManager.RegisterEventHandler(TYPE_LEAGUE_FEATURE + NAME_RANK_UP, new ServerEventManager.ServerEventHandler(OnRankUp));
		ServerEventManager.RegisterEventHandler(TYPE_GIFT + NAME_GIFT_ACCEPT, new ServerEventManager.ServerEventHandler(OnGiftReceive));
		// The roster prefix routes release_escrow to the PlayerDidNotSellError notifier, while the
		// wallet prefix below routes it to the AuctionRefunded one.
		ServerEventManager.RegisterEventHandler(TYPE_ROSTER + NAME_RELEASE_ESCROW, new ServerEventManager.ServerEventHandler(OnReleasedFromEscrow));
		ServerEventManager.RegisterEventHandler(TYPE_WALLET + NAME_RELEASE_ESCROW, new ServerEventManager.ServerEventHandler(OnAuctionRefund));
	}

	/// <summary>
	/// Raises PlayerDidNotSellError once for each id in playerIds that PlayerManager knows. Returns
	/// false when the list is missing, and also when any id is unknown, though known ids are still
	/// notified; an empty list returns true. E.g. ids [a, x] with x unknown notifies for a and
	/// returns false.
	/// </summary>
	public static bool OnReleasedFromEscrow(Dictionary<string, object> eventParams)
	{
		if (eventParams == null)
		{
			return false;
		}
		List<string> playerIds = WellezoUtil.GetList<string>(eventParams, PLAYER_IDS);
		if (playerIds != null)
		{
			bool isValid = true;
			foreach (var id in playerIds)
			{
				var proto = PlayerManager.Instance.GetPlayerById(id);
				if (proto != null)
				{
					SVGameNotifications.Invoke("PlayerDidNotSellError", proto);
				}
				else
				{
					isValid = false;
				}
			}
			return isValid;
		}
		return false;
	}

	/// <summary>
	/// Same flow as OnReleasedFromEscrow, but raises AuctionRefunded for each known player; a
	/// missing list or any unknown id gives false.
	/// </summary>
	public static bool OnAuctionRefund(Dictionary<string, object> eventParams)
	{
		if (eventParams == null)
		{
			return false;
		}
		List<string> playerIds = WellezoUtil.GetList<string>(eventParams, PLAYER_IDS);
		if (playerIds != null)
		{
			bool isValid = true;
			foreach (var id in playerIds)
			{
				var proto = PlayerManager.Instance.GetPlayerById(id);
				if (proto != null)
				{
					SVGameNotifications.Invoke("AuctionRefunded", proto);
				}
				else
				{
					isValid = false;
				}
			}
			return isValid;
		}
		return false;
	}

	public static bool OnTaskRun(Dictionary<string, object> eventParams)
	{
		if (eventParams == null)
		{
			return false;
		}

		Dictionary<string, object> taskData = WellezoUtil.GetDictionary(eventParams, TASK_DATA);
		// A missing week number defaults to 0, and 0 is treated as absent, so such an event is
		// rejected.
		int weekNumber = WellezoUtil.GetOrDefault<int>(eventParams, WEEK_NUMBER, 0);
		if (taskData != null && weekNumber != 0)
		{
			// Upkeep runs for the week after the one reported, e.g. weekNumber 3 calls
			// ProcessUpkeep(4, taskData).
			SeasonManager.Instance.ProcessUpkeep(weekNumber + 1, taskData);
			return true;
		}
		return false;
	}

	public static bool OnAddXP(Dictionary<string, object> eventParams)
	{
		if (eventParams == null)
		{
			return false;
		}
		// The current XP is the default, so an event without newXP sets XP to its present value
		// and still returns true.
		int newXP = WellezoUtil.GetOrDefault<int>(eventParams, NEW_XP, LegacyLevelManager.Instance.XP);
		LegacyLevelManager.Instance.SetXP(newXP);
		return true;
	}

	/// <summary>
	/// Returns true for any non-null parameters and changes no state.
	/// </summary>
	public static bool OnLevelUp(Dictionary<string, object> eventParams)
	{
		if (eventParams == null)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Queues a PlayerUpgradePopup for a player on the user's team whose rank rose. Returns false
	/// when newRank is empty, when the player is not on the team, or when newRank has no OVR entry
	/// or maps to the "bronze" entry. Once those checks pass it returns true whether or not a popup
	/// is queued.
	/// </summary>
	public static bool OnRankUp(Dictionary<string, object> eventParams)
	{
		if (eventParams == null)
		{
			return false;
		}
		string newRank = WellezoUtil.GetOrDefault<string>(eventParams, NEW_RANK, null);
		if (string.IsNullOrEmpty(newRank))
		{
			return false;
		}

		// xp defaults to 0 and is passed only to the popup's SetData.
		int xp = WellezoUtil.GetOrDefault<int>(eventParams, XP, 0);

		string playerId = WellezoUtil.GetOrDefault<string>(eventParams, PLAYER_ID, null);
		NFLPlayer player = null;
		if (!string.IsNullOrEmpty(playerId))
		{
			NFLTeam team = TeamManager.Instance.GetNFLTeam();
			if (team != null)
			{
				player = team.GetPlayer(playerId, false, false);
			}
		}
		if (player == null)
		{
			return false;
		}

		bool showUpgradePopup = true;

		ProtoOvrData ovrData = null;
		// TryGetValue leaves ovrData null when newRank is not a key, which falls into the false
		// branch below.
		ProtoOvrData.GetOvrDict().TryGetValue(newRank, out ovrData);
		if (ovrData != null && ovrData.id != "bronze")
		{
			// The rank's showKey is looked up in runtime config; a missing key defaults to showing
			// the popup.
			showUpgradePopup = SVZRuntime.Current.GetOrDefault<bool>(ovrData.showKey, true);
		}
		else
		{
			return false;
		}

		// pop the player upgrade popup only if we're not in the middle of FTUE
		// otherwise it might screw up the flow
		if (!NFLFTUEManager.Instance.IsFTUEOnRails())
		{
			// Iterate the queue and see if there are existing upgrade popups to avoid dups
			List<SVDialog> curDialogs = SVUIManager.Instance.GetDialogQueueCopy();
			// If a queued dialog already shows this same player, the event counts as handled and
			// no second popup is queued.
			foreach (SVDialog dialog in curDialogs)
			{
				PlayerUpgradePopup popup = dialog.GetComponent<PlayerUpgradePopup>();
				if (popup != null)
				{
					if (popup.GetPlayer() != null && popup.GetPlayer().UserPlayerId == player.UserPlayerId)
					{
						return true;
					}
				}
			}

			// check if this event has already been fired
			string playerOvrColor = NFLPlayer.GetOvrColorString(player.Ovr);
			// A popup is queued only when the player's current OVR color string equals the rank
			// entry's name; a mismatch returns true without one.
			if (playerOvrColor != ovrData.name)
			{
				return true;
			}

			// Limit to how many popup will show - the server may send multiple events
			if (showUpgradePopup && m_rankUpEventCount < PlayerUpgradePopup.kMaxNumPlayerUpgradePopups)
			{
				// The close and share tracking callbacks log the same fields, differing only in
				// close versus click.
				PopupInstance.Callback OnClose = delegate (PopupInstance popupInstance)
				{
					StatManager.Instance.TrackCount("dialog", "share_player_upgrade", "close", player.UserPlayerId, (player.Ovr * 100).ToString(), newRank, 1);
				};

				PopupInstance.Callback OnShare = delegate (PopupInstance popupInstance)
				{
					StatManager.Instance.TrackCount("dialog", "share_player_upgrade", "click", player.UserPlayerId, (player.Ovr * 100).ToString(), newRank, 1);
				};

				// once the popup is shown we need to dequeue the event
				System.Action<GameObject> onClose = delegate (GameObject popup)
				{
					// Frees a slot under the popup limit, then wires the tracking callbacks and
					// gives the popup the player and xp captured from this event.
					--m_rankUpEventCount;
					popup.GetComponent<PopupInstance>().Init(null, OnClose, OnShare, true);
					popup.GetComponent<PlayerUpgradePopup>().SetData(player, xp); // set up the player data
				};

				// increment the event 
				++m_rankUpEventCount;

				// queue dialog instead of showing now
				SVUIManager.Instance.QueueDialog(SVUIManager.Instance.GetCustomDialogPrefab<PlayerUpgradePopup>(), onClose);
			}
		}
		return true;
	}

	public static bool OnGiftReceive(Dictionary<string, object> eventParams)
	{
		// Records each reward of a gift from senderName. The rewards and senderName keys must both
		// exist, but either value may still be null after the casts below.
		if (eventParams == null) return false;
		if (!eventParams.ContainsKey("rewards")) return false;
		if (!eventParams.ContainsKey("senderName")) return false;

		List<object> itemsObj = eventParams["rewards"] as List<object>;
		string senderName = eventParams["senderName"] as string;

		// Gift counters are updated only when all three keys are present; Convert.ToInt32 turns a
		// null value into 0 and throws on a value it cannot convert.
		if (eventParams.ContainsKey("giftIntervalRemaining") && eventParams.ContainsKey("giftLimit") && eventParams.ContainsKey("giftTotal"))
		{
			int intervalRemaining = System.Convert.ToInt32(eventParams["giftIntervalRemaining"]);
			int maxPerInterval = System.Convert.ToInt32(eventParams["giftLimit"]);
			int remainingTotal = System.Convert.ToInt32(eventParams["giftTotal"]);
			GiftingManager.Inst.RedeemedUpdate(intervalRemaining, remainingTotal, maxPerInterval);
		}

		// Missing or non-list rewards still count as handled, after any counter update above.
		if (itemsObj == null)
		{
			return true;
		}

		// shouldAdd defaults to false, in which case each item is only reported to GiftingManager
		// and not applied to inventory here.
		bool shouldAdd = WellezoUtil.GetOrDefault<bool>(eventParams, "shouldAdd", false);

		foreach (var obj in itemsObj)
		{
			var item = obj as Dictionary<string, object>;
			// Entries that are not dictionaries, or that lack name or qty, are skipped without
			// failing the event.
			if (item == null) continue;
			if (!item.ContainsKey("name")) continue;
			if (!item.ContainsKey("qty")) continue;

			string itemName = System.Convert.ToString(item["name"]);
			int count = System.Convert.ToInt32(item["qty"]);	
						
			GiftingManager.Inst.GiftReceive(senderName, itemName, count);

			if (shouldAdd)
			{
				InventoryHelper.ApplyReward(itemName, count);
			}
		}
		return true;
	}
}
