/*
 * Protobuf data record holding one optional string-to-string parameter map under field tag 2.
 */
using ProtoBuf;
using System.Collections.Generic;

[ProtoDerivedFromData(268, typeof(ProtoData))]
[ProtoContract]
public class ProtoExperimentVariantSetting : ProtoData
{
	[ProtoMember(2, IsRequired = false)]
	public Dictionary<string, string> parameters;

	public ProtoExperimentVariantSetting()
	{
	}
}
