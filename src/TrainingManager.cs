using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The roster's practice: whether a practice runs, which one and until when, from the training
/// summary the server sends (Roster.getTrainingSummary: isTraining, trainingType, trainingEndTime
/// in server time), and the personal trainer's price and purchase.
/// </summary>
public class TrainingManager : MonoBehaviour
{
	public static TrainingManager Instance { get; private set; }

	private bool m_isTraining;
	private long m_trainingEndTime;

	public string CurrentTrainingActivity { get; private set; }

	/// <summary>True while the server's practice has not reached its end time.</summary>
	public bool IsTraining
	{
		get { return m_isTraining && ServerPracticeDurationRemaining > 0; }
	}

	/// <summary>Seconds until the running practice ends; 0 when none runs.</summary>
	public long ServerPracticeDurationRemaining
	{
		get { return m_isTraining ? System.Math.Max(0, SVTime.ConvertServerTimeToClientTime(m_trainingEndTime) - SVTime.CurrentUnix()) : 0; }
	}

	private void Awake()
	{
		Instance = this;
		SVStartupManager.AddInitializer(LoadSummary);
	}

	private IEnumerator LoadSummary()
	{
		bool replied = false;
		TrainingService.GetTrainingSummary(SVGameManager.PlayerID, delegate (Dictionary<string, object> result)
		{
			UpdateFromResult(result);
			replied = true;
		});
		while (!replied)
		{
			yield return null;
		}
	}

	/// <summary>Takes the training fields a server reply carries; missing ones stay.</summary>
	public void UpdateFromResult(Dictionary<string, object> result)
	{
		if (result == null)
		{
			return;
		}
		m_isTraining = result.GetOrDefault(TrainingService.kResponseIsTraining, m_isTraining);
		m_trainingEndTime = result.GetOrDefault(TrainingService.kResponseTrainingEndTime, m_trainingEndTime);
		CurrentTrainingActivity = result.GetOrDefault(TrainingService.kResponseTrainingType, CurrentTrainingActivity);
	}

	/// <summary>
	/// The cash price of training a player from his rating (0..100 scale) up to a target rating: the
	/// setting personalTrainerCostPerPoint for each point gained, doubled for a quarterback.
	/// </summary>
	public static int ComputePersonalTrainerCost(float currentOvr, int targetOvr, string position)
	{
		float points = Mathf.Max(0f, targetOvr - currentOvr);
		float cost = points * SVProtoDatabase.GetSetting("personalTrainerCostPerPoint");
		return Mathf.CeilToInt((position == "QB" ? cost * 2f : cost) - 0.001f);
	}

	/// <summary>
	/// Sends the personal trainer's order (PersonalTrainer.trainPlayer); false for a target not
	/// above the player's rating, as nothing would be trained.
	/// </summary>
	public bool ApplyPersonalTrainerPurchase(NFLPlayer player, int targetOvr, int cost)
	{
		if (player == null || targetOvr <= player.Ovr * 100f + 0.001f)
		{
			return false;
		}
		TrainingService.TrainPlayer(SVGameManager.PlayerID, player, targetOvr, UserManager.UpdateFromResult);
		return true;
	}
}
