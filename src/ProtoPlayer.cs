using ProtoBuf;

/// <summary>
/// A player of the league catalogue: the bio every roster, auction and draft player is built on;
/// team is the ProtoTeam.teamId he plays for.
/// </summary>
[ProtoDerivedFromData(276, typeof(ProtoData))]
[ProtoContract]
public class ProtoPlayer : ProtoData
{
	[ProtoMember(2)]
	public string firstName;

	[ProtoMember(3)]
	public string lastName;

	[ProtoMember(4)]
	public string position;

	[ProtoMember(5)]
	public string team;

	[ProtoMember(6)]
	public string college;

	[ProtoMember(7)]
	public int age;
}
