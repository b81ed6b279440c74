using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// An experiment's settings per variant, keyed by the variant number as text ("2").
/// </summary>
[ProtoDerivedFromData(278, typeof(ProtoData))]
[ProtoContract]
public class ProtoExperiment : ProtoData
{
	[ProtoMember(2)]
	public Dictionary<string, ProtoExperimentVariantSetting> variantSettings = new Dictionary<string, ProtoExperimentVariantSetting>();
}
