using ProtoBuf;

/// <summary>
/// A social story template; imageURL and userText are filled in before posting.
/// </summary>
[ProtoDerivedFromData(279, typeof(ProtoData))]
[ProtoContract]
public class ProtoFacebookObject : ProtoData
{
	[ProtoMember(2)]
	public string title;

	[ProtoMember(3)]
	public string description;

	[ProtoMember(4)]
	public string image;

	[ProtoMember(5)]
	public string imageURL;

	[ProtoMember(6)]
	public string userText;
}
