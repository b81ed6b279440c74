/*
 * Final summary slide that turns the workout result into a letter grade. SetResult divides total
 * points by maximum points, looks up the grade in the "MiniCampGradeConfig" grade config, shows it
 * and tracks it as a stat. It then shows either the completed label or a countdown to the next
 * workout. SetFocused shrinks the grade from 1.5x to normal size over 0.7 s and calls back when
 * the tween ends.
 */
using System;
using UnityEngine;

public class MiniCampWorkoutSlideComplete : MiniCampWorkoutSlide {

	private const int TOTAL_GRADES = 10;

	public UILabel LabelGrade;

	public UILabel			completedLabel;
	public CountdownDisplayComponent		ComponentCountdown;

	public override void SetFocused(Action OnFinished) {
		Vector3 startingScale = Vector3.one * 1.5f;
		Vector3 currentScale = Vector3.one * 1.0f;
		LabelGrade.transform.localScale = startingScale;
		ZTween.ScaleTo(LabelGrade.gameObject, currentScale, 0.7f, ZTween.Ease.EaseOutCubic, 0.0f, (object param) => {
			if (OnFinished != null) {
				OnFinished();
			}
		}, null);
	}

	public override void SetResult(MiniCampWorkoutResult result) {
		// The score is a fraction of the maximum; for example, 45 of 60 points gives 0.75.
		float score = (float)result.TotalPoints / (float)result.MaxPossiblePoints;
		ProtoGradeConfig config = SVProtoDatabase.GetDataByTypeAndId<ProtoGradeConfig>("MiniCampGradeConfig");
		string letterGrade = config.GetGrade(score);

		SetLabel(LabelGrade, Wellezo.Zdk.ZLocalization.ZLoc.T(Wellezo.Zdk.WellezoConstants.NFLScreen, letterGrade));
		StatManager.Instance.TrackCount( "game_actions",
										 "minicamp",
										 DraftManager.Instance.GetDraftRound().ToString(),
										 m_draftPlayer.PlayerId,
										 m_draftPlayer.WorkoutsComplete.ToString(),
										 letterGrade,
										 1 );
		// Once the mini camp is complete, the label replaces the countdown. Otherwise the
		// countdown runs for TimeUntilNextWorkout seconds.
		if (result.DraftPlayer.MiniCampCompleted) {
			completedLabel.gameObject.SetActive(true);
			ComponentCountdown.gameObject.SetActive(false);
		} else {
			ComponentCountdown.CountdownForSeconds(result.TimeUntilNextWorkout);
		}
	}
}
