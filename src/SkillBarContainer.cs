using UnityEngine;
using Wellezo.Zdk;
using Wellezo.Zdk.ZLocalization;

/// <summary>
/// One skill of a player: its name, its value and a bar filled to the value (out of 100); when
/// animated, the bar grows from where it stood.
/// </summary>
public class SkillBarContainer : UIScreenScript
{
	private const float kFillTime = 0.5f;

	public UILabel skillLabel;
	public UILabel valueLabel;
	public UISprite bar;

	public void SetData(NFLPlayer player, string skill, int value, bool animate = false)
	{
		SetLabel(skillLabel, ZLoc.T(WellezoConstants.NFLScreen, skill));
		SetLabel(valueLabel, value);
		if (bar == null)
		{
			return;
		}
		float fill = Mathf.Clamp01(value / 100f);
		if (animate)
		{
			ZTween.Custom(bar.gameObject, fill, kFillTime, (go, to) => bar.fillAmount, (go, from, to, ease, ratio) => bar.fillAmount = ease((float)from, (float)to, ratio), ZTween.Ease.EaseOutCubic, 0f, null);
		}
		else
		{
			bar.fillAmount = fill;
		}
	}
}
