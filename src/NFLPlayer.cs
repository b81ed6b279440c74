using System.Collections.Generic;
using UnityEngine;
using Wellezo.Zdk.ZLocalization;

/// <summary>
/// A player on a user's team: his catalogue bio plus what the server keeps for the user (the user
/// player id, OVR 0..1, skills, energy, confidence, training intensity). ToString gives the user
/// player id, which the service calls send as the player.
/// </summary>
public class NFLPlayer : BasePlayer
{
	public int trainingIntensity = (int)TrainingIntensity.medium;

	private string m_teamId;

	public string UserPlayerId { get; protected set; }
	public float Ovr { get; protected set; }
	public float Energy { get; protected set; }
	public float Confidence { get; protected set; }
	public NFLTeam Team { get; set; }

	public NFLPlayer(Dictionary<string, object> properties) : this(PlayerManager.Instance.GetPlayerById(properties.GetOrDefault("playerId", string.Empty)))
	{
		UpdateData(properties);
	}

	protected NFLPlayer(ProtoPlayer proto) : base(proto)
	{
		m_teamId = proto != null ? proto.team : null;
	}

	public string TeamId
	{
		get { return Team != null ? Team.TeamId : m_teamId; }
	}

	/// <summary>
	/// Takes the fields a server reply gives for this player (missing ones stay) and tells the
	/// player's listeners which (the injury type as "injuryType").
	/// </summary>
	public void UpdateData(Dictionary<string, object> properties)
	{
		UpdateBannerData(properties);
		UserPlayerId = properties.GetOrDefault("userPlayerId", UserPlayerId);
		YearsPro = properties.GetOrDefault("yearsPro", YearsPro);
		Ovr = properties.GetOrDefault("ovr", Ovr);
		Energy = properties.GetOrDefault("energy", Energy);
		Confidence = properties.GetOrDefault("confidence", Confidence);
		trainingIntensity = (int)properties.GetOrDefault("intensity", (TrainingIntensity)trainingIntensity);
		UpdatePracticeData(properties);
		UpdateContractData(properties);
		if (properties.ContainsKey("skills") || properties.ContainsKey("upgradePoints"))
		{
			m_skillsData = new SkillsData(properties);
		}
		SVGameNotifications.RaiseNFLPlayerModified(this, new List<string>(properties.Keys).ConvertAll(key => key == TrainingService.kResponseInjuryType ? "injuryType" : key));
	}

	public void SetEnergy(float energy)
	{
		Energy = energy;
	}

	public void SetConfidence(float confidence)
	{
		Confidence = confidence;
	}

	/// <summary>
	/// Sets the practice intensity; for the user's own player it also goes to the server.
	/// </summary>
	public void SetIntensity(TrainingIntensity intensity)
	{
		trainingIntensity = (int)intensity;
		if (TeamManager.Instance != null && TeamManager.Instance.IsLocalUserPlayer(this))
		{
			TrainingService.SetTrainingIntensity(SVGameManager.PlayerID, UserPlayerId, intensity.ToString(), UserManager.UpdateFromResult);
		}
		SVGameNotifications.RaiseNFLPlayerModified(this, new List<string> { "intensity" });
	}

	public override void AutoAssignSkills(string trackingSource)
	{
		TrainingService.AutoApplyUpgradePoints(SVGameManager.PlayerID, new List<NFLPlayer> { this }, trackingSource, UserManager.UpdateFromResult);
	}

	/// <summary>The name of the OVR rank (ProtoOvrData) the ovr reaches.</summary>
	public static string GetOvrColorString(float ovr)
	{
		ProtoOvrData data = ProtoOvrData.GetOvrData(ovr);
		return data != null ? data.name : string.Empty;
	}

	public override string ToString()
	{
		return UserPlayerId;
	}

	// Banner: the return rating, the age shown and the special attributes (pro bono), from the player's data.
	public const string SPECIAL_PRO_BONO = "proBono";

	private List<string> m_specialAttributes = new List<string>();

	public float OvrReturn { get; protected set; }

	public string AgeDisplay
	{
		get { return Age.ToString(); }
	}

	private void UpdateBannerData(Dictionary<string, object> properties)
	{
		OvrReturn = properties.GetOrDefault("ovrReturn", OvrReturn);
		m_specialAttributes = properties.GetList<string>("specialAttributes") ?? m_specialAttributes;
	}

	public bool IsSpecialAttributeActive(string attribute)
	{
		return m_specialAttributes.Contains(attribute);
	}

	/// <summary>
	/// How far a rating (0-100) stands from the league level's lowest (LeagueManager.SkillMin) to 100;
	/// clamp keeps it within 0..1.
	/// </summary>
	public static float GetOvrPercentThroughLeagueLevel(float ovr, bool clamp)
	{
		int min = LeagueManager.Instance != null ? LeagueManager.Instance.SkillMin : 0;
		float percent = (ovr - min) / (100f - min);
		return clamp ? Mathf.Clamp01(percent) : percent;
	}

	// Contract and value (auctions): from the player's data, or set when a contract changes.
	public int MarketValue { get; protected set; }
	public int AnnualSalary { get; protected set; }
	public int SeasonsRemaining { get; protected set; }
	public bool CanRenew { get; protected set; }

	public string MarketValueDisplay
	{
		get { return TextFormatter.Cash(MarketValue, false); }
	}

	public string SeasonsRemainingDisplay
	{
		get { return SeasonsRemaining.ToString(); }
	}

	public string OvrDisplay
	{
		get { return TextFormatter.Ovr(Ovr * 100f); }
	}

	public string TeamIcon
	{
		get
		{
			ProtoTeam team = TeamManager.Instance != null ? TeamManager.Instance.GetProtoTeamById(TeamId) : null;
			return team != null ? team.icon : string.Empty;
		}
	}

	private void UpdateContractData(Dictionary<string, object> properties)
	{
		MarketValue = properties.GetOrDefault("marketValue", MarketValue);
		AnnualSalary = properties.GetOrDefault("salary", AnnualSalary);
		SeasonsRemaining = properties.GetOrDefault("seasonsRemaining", SeasonsRemaining);
		CanRenew = properties.GetOrDefault("canRenew", CanRenew);
	}

	/// <summary>
	/// A new contract: salary and seasons left (the bonus and length are the server's to keep).
	/// </summary>
	public void ModifyContractData(int salary, int signingBonus, int contractLength, int seasonsRemaining, bool canRenew)
	{
		AnnualSalary = salary;
		SeasonsRemaining = seasonsRemaining;
		CanRenew = canRenew;
	}

	/// <summary>
	/// The position with the player's place on his team's depth chart, e.g. "QB1"; the position alone
	/// when he is not on it.
	/// </summary>
	public string GetDisplayDepthPosition()
	{
		int place = Team != null && Team.depthChart != null ? Team.depthChart.GetPlayerIds(positionId).IndexOf(UserPlayerId) : -1;
		return place >= 0 ? positionId + (place + 1) : positionId;
	}

	// Practice: intensity, injury and progress to the next upgrade point, from the player's data.
	public int InjuryDaysRemaining { get; protected set; }
	public string InjuryType { get; protected set; }
	public float SkillPoints { get; protected set; }

	public int UpgradePoints
	{
		get { return m_skillsData.upgradePoints; }
	}

	public string UpgradePointsDisplay
	{
		get { return UpgradePoints.ToString(); }
	}

	public string InjuryDaysRemainingDisplay
	{
		get { return InjuryDaysRemaining.ToString(); }
	}

	public void UpdatePracticeData(Dictionary<string, object> properties)
	{
		InjuryDaysRemaining = properties.GetOrDefault(TrainingService.kResponseInjuryDaysRemaining, InjuryDaysRemaining);
		InjuryType = properties.GetOrDefault(TrainingService.kResponseInjuryType, InjuryType);
		SkillPoints = properties.GetOrDefault("skillPoints", SkillPoints);
	}

	public bool IsInjured()
	{
		return InjuryDaysRemaining > 0;
	}

	public string GetInjuryDaysString()
	{
		return ZLoc.T2(TextFormatter.screenStringPackage, InjuryDaysRemaining == 1 ? "InjuryDaySingular" : "InjuryDays", "amount", InjuryDaysRemaining);
	}

	/// <summary>The next intensity, rest after high.</summary>
	public void ChangeIntensity()
	{
		SetIntensity((TrainingIntensity)((trainingIntensity + 1) % 4));
	}

	public int GetSkillValue(string skill)
	{
		return m_skillsData.skills.GetOrDefault(skill, 0);
	}

	// Sort orders: rating and skills highest first, name and age ascending, starters first.
	public static int SortByName(NFLPlayer a, NFLPlayer b)
	{
		int byLast = string.CompareOrdinal(a.LastName, b.LastName);
		return byLast != 0 ? byLast : string.CompareOrdinal(a.FirstName, b.FirstName);
	}

	public static int SortByOverallRating(NFLPlayer a, NFLPlayer b)
	{
		return b.Ovr.CompareTo(a.Ovr);
	}

	public static int SortByAge(NFLPlayer a, NFLPlayer b)
	{
		return a.Age.CompareTo(b.Age);
	}

	public static int SortByStarterBackup(NFLPlayer a, NFLPlayer b)
	{
		return IsStarterOnTeam(b).CompareTo(IsStarterOnTeam(a));
	}

	private static bool IsStarterOnTeam(NFLPlayer player)
	{
		return player.Team != null && player.Team.IsStarter(player);
	}

	public static System.Comparison<NFLPlayer> CreateSortByStat(string skill)
	{
		return (a, b) => b.GetSkillValue(skill).CompareTo(a.GetSkillValue(skill));
	}

	private static readonly Dictionary<string, Color32> s_ovrColors = new Dictionary<string, Color32>
	{
		{ "bronze", new Color32(205, 127, 50, 255) },
		{ "silver", new Color32(192, 192, 192, 255) },
		{ "gold", new Color32(255, 215, 0, 255) },
		{ "elite", new Color32(138, 43, 226, 255) },
	};

	/// <summary>The colour of the OVR rank the ovr reaches, with the given alpha (0..1).</summary>
	public static Color32 GetOvrColor(float ovr, float alpha)
	{
		Color32 color = s_ovrColors.GetOrDefault(GetOvrColorString(ovr), new Color32(255, 255, 255, 255));
		color.a = (byte)Mathf.RoundToInt(Mathf.Clamp01(alpha) * 255f);
		return color;
	}

	/// <summary>How far (0..1) the ovr has come from its rank's minimum to the next rank's; 1 at the top rank.</summary>
	public static float GetOvrPercentThroughColorLevel(float ovr)
	{
		List<ProtoOvrData> ranks = ProtoOvrData.GetOvrList();
		for (int i = ranks.Count - 1; i >= 0; i--)
		{
			if (ranks[i].minOvr <= ovr || i == 0)
			{
				return i == ranks.Count - 1 ? 1f : Mathf.Clamp01((ovr - ranks[i].minOvr) / (ranks[i + 1].minOvr - ranks[i].minOvr));
			}
		}
		return 1f;
	}

	// Minicamp: a mentor's seasons in the league
	public int YearsPro { get; protected set; }
	/// <summary>"F. Last", or the last name alone without a first name.</summary>
	public string FullNameAbbrev
	{
		get { return string.IsNullOrEmpty(FirstName) ? LastName : FirstName.Substring(0, 1) + ". " + LastName; }
	}
}
