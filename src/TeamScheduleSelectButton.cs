using UnityEngine;

/// <summary>
/// One team's button on the schedule team picker: the team's logo and city, and the team it stands for.
/// </summary>
public class TeamScheduleSelectButton : MonoBehaviour
{
	public UISprite teamLogo;
	public UILabel teamLabel;

	public ProtoTeam MyProtoTeam { get; private set; }

	public void SetData(ProtoTeam team)
	{
		MyProtoTeam = team;
		if (teamLogo != null)
		{
			teamLogo.spriteName = team.icon;
		}
		if (teamLabel != null)
		{
			teamLabel.text = team.city;
		}
	}
}
