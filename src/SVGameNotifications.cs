/*
 * Static hub of game-wide notifications; Invoke and the Raise methods fire their event only when
 * it has subscribers. Per-player listeners are kept apart, as one combined delegate per NFLPlayer:
 * Register and UnRegister add or remove a handler there, and RaiseNFLPlayerModified calls only
 * that player's delegate with the changed attribute names.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The game's own events: named game events, per-player changes, player-management actions and the
/// end of the refresh after the app wakes.
/// </summary>
public static class SVGameNotifications
{
	public static event Action<string, object> GameEvent;
	public static event Action<string> PlayerManagementAction;
	public static event Action<bool> OnUserRefreshOnAppAwakeDone;

	private static readonly Dictionary<NFLPlayer, Callback<List<string>>> s_playerModified = new Dictionary<NFLPlayer, Callback<List<string>>>();

	public static void Invoke(string eventName, object data)
	{
		if (GameEvent != null)
		{
			GameEvent(eventName, data);
		}
	}

	public static void RaisePlayerManagementAction(string action)
	{
		if (PlayerManagementAction != null)
		{
			PlayerManagementAction(action);
		}
	}

	public static void RaiseUserRefreshOnAppAwakeDone(bool success)
	{
		if (OnUserRefreshOnAppAwakeDone != null)
		{
			OnUserRefreshOnAppAwakeDone(success);
		}
	}

	public static void RegisterNFLPlayerModified(NFLPlayer player, Callback<List<string>> handler)
	{
		Callback<List<string>> current;
		// A missing key leaves current null, and null + handler is just handler, so the first
		// registration needs no special case.
		s_playerModified.TryGetValue(player, out current);
		s_playerModified[player] = current + handler;
	}

	public static void UnRegisterNFLPlayerModified(NFLPlayer player, Callback<List<string>> handler)
	{
		Callback<List<string>> current;
		if (s_playerModified.TryGetValue(player, out current))
		{
			current -= handler;
			// Removing the last handler yields null; the entry is then dropped so
			// RaiseNFLPlayerModified never finds a null delegate to call.
			if (current == null)
			{
				s_playerModified.Remove(player);
			}
			else
			{
				s_playerModified[player] = current;
			}
		}
	}

	/// <summary>
	/// Tells the player's listeners which of its attributes changed.
	/// </summary>
	public static void RaiseNFLPlayerModified(NFLPlayer player, List<string> changedAttributes)
	{
		Callback<List<string>> handlers;
		// The null check must come first because Dictionary lookups throw on a null key.
		if (player != null && s_playerModified.TryGetValue(player, out handlers))
		{
			handlers(changedAttributes);
		}
	}
}
