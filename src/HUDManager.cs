/// <summary>
/// Two enums; HUDTweenAction defaults to Tween, and HUDTweenType to disperse.
/// </summary>
public enum HUDTweenAction
{
	Tween,
	Reset,
}

public enum HUDTweenType
{
	disperse,
	right,
	left,
	disperseKeepCurrencies,
}
