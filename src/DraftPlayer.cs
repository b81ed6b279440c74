using System;
using System.Collections.Generic;

/// <summary>
/// A rookie of the draft: a catalogue player offered as a draft pick (ProtoDraftPlayer). Once
/// drafted he is a minicamp player, read from the server's rookie data: rookieId (the
/// ProtoDraftPlayer id), ovr, skills, upgradePoints, workoutsComplete, maxWorkouts, nextWorkoutTs
/// (server time) and mentorId.
/// </summary>
public class DraftPlayer : NFLPlayer
{
	public string RookieId { get; protected set; }
	public int OverallPick { get; protected set; }

	public DraftPlayer(ProtoPlayer protoPlayer, ProtoDraftPlayer protoDraftPlayer) : base(protoPlayer)
	{
		RookieId = protoDraftPlayer.id;
		OverallPick = protoDraftPlayer.overallPick;
	}

	public static int SortByPickOrder(DraftPlayer a, DraftPlayer b)
	{
		return a.OverallPick.CompareTo(b.OverallPick);
	}

	/// <summary>A drafted rookie from the server's data; null if its rookie or catalogue player is unknown.</summary>
	public static DraftPlayer CreateDraftPlayer(Dictionary<string, object> rookieData)
	{
		if (rookieData == null || DraftManager.Instance == null)
		{
			return null;
		}
		ProtoDraftPlayer proto = DraftManager.Instance.GetProtoDraftPlayerById(rookieData.GetOrDefault("rookieId", string.Empty));
		ProtoPlayer player = proto != null ? PlayerManager.Instance.GetPlayerById(proto.playerId) : null;
		return player != null ? new DraftPlayer(player, proto) : null;
	}

	public void SetSkillsData(Dictionary<string, object> rookieData)
	{
		UpdateData(rookieData);
	}

	// Minicamp
	private bool m_waitingForWorkout;

	public int WorkoutsComplete { get; protected set; }
	public int MaxWorkouts { get; protected set; }
	public string MentorId { get; protected set; }
	public long NextWorkoutTime { get; protected set; }
	public bool WorkoutPending { get; set; }

	public bool MiniCampCompleted
	{
		get { return WorkoutsComplete >= MaxWorkouts; }
	}

	public bool CanWorkout
	{
		get { return !MiniCampCompleted && NextWorkoutTime <= SVTime.CurrentUnix(); }
	}

	public long TimeUntilNextWorkout
	{
		get { return Math.Max(0, NextWorkoutTime - SVTime.CurrentUnix()); }
	}

	public void SetMiniCampData(Dictionary<string, object> rookieData)
	{
		WorkoutsComplete = rookieData.GetOrDefault("workoutsComplete", WorkoutsComplete);
		MaxWorkouts = rookieData.GetOrDefault("maxWorkouts", MaxWorkouts);
		MentorId = rookieData.GetOrDefault("mentorId", MentorId);
		if (rookieData.ContainsKey("nextWorkoutTs"))
		{
			SetNextWorkoutTime(SVTime.ConvertServerTimeToClientTime(rookieData.GetOrDefault("nextWorkoutTs", 0L)));
		}
	}

	/// <summary>True once, at the first check after a workout cooldown has ended.</summary>
	public bool CheckRollover()
	{
		if (m_waitingForWorkout && CanWorkout)
		{
			m_waitingForWorkout = false;
			return true;
		}
		return false;
	}

	public void ApplyWorkoutRewards(MiniCampWorkoutResult result)
	{
		WorkoutsComplete++;
		// The yields are in hundredths of a point: each full hundred becomes an upgrade point.
		SkillPoints += result.TotalPoints;
		m_skillsData.upgradePoints += (int)(SkillPoints / 100f);
		SkillPoints %= 100f;
		SetNextWorkoutTime(result.NextWorkoutTime);
		RaiseDataChanged();
	}

	private void SetNextWorkoutTime(long time)
	{
		NextWorkoutTime = time;
		m_waitingForWorkout = !MiniCampCompleted && time > SVTime.CurrentUnix();
	}

	// Minicamp screen: the skill bars, the mentor and auto-assign
	public event Action OnDataChanged;

	/// <summary>The rookie's skills, each with its bar slot (the order the server lists them in).</summary>
	public Dictionary<string, int> PositionSkills
	{
		get
		{
			Dictionary<string, int> slots = new Dictionary<string, int>();
			foreach (string skill in m_skillsData.skills.Keys)
			{
				slots[skill] = slots.Count;
			}
			return slots;
		}
	}

	public void SetMentor(string mentorId)
	{
		MentorId = mentorId;
		DraftClientService.AssignMentor(RookieId, mentorId);
		RaiseDataChanged();
	}

	/// <summary>The server spends the rookie's points; its reply holds his data under his rookie id.</summary>
	public override void AutoAssignSkills(string trackingSource)
	{
		DraftClientService.AutoAssignRookieSkillPoints(RookieId, delegate(Dictionary<string, object> result)
		{
			Dictionary<string, object> rookieData = result != null ? result.GetDictionary(RookieId) : null;
			if (rookieData != null)
			{
				SetSkillsData(rookieData);
				RaiseDataChanged();
			}
		});
	}

	private void RaiseDataChanged()
	{
		if (OnDataChanged != null)
		{
			OnDataChanged();
		}
	}
}
