/*
 * Base workout slide that fills a localized header and description from a slide config. SetData
 * collects description parameters from the draft player's first name and college, the relevant
 * skill names and the mentor's first name, and tints the header for bonus slides. SetResult does
 * nothing here, and SetFocused calls its callback at once, so subclasses override them to add
 * grades or animations. PlaySlideSoundEffect plays the config's sound only when one is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Wellezo.Zdk.ZLocalization;

public class MiniCampWorkoutSlide : UIScreenScript {
	public static readonly Color BONUS_COLOR = new Color(255f/255f, 235f/255f, 0f/255f, 255f/255f);

	public	UILabel	header;
	public	UILabel description;

	protected DraftPlayer m_draftPlayer = null;
	protected ProtoMiniCampWorkoutSlide m_protoSlide = null;

	public virtual void SetData(DraftPlayer draftPlayer, ProtoMiniCampWorkoutSlide protoSlide, MiniCampWorkoutResult result) {
		m_protoSlide = protoSlide;
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		if (draftPlayer != null) {
			parameters[ "rookiename" ] = draftPlayer.FirstName;
			parameters[ "college" ] = draftPlayer.College;
			m_draftPlayer = draftPlayer;
		}

		List<string> skillKeys = protoSlide.releventSkillKeys;
		if (skillKeys != null) {
			for (int i = 0; i < skillKeys.Count; i++) {
				// Skill names are added as "skill0", "skill1" and so on, each localized.
				parameters[ string.Format( "skill{0}", i ) ] = ZLoc.T( "NFLScreen", skillKeys[ i ] );
			}
		}

		if (draftPlayer != null) {
			NFLTeam ourTeam = TeamManager.Instance.GetNFLTeam();
			// The mentor is looked up on our team by MentorId, and "mentorname" is added only when
			// a mentor is found.
			NFLPlayer mentorPlayer = ourTeam.GetPlayer(draftPlayer.MentorId);
			if (mentorPlayer != null) {
				parameters[ "mentorname" ] = mentorPlayer.FirstName;
			}
		}

		if (!string.IsNullOrEmpty(protoSlide.bonusName))
		{
			SetHeaderColor(BONUS_COLOR);
		}


		SetLabel( header, ZLoc.T( "NFLScreen", protoSlide.header ) );
		// The description is localized with the parameters gathered above.
		SetLabel( description, ZLoc.T( "NFLScreen", protoSlide.description, parameters ) );
	}

	public void SetHeaderColor(Color color) {
		if (header != null) {
			header.color = color;
		}
	}

	public virtual void SetResult(MiniCampWorkoutResult result)
	{

	}

	public virtual void PlaySlideSoundEffect() {
		if (!string.IsNullOrEmpty(m_protoSlide.soundEffect)) {
			SVEngineNotifications.RaiseSound(m_protoSlide.soundEffect);
		}
	}

	public virtual void SetFocused(Action OnFinished) {
		if (OnFinished != null) {
			// The callback runs synchronously, so the screen's button appears right away for
			// slides without an animation.
			OnFinished();
		}
	}
}
