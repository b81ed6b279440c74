using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The user's profile, and the hand-out of a server reply's user data ("user", "roster",
/// "players", "depthChart", "features") to the managers that keep it: the log-in reply at the
/// start, and any later reply carrying them.
/// </summary>
public class UserManager : MonoBehaviour
{
	public static event Action UserManagerUpdated;

	public static UserManager Instance { get; private set; }

	private UserData m_userData = new UserData();

	private void Awake()
	{
		Instance = this;
	}

	public UserData GetUserData()
	{
		return m_userData;
	}

	public static void RaiseUserManagerUpdated()
	{
		if (UserManagerUpdated != null)
		{
			UserManagerUpdated();
		}
	}

	/// <summary>Makes the league team teamId the user's team, with the same roster.</summary>
	public void HandleNewTeamSelected(string teamId)
	{
		TeamManager.Instance.SetUserTeam(teamId);
		m_userData.nflTeam = TeamManager.Instance.GetNFLTeam();
		RaiseUserManagerUpdated();
	}

	/// <summary>
	/// Takes what a server result holds of the user's data; a part it doesn't hold stays as it was.
	/// A service callback as it stands.
	/// </summary>
	public static void UpdateFromResult(Dictionary<string, object> result)
	{
		if (result == null || Instance == null)
		{
			return;
		}
		Dictionary<string, object> user = result.GetDictionary("user");
		if (user != null)
		{
			Instance.UpdateUser(user);
		}
		TeamManager.Instance.UpdateFromResult(result);
		LeagueManager.Instance.UpdateFromResult(result);
		Dictionary<string, object> gifting = result.GetDictionary("features").GetDictionary("gifting");
		if (gifting != null)
		{
			GiftingManager.Inst.RedeemedUpdate(gifting.GetOrDefault("giftIntervalRemaining", 0), gifting.GetOrDefault("giftTotal", 0), gifting.GetOrDefault("giftLimit", 0));
		}
		Instance.m_userData.nflTeam = TeamManager.Instance.GetNFLTeam();
		RaiseUserManagerUpdated();
	}

	private void UpdateUser(Dictionary<string, object> user)
	{
		m_userData.PlayerID = user.GetOrDefault("uid", m_userData.PlayerID);
		m_userData.UserFirstName = user.GetOrDefault("firstName", m_userData.UserFirstName);
		m_userData.UserLastName = user.GetOrDefault("lastName", m_userData.UserLastName);
		m_userData.UserImageURL = user.GetOrDefault("picUrl", m_userData.UserImageURL);
		m_userData.CoachName = user.GetOrDefault("coachName", m_userData.CoachName);
		m_userData.CareerWins = user.GetOrDefault("careerWins", m_userData.CareerWins);
		LegacyLevelManager.Instance.SetXP(user.GetOrDefault("legacyXP", LegacyLevelManager.Instance.XP));
		NFLFTUEManager.Instance.SetComplete(user.GetOrDefault("ftueComplete", NFLFTUEManager.Instance.IsFTUEComplete()));
		InventoryHelper.Restore(user.GetDictionary("flags"), user.GetDictionary("inventory"));
	}
}
