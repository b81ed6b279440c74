using ProtoBuf;
using UnityEngine;

/// <summary>
/// A league team from the proto data; teamId is the short code (CIN) the server and
/// TeamIdentifier use, color a hex RGB string, icon the logo and sprite name.
/// </summary>
[ProtoDerivedFromData(275, typeof(ProtoData))]
[ProtoContract]
public class ProtoTeam : ProtoData
{
	[ProtoMember(2)]
	public string teamId;

	[ProtoMember(3)]
	public string name;

	[ProtoMember(4)]
	public string city;

	[ProtoMember(5)]
	public string icon;

	[ProtoMember(6)]
	public string conference;

	[ProtoMember(7)]
	public string division;

	[ProtoMember(8)]
	public string color;

	public Color GetColor()
	{
		int rgb = string.IsNullOrEmpty(color) ? 0xFFFFFF : System.Convert.ToInt32(color, 16);
		return new Color(((rgb >> 16) & 0xFF) / 255f, ((rgb >> 8) & 0xFF) / 255f, (rgb & 0xFF) / 255f);
	}

	public Texture GetLargeLogo()
	{
		return Resources.Load("TeamLogos/" + icon) as Texture;
	}
}
