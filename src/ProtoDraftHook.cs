/*
 * Protobuf data record describing a draft hook: experiment and package identifiers, an optional
 * string parameter map, prefab name, progress and point values, a repeat flag, and a sort order.
 */
using ProtoBuf;
using System.Collections.Generic;

[ProtoDerivedFromData(269, typeof(ProtoData))]
[ProtoContract]
public class ProtoDraftHook : ProtoData
{
	[ProtoMember(2)]
	public string experimentId;

	[ProtoMember(3)]
	public string packageId;

	[ProtoMember(4, IsRequired = false)]
	public Dictionary<string, string> parameters;

	[ProtoMember(5, IsRequired = false)]
	public string prefabName { get; set; }

	[ProtoMember(6, IsRequired = false)]
	public int maxProgress { get; set; }

	[ProtoMember(7, IsRequired = false)]
	public bool repeatable { get; set; }

	[ProtoMember(8, IsRequired = false)]
	public int draftPoints { get; set; }

	[ProtoMember(9, IsRequired = false)]
	public int order { get; set; }

	public ProtoDraftHook()
	{
	}

	public static int CompareOrder(ProtoDraftHook a, ProtoDraftHook b)
	{
		// Negative when a sorts before b. For example, order 2 against 5 gives -3, so List.Sort
		// with this comparison puts lower order first.
		return a.order - b.order;
	}
}
