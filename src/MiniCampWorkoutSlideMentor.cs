/*
 * Slide for a mentor-based workout step. SetData runs the base setup, shows the mentor's info when
 * one is found, and shows the points earned as hundredths. It then takes one of two paths: bonus
 * text lines with the dial hidden, or mentor skill bars with a dial target of points earned over
 * maximum points. SetFocused scales the points label down from 2x over 0.5 s and fires the
 * callback when done. On non-bonus slides it also sweeps the dial to its target, flagged as great
 * above 0.9.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Wellezo.Zdk.ZLocalization;

public class MiniCampWorkoutSlideMentor : MiniCampWorkoutSlide {
	private const string kYearsProKey = "Minicamp_YearsPro";
	public UILabel pointsEarnedLabel;
	public PlayerInformation mentorInfo;
	public List<SkillBarContainer> skillContainers;
	public List<UILabel> bonusLabels;
	public DialMeter dialMeter;

	private float m_fillTarget;
	private bool isBonusSlide = false;

	public override void SetData(DraftPlayer draftPlayer, ProtoMiniCampWorkoutSlide protoSlide, MiniCampWorkoutResult result) {
		base.SetData(draftPlayer, protoSlide, result);

		float pointsEarned = result.GetPointsEarned(protoSlide.resultKey);
		float maxPoints = result.GetMaxPoints(protoSlide.resultKey);

		NFLPlayer mentorPlayer = null;
		if (draftPlayer != null) {
			NFLTeam ourTeam = TeamManager.Instance.GetNFLTeam();
			mentorPlayer = ourTeam.GetPlayer(draftPlayer.MentorId);
			if (mentorPlayer != null) {
				SetPlayerInformation(mentorInfo, mentorPlayer);
			}
		}

		// Raw points are shown in hundredths, so 250 becomes "2.50" in the "Plus" string.
		SetLabel(pointsEarnedLabel, ZLoc.T2(Wellezo.Zdk.WellezoConstants.Dialogs, "Plus", 
			new object[] { "amount", (pointsEarned / 100f).ToString("0.00") }));

		// A slide counts as a bonus slide when bonusStrings has at least one entry, and then
		// m_fillTarget is left unset.
		isBonusSlide = (protoSlide.bonusStrings != null && protoSlide.bonusStrings.Count > 0);
		if (isBonusSlide) {
			ShowPointBonuses(protoSlide);
			if (dialMeter != null) {
				dialMeter.gameObject.SetActive(false);
			}
		} else {
			ShowSkillContainers(protoSlide, mentorPlayer);
			// For example, 45 of 50 gives 0.9, which is not above 0.9, so the great flag stays
			// false.
			m_fillTarget = pointsEarned / maxPoints;
		}
	}

	public override void SetFocused(Action OnFinished) {
		Vector3 startingScale = Vector3.one * 2.0f;
		Vector3 currentScale = Vector3.one * 1.0f;
		pointsEarnedLabel.transform.localScale = startingScale;
		ZTween.ScaleTo(pointsEarnedLabel.gameObject, currentScale, 0.5f, ZTween.Ease.EaseOutCubic, 0.0f, (object param) => {
			if (OnFinished != null) {
				OnFinished();
			}
		}, null);

		if (!isBonusSlide && dialMeter != null && dialMeter.gameObject.activeSelf) {
			bool playedGreatSoundEffect = false;
			if (m_fillTarget > 0.9f) {
				playedGreatSoundEffect = true;
			}
			dialMeter.SetData(m_fillTarget, true, playedGreatSoundEffect);
		}
	}

	private void ShowPointBonuses(ProtoMiniCampWorkoutSlide protoSlide) {
		// The loop stops at the shorter of the label and string lists, and extra labels are left
		// untouched.
		for(int i = 0; i < bonusLabels.Count && i < protoSlide.bonusStrings.Count; i++) {
			SetLabel(bonusLabels[i], ZLoc.T(Wellezo.Zdk.WellezoConstants.NFLScreen, protoSlide.bonusStrings[i]));
			SetWidgetActive(bonusLabels [i], true);
		}
	}

	private void ShowSkillContainers(ProtoMiniCampWorkoutSlide protoSlide, NFLPlayer mentorPlayer) {
		List<string> skillKeys = protoSlide.releventSkillKeys;
		if (skillKeys != null) {
			for (int i = 0; i < skillKeys.Count && i < skillContainers.Count; i++) {
				if (mentorPlayer != null) {
					int skillValue = 0;
					// The years-pro key reads YearsPro instead of looking up a skill value.
					if (skillKeys[i] == kYearsProKey) {
						skillValue = mentorPlayer.YearsPro;
					} else {
						skillValue = mentorPlayer.GetSkillValue(skillKeys[i]);
					}
					skillContainers[i].SetData(mentorPlayer, skillKeys[i], skillValue);
				}
				// Each container within range is activated, but it only receives data when a
				// mentor was found.
				skillContainers[i].gameObject.SetActive(true);
			}
		}
	}
}
