/*
 * Lets the user buy a rating boost for one player by dragging a slider to a target overall rating,
 * showing the cost and sending the purchase to TrainingManager. SetData fills the cards and texts
 * and computes the lowest slider position allowed. Slider positions and ratings convert through a
 * piecewise linear table from ProtoOvrData, offset by the league's SkillMin.
 */
using UnityEngine;
using System.Collections.Generic;
using Wellezo.Zdk.ZLocalization;

public class TrainerPopup : MonoBehaviour
{
	private const string m_statsCounter = "dialog";
	private const string m_statsKingdom = "personaltrainer";
	/// <summary>
	/// Offset above SkillMin - 1 that slider position 1 maps to.
	/// </summary>
	private const int ovrRange = 30;
	private const string SCREEN_STRING_PACKAGE = "NFLScreen";
	
	public PlayerInformation smallCard;
	public PlayerInformation largeCard;
	public OVRVisualController largeCardOvr;
	public UILabel _header;
	public UILabel _body;
	
	public UISlider _upgradeSlider;
	public UILabel _upgradeLabel;
	public UISprite _upgradeLabelBG;
	
	public UILabel _costLabel;
	public UILabel _upgradeCost;
	
	public SVButtonCallDelegate ConfirmButton;
	public SVButtonCallDelegate CloseButton;

	private NFLPlayer m_player;
	private int m_min;
	private int m_playerMin;
	private float m_playerMinSlider;
	
	/// <summary>
	/// Cost last computed by SetSliderLabel; OnConfirmClicked sends this value, so it matches the
	/// slider only after SetSliderLabel has run for the current position.
	/// </summary>
	private int m_cost;
	
	// Use this for initialization
	void Start ()
	{
		StatManager.Instance.TrackCount(m_statsCounter, m_statsKingdom, "view", 0);
		
		ConfirmButton.Clicked += OnConfirmClicked;
		CloseButton.Clicked += OnCloseClicked;
	}
	
	public void SetData(NFLPlayer player)
	{
		if(player == null)
		{
			return;
		}

		m_player = player;

		largeCard.SetData(m_player, string.Empty);
		smallCard.SetData(m_player, string.Empty);

		_header.text = ZLoc.T2(SCREEN_STRING_PACKAGE, "personalTrainerHeader", new object[]{});
		_body.text = ZLoc.T2(SCREEN_STRING_PACKAGE, "personalTrainerBody", new object[]{"fullName", (m_player.FullName)});

		SetupSlider();
	}
	
	private void SetupSlider()
	{
		m_min = LeagueManager.Instance.SkillMin;
		// The lowest target is one above the current rating (Ovr 0..1 as 0..100) floored. Example:
		// Ovr 0.716 gives 72, but never less than SkillMin.
		m_playerMin = Mathf.Max(m_min, Mathf.FloorToInt(m_player.Ovr * 100f + 0.001f)+1); // round down and add one
		
		m_playerMinSlider = CalculateSliderPositionFromOvr(m_playerMin);
	}
	
	public void SetSliderLabel()
	{
		int sliderValue = CalculateOvrFromSliderPosition();
			
		_upgradeLabel.text = TextFormatter.Ovr(sliderValue);
		_upgradeLabelBG.color = (Color) NFLPlayer.GetOvrColor(sliderValue / 100f, 1f);
		largeCardOvr.SetOvrData(sliderValue / 100f);
		
		// Cost depends on the current rating on the 0..100 scale, the chosen target and the
		// player's position.
		m_cost = TrainingManager.ComputePersonalTrainerCost(m_player.Ovr * 100f, sliderValue, m_player.Position);
		
		if (_costLabel != null) 
			_costLabel.text = m_cost.ToString();
	}
			
	private int CalculateOvrFromSliderPosition() // Will automatically clamp
	{
		// Writing the clamped value back keeps the slider from resting below the player's minimum
		// target.
		_upgradeSlider.value = Mathf.Clamp(_upgradeSlider.value, m_playerMinSlider, 1); // clamp again just in case
		
		float ovr = ovrRange;
		
		List<ProtoOvrData> ovrList = ProtoOvrData.GetOvrList();
		// The table has to be ordered by ascending trainerSliderMin; the first segment whose next
		// breakpoint lies above the slider value is used, and the last entry stretches to slider 1
		// and ovrRange. Example: entries (0.2, 5) and (0.5, 15) with slider 0.35 give 10, and
		// SkillMin 40 turns that into 49. An empty table leaves ovr at ovrRange.
		for (int i=0;i<ovrList.Count;i++)
		{			
			if (i == ovrList.Count-1)
			{
				ovr = ReRange(_upgradeSlider.value, ovrList[i].trainerSliderMin, 1, ovrList[i].valueAboveLeagueMin, ovrRange);
			}
			else if (_upgradeSlider.value < ovrList[i+1].trainerSliderMin)
			{
				ovr = ReRange(_upgradeSlider.value, ovrList[i].trainerSliderMin, ovrList[i+1].trainerSliderMin, ovrList[i].valueAboveLeagueMin, ovrList[i+1].valueAboveLeagueMin);
				break;
			}
		}
		
		ovr += LeagueManager.Instance.SkillMin - 1;
		
		return (int)ovr;
	}
	
	private float CalculateSliderPositionFromOvr(int ovr)
	{
		float slider = 1;
		
		// Reverses CalculateOvrFromSliderPosition: the rating becomes an offset above SkillMin - 1
		// and maps through the same segments to a slider position, or 1 for an empty table.
		ovr -= LeagueManager.Instance.SkillMin - 1;
		
		List<ProtoOvrData> ovrList = ProtoOvrData.GetOvrList();
		for (int i=0;i<ovrList.Count;i++)
		{			
			if (i == ovrList.Count-1)
			{
				slider = ReRange(ovr, ovrList[i].valueAboveLeagueMin, ovrRange, ovrList[i].trainerSliderMin, 1);
			}
			else if (ovr < ovrList[i+1].valueAboveLeagueMin)
			{
				slider = ReRange(ovr, ovrList[i].valueAboveLeagueMin, ovrList[i+1].valueAboveLeagueMin, ovrList[i].trainerSliderMin, ovrList[i+1].trainerSliderMin);
				break;
			}
		}
		
		return slider;
	}
	
	// Returns from value to newRange
	private float ReRange(float value, float valRangeMin, float valRangeMax, float newRangeMin, float newRangeMax)
	{
		// A zero-width range returns 1 rather than dividing by zero. Example: ReRange(0.35, 0.2,
		// 0.5, 5, 15) = 0.5 * 10 + 5 = 10.
		if (valRangeMin == valRangeMax || newRangeMin == newRangeMax)
			return 1;
		
		value = Mathf.Clamp(value, valRangeMin, valRangeMax);
		float valRange = (value - valRangeMin) / (valRangeMax - valRangeMin);
		return valRange * (newRangeMax - newRangeMin) + newRangeMin;
	}
	
	private void OnConfirmClicked(SVButtonCallDelegate caller)
	{
		int success = 0;
		
		// Recomputes the target from the slider; the dialog closes only when TrainingManager
		// accepts, and the stat records 1 or 0 either way.
		if(TrainingManager.Instance.ApplyPersonalTrainerPurchase(m_player, CalculateOvrFromSliderPosition(), m_cost))
		{
			//hide popup.
			success = 1;
			SVUIManager.Instance.CloseDialog(this.gameObject, false);
		}
		
		StatManager.Instance.TrackCount(m_statsCounter, m_statsKingdom, "click", success);
	}

	private void OnCloseClicked(SVButtonCallDelegate caller)
	{
		StatManager.Instance.TrackCount(m_statsCounter, m_statsKingdom, "close", 0);
		SVUIManager.Instance.CloseDialog(this.gameObject, true);
	}
	
	void OnDestroy() 
	{
		ConfirmButton.Clicked -= OnConfirmClicked;
		CloseButton.Clicked -= OnCloseClicked;
	}

}
