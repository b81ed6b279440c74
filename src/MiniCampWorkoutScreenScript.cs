/*
 * Runs a paged workout-results dialog that counts skill points up as each slide is shown. Awake
 * loads the slide configs, sorts them by order and shows the spinner. SetData then drops bonus
 * configs that don't match the result's bonus, creates one slide prefab per remaining config,
 * records each slide's raw points and reveals the slides. ShowSlide sums the raw points up to the
 * current slide and divides by 100 to get the target, centres that slide, and starts the count-up
 * when the snap finishes. Update advances the count-up each frame, and the next button either
 * moves to the following slide or closes the dialog. SetData must come after Awake because it uses
 * the sorted config list and the slide list created there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Wellezo.Zdk.ZLocalization;

public class MiniCampWorkoutScreenScript : UIScreenScript {
	private const string SLIDE_PREFAB_PATH = "UIPrefabFolder/MiniCampSlides/";
	protected static Color minicamp_fill_yellow = new Color(0.91f, 0.80f, 0.0f, 1.0f);
	protected static Color minicamp_fill_translucent = new Color(1.0f, 1.0f, 1.0f, 0.125f);
	private const float kSkillPointsAnimationSpeedStart = 0.7f;
	private const float kSkillPointsAnimationAcceleration = 1.0f;
	/// <summary>
	/// This is the count-up rate in points per second. It is reset to 0.7 at each start and grows
	/// by 1.0 per second, so after one second of animating it is about 1.7.
	/// </summary>
	private float m_skillPointsAnimationSpeed = kSkillPointsAnimationSpeedStart;
	private const float SOUND_INTERVAL = 0.1f;

	[Header("Pages")]
	public UIScrollView scrollView;
	public UIGrid		uiGrid;
	public UISnapGrid	snapGrid;

	[Header("Button")]
	public SVButtonCallDelegate nextButton;
	public UILabel				nextButtonLabel;

	[Header("Spinner State")]
	public GameObject groupSpinner;
	public UIWidget widgetSlideContainer;

	[Header("Skill Meter")]
	public UISprite SpriteSkillMeterFill;
	public UISprite SpriteSkillMeterBG;
	public UILabel LabelSkillMeterText;
	public UILabel LabelSkillPointNumber;

	[Header("Player Info")]
	public PlayerInformation draftPlayerInformation;
	DraftPlayer m_draftPlayer;

	/// <summary>
	/// These are raw points per slide, in hundredths of a skill point, kept parallel by index to
	/// m_slides and m_slideConfigs.
	/// </summary>
	List<int>							m_skillPointGains;
	/// <summary>
	/// This is the cumulative target for the current slide in whole skill points, for example 2.25
	/// after 225 raw points.
	/// </summary>
	float 								m_skillPoints;
	int 								m_currentSlideIndex;
	List<ProtoMiniCampWorkoutSlide>		m_slideConfigs;
	List<MiniCampWorkoutSlide>			m_slides;
	/// <summary>
	/// This is the value on screen, climbing toward m_skillPoints. Its integer part drives the
	/// label and its fraction drives the meter fill. It is not reset between slides, so each slide
	/// counts on from the previous total.
	/// </summary>
	float								m_skillPointsShown;
	bool								m_isAnimatingSkillPoints;
	MiniCampWorkoutResult				m_result;

	float m_soundTimeLapsed = 0.0f;

	void Awake() {
		AddDelegate(nextButton, OnNextButtonPressed);

		// Associate all the available data
		m_slides = new List<MiniCampWorkoutSlide>();
		m_slideConfigs = new List<ProtoMiniCampWorkoutSlide>(SVProtoDatabase.GetDataByType<ProtoMiniCampWorkoutSlide>(shouldCache: true).Values);
		m_slideConfigs.Sort(ProtoMiniCampWorkoutSlide.SortByOrder);

		// The slide container stays hidden until SetData finishes and calls
		// ShowSpinnerState(false).
		ShowSpinnerState(true);
	}

	void OnDestroy() {
		RemoveDelegate(nextButton, OnNextButtonPressed);
	}

	public void SetInitialData(DraftPlayer draftPlayer) {
		m_draftPlayer = draftPlayer;

		draftPlayerInformation.SetData(m_draftPlayer, string.Empty);

		// Before SetData the shown value is 0, so the label reads "S" and the meter is empty.
		RefreshSkillPointsUI();
	}

	private void ShowSpinnerState(bool show) {
		if (groupSpinner != null) {
			groupSpinner.SetActive(show);
		}
		if (nextButton != null) {
			if (show) {
				// The slides are hidden at once while loading and faded in over half a second once
				// data is set.
				widgetSlideContainer.alpha = 0.0f;
			} else {
				TweenAlpha.Begin(widgetSlideContainer.gameObject, 0.5f, 1.0f);
			}
		}
	}

	public void SetData(DraftPlayer draftPlayer, MiniCampWorkoutResult result) {
		m_draftPlayer = draftPlayer;
		m_result = result;
		m_skillPointGains = new List<int>();

		// Instantiate a slide for each data
		m_slideConfigs.RemoveAll(this.CullBonuses);
		for (int slideIndex = 0; slideIndex < m_slideConfigs.Count; slideIndex++) {
			GameObject slidePrefab = SVAssetManager.Load<GameObject>(SLIDE_PREFAB_PATH + m_slideConfigs[slideIndex].prefabName);
			if (slidePrefab == null) {
				Debug.LogError("Could not find screen prefab for MiniCamp workout slide.");
			}

			GameObject slideObject = NGUITools.AddChild(uiGrid.gameObject, slidePrefab);
			// The name gets a two-digit index prefix, so slide 3 with id "x" becomes "03x" and the
			// names order the same as the slides.
			slideObject.name = slideIndex.ToString("00") + m_slideConfigs[slideIndex].id;
			m_slides.Add(slideObject.GetComponent<MiniCampWorkoutSlide>());
		}

		// Cell width is set one frame later from the panel width, so each slide spans one panel.
		StartCoroutine(ResizeNextFrame());

		for (int slideIndex = 0; slideIndex < m_slides.Count; slideIndex++) {
			int skillEarned = 0;
			// Slides without a resultKey add zero points.
			if (!string.IsNullOrEmpty(m_slideConfigs[slideIndex].resultKey)) {
				skillEarned = result.GetPointsEarned(m_slideConfigs[slideIndex].resultKey);
			}
			m_skillPointGains.Add(skillEarned);

			m_slides[slideIndex].SetData(m_draftPlayer, m_slideConfigs[slideIndex], result);
			m_slides[slideIndex].SetResult(result);
		}

		draftPlayerInformation.SetData(m_draftPlayer, string.Empty);

		// ShowSlide reads m_skillPointGains, so it has to run after the loop above has filled it.
		ShowSlide(0);

		// The count starts from zero for the first slide.
		m_skillPointsShown = 0;
		ShowSpinnerState(false);
	}

	private IEnumerator ResizeNextFrame() {
		// Waits one frame before reading the panel width.
		yield return 0;
		if (scrollView != null && uiGrid != null) {
			uiGrid.cellWidth = scrollView.GetComponent<UIPanel>().width;
			uiGrid.Reposition();
		}
	}

	private void OnNextButtonPressed(SVButtonCallDelegate button) {
		if (m_slides == null) { return; }
		// Track Stats..
		StatManager.Instance.TrackCount( "game_actions",
										 "minicamp",
										 DraftManager.Instance.GetDraftRound().ToString(),
										 m_draftPlayer.PlayerId,
										 string.Format("{0}_{1}", m_draftPlayer.WorkoutsComplete.ToString(), m_currentSlideIndex),
										 "view", 1 );

		// The last valid index is Count - 1. Pressing the button on the last slide closes the
		// dialog instead of advancing.
		if (m_currentSlideIndex < m_slides.Count - 1) {
			ShowSlide(m_currentSlideIndex + 1);
		} else {
			GetComponent<SVDialog>().CloseDialog(false);
		}
	}

	private void Update() {
		AnimateSkillPointsUI(Time.deltaTime);
	}

	private void StartSkillPointsAnimation() {
		RefreshSkillPointsUI();

		// The animation only starts when the target is above the shown value. A slide that earned
		// nothing leaves the count where it is.
		if (m_skillPointsShown < m_skillPoints) {
			m_skillPointsAnimationSpeed = kSkillPointsAnimationSpeedStart;
			m_isAnimatingSkillPoints = true;
			m_soundTimeLapsed = 0;
		}
	}

	private void StopSkillPointsAnimation() {
		m_isAnimatingSkillPoints = false;
	}

	private void FlashSkillRing() {
		SpriteSkillMeterBG.color = minicamp_fill_yellow;
		TweenColor.Begin(SpriteSkillMeterBG.gameObject, 0.3f, minicamp_fill_translucent);
	}

	private void AnimateSkillPointsUI(float deltaTime) {
		if (m_isAnimatingSkillPoints) {
			// The ring flashes each time the integer part changes, for example once when going
			// from 0.95 to 1.02.
			int previousSkillPoints = Mathf.FloorToInt(m_skillPointsShown);
			// The value is clamped to the target so it never overshoots. For example, 1.20 plus
			// 0.1 s at speed 0.7 gives 1.27.
			m_skillPointsShown = Mathf.Min(m_skillPointsShown + deltaTime * m_skillPointsAnimationSpeed, m_skillPoints);
			int currentSkillPoints = Mathf.FloorToInt(m_skillPointsShown);

			if (previousSkillPoints != currentSkillPoints) {
				FlashSkillRing();
			}

			// The tick sound plays about every 0.1 s while counting, at most once per frame.
			m_soundTimeLapsed += Time.deltaTime;
			if (m_soundTimeLapsed > SOUND_INTERVAL) {
				m_soundTimeLapsed = 0.0f;
				SVEngineNotifications.RaiseSound("sndAdd1SkillPoint");
			}

			m_skillPointsAnimationSpeed += deltaTime * kSkillPointsAnimationAcceleration;

			RefreshSkillPointsUI();

			// The animation stops once the clamp has reached the target.
			if (m_skillPointsShown >= m_skillPoints) {
				StopSkillPointsAnimation();
			}
		}
	}

	private void RefreshSkillPointsUI() {
		int intSkillPoints = Mathf.FloorToInt(m_skillPointsShown);
		// The label shows whole points, or "S" while below one point.
		SetLabel(LabelSkillMeterText, intSkillPoints > 0 ? intSkillPoints.ToString() : "S");
		
		SetLabel(LabelSkillPointNumber, m_skillPointsShown.ToString("0.00"));
		if (SpriteSkillMeterFill != null) {
			// The meter shows progress toward the next whole point. For example, 2.35 shows "2",
			// "2.35" and a fill of 0.35.
			float decimalSkillPoints = m_skillPointsShown - intSkillPoints;
			SpriteSkillMeterFill.fillAmount = decimalSkillPoints;
		}
	}

	private void OnPanelSnapFinished() {
		StartSkillPointsAnimation();
		// The next button stays hidden until the slide's focus animation calls back to
		// OnSlideAnimationFinished.
		m_slides[m_currentSlideIndex].SetFocused(OnFinished: OnSlideAnimationFinished);
		m_slides[m_currentSlideIndex].PlaySlideSoundEffect();
		SetLabel(nextButtonLabel, ZLoc.T("NFLScreen", m_slideConfigs[m_currentSlideIndex].buttonText));
	}

	void OnSlideAnimationFinished() {
		AnimateButton(true);
	}

	private void AnimateButton(bool on) {
		float	alpha = on ? 1.0f : 0.0f;
		TweenAlpha.Begin(nextButton.gameObject, 0.2f, alpha);
		// The collider is switched along with the alpha, so the hidden button cannot be pressed.
		nextButton.collider.enabled = on;
	}

	private void ShowSlide(int index) {
		if (m_slides == null) { return; }
		m_currentSlideIndex = index;

		int skillEarned = 0;
		// The target is a running total. For example, gains [150, 0, 75] at index 2 sum to 225,
		// which becomes 2.25 points.
		for (int i = 0; i <= m_currentSlideIndex; i++) {
			skillEarned += m_skillPointGains[i];
		}

		m_skillPoints = (float)skillEarned / 100f;

		snapGrid.CenterOn(m_slides[m_currentSlideIndex].transform);
		AnimateButton(false);

		// When the scroll view has a SpringPanel, the slide setup waits for its snap to finish;
		// otherwise it runs immediately.
		SpringPanel springPanel = scrollView.GetComponent<SpringPanel>();
		if (springPanel != null) {
			springPanel.onFinished += OnPanelSnapFinished;
		} else {
			OnPanelSnapFinished();
		}
	}

	private bool CullBonuses(ProtoMiniCampWorkoutSlide protoSlide) {
		// Returning true removes the config. Configs with no bonusName, or whose bonus matches the
		// result's, are kept.
		if (!string.IsNullOrEmpty(protoSlide.bonusName) && protoSlide.bonusName != m_result.BonusName) {
			return true;
		}

		return false;
	}
}
