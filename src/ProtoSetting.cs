using ProtoBuf;

/// <summary>
/// A numeric game setting read by SVProtoDatabase.GetSetting(id).
/// </summary>
[ProtoDerivedFromData(282, typeof(ProtoData))]
[ProtoContract]
public class ProtoSetting : ProtoData
{
	[ProtoMember(2)]
	public float value;
}
