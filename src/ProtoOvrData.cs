using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// One OVR rank (bronze, silver, ...): a player whose Ovr (0..1) reaches minOvr holds it; name is
/// the rank's colour string, showKey the runtime switch for its rank-up popup.
/// </summary>
[ProtoDerivedFromData(277, typeof(ProtoData))]
[ProtoContract]
public class ProtoOvrData : ProtoData
{
	[ProtoMember(2)]
	public string name;

	[ProtoMember(3)]
	public string showKey;

	[ProtoMember(4)]
	public float minOvr;

	/// <summary>The personal trainer's slider: where this rank's stretch starts (0..1), and the rating
	/// above the league minimum it stands for there.</summary>
	[ProtoMember(5)]
	public float trainerSliderMin;

	[ProtoMember(6)]
	public int valueAboveLeagueMin;

	public static Dictionary<string, ProtoOvrData> GetOvrDict()
	{
		return SVProtoDatabase.GetDataByType<ProtoOvrData>(true);
	}

	/// <summary>Ranks ascending by minOvr.</summary>
	public static List<ProtoOvrData> GetOvrList()
	{
		var list = new List<ProtoOvrData>(GetOvrDict().Values);
		list.Sort((a, b) => a.minOvr.CompareTo(b.minOvr));
		return list;
	}

	/// <summary>The highest rank the ovr reaches, else the lowest rank.</summary>
	public static ProtoOvrData GetOvrData(float ovr)
	{
		ProtoOvrData found = null;
		foreach (ProtoOvrData data in GetOvrList())
		{
			if (found == null || data.minOvr <= ovr)
			{
				found = data;
			}
		}
		return found;
	}
}
