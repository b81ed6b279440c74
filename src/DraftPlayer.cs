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
		m_skillsData.upgradePoints += result.TotalPoints;
		SetNextWorkoutTime(result.NextWorkoutTime);
	}

	private void SetNextWorkoutTime(long time)
	{
		NextWorkoutTime = time;
		m_waitingForWorkout = !MiniCampCompleted && time > SVTime.CurrentUnix();
	}
}
