/*
 * Protobuf data record pairing an optional player identifier with an optional overall pick number.
 */
using ProtoBuf;

[ProtoDerivedFromData(270, typeof(ProtoData))]
[ProtoContract]
public class ProtoDraftPlayer : ProtoData
{
	[ProtoMember(2, IsRequired = false)]
	public string playerId { get; set; }

	[ProtoMember(3, IsRequired = false)]
	public int overallPick { get; set; }

	public ProtoDraftPlayer()
	{
	}
}
