using ProtoBuf;

/// <summary>
/// Base record of the proto database, keyed by id; subtypes register under ProtoDerivedFromData
/// and number their own members from 2.
/// </summary>
[ProtoContract]
public class ProtoData
{
	[ProtoMember(1)]
	public string id;
}
