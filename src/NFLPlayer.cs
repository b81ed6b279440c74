using System.Collections.Generic;

/// <summary>
/// A player on a user's team: his catalogue bio plus what the server keeps for the user (the user
/// player id, OVR 0..1, skills, energy, confidence, training intensity). ToString gives the user
/// player id, which the service calls send as the player.
/// </summary>
public class NFLPlayer : BasePlayer
{
	public TrainingIntensity trainingIntensity = TrainingIntensity.medium;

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

	/// <summary>Takes the fields a server reply gives for this player; missing ones stay.</summary>
	public void UpdateData(Dictionary<string, object> properties)
	{
		UpdateBannerData(properties);
		UserPlayerId = properties.GetOrDefault("userPlayerId", UserPlayerId);
		Ovr = properties.GetOrDefault("ovr", Ovr);
		Energy = properties.GetOrDefault("energy", Energy);
		Confidence = properties.GetOrDefault("confidence", Confidence);
		trainingIntensity = properties.GetOrDefault("intensity", trainingIntensity);
		if (properties.ContainsKey("skills") || properties.ContainsKey("upgradePoints"))
		{
			m_skillsData = new SkillsData(properties);
		}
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
		trainingIntensity = intensity;
		if (TeamManager.Instance != null && TeamManager.Instance.IsLocalUserPlayer(this))
		{
			TrainingService.SetTrainingIntensity(SVGameManager.PlayerID, UserPlayerId, intensity.ToString(), UserManager.UpdateFromResult);
		}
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
		return clamp ? UnityEngine.Mathf.Clamp01(percent) : percent;
	}
}
