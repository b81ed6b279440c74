using ProtoBuf;

/// <summary>
/// A message-of-the-day slide's config.
/// </summary>
[ProtoDerivedFromData(281, typeof(ProtoData))]
[ProtoContract]
public class ProtoMOTDConfig : ProtoData
{
}
