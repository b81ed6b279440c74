using System;
using UnityEngine;

/// <summary>
/// A row of the select-mentor popup: one of the team's players at the rookie's position, with the
/// figures the popup sorts by; a click hands him to the grid's callback (its metadata).
/// </summary>
public class MentorRow : UIDataRow
{
	public UILabel labelName;
	public UILabel labelOvr;
	public UILabel labelAge;
	public UILabel labelAwareness;
	public UILabel labelSpeed;
	public UILabel labelFitness;
	public UISprite highlight;
	public SVButtonCallDelegate button;

	private NFLPlayer m_player;
	private Action<NFLPlayer> m_onClick;

	private void Awake()
	{
		onDataChanged += OnDataChangedHandler;
		button.Clicked += OnClicked;
	}

	private void OnDestroy()
	{
		onDataChanged -= OnDataChangedHandler;
		button.Clicked -= OnClicked;
	}

	public override void PerformFeatureSpecificActions(object metaData = null)
	{
		m_onClick = metaData as Action<NFLPlayer>;
	}

	public override void SetData(object data)
	{
		m_player = data as NFLPlayer;
		if (m_player == null)
		{
			return;
		}
		labelName.text = m_player.FullName;
		labelOvr.text = TextFormatter.Ovr(m_player.Ovr * 100f);
		labelAge.text = m_player.Age.ToString();
		labelAwareness.text = m_player.GetSkillValue("awareness").ToString();
		labelSpeed.text = m_player.GetSkillValue("speed").ToString();
		labelFitness.text = m_player.GetSkillValue("fitness").ToString();
	}

	/// <summary>The mentor is kept by catalogue player id.</summary>
	public bool EqualsMentor(string mentorId)
	{
		return m_player != null && m_player.PlayerId == mentorId;
	}

	private void OnClicked(SVButtonCallDelegate caller)
	{
		if (m_player != null && m_onClick != null)
		{
			m_onClick(m_player);
		}
	}
}
