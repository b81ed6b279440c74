/*
 * Serializable protobuf record for one workout slide, registered as derived type 273 of ProtoData,
 * with a comparer that orders slides by slideOrder.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
[ProtoDerivedFromData(273, typeof(ProtoData))]
public class ProtoMiniCampWorkoutSlide : ProtoData
{
	[ProtoMember(2, IsRequired = false)]
	public string header;

	[ProtoMember(3, IsRequired = false)]
	public string description;

	[ProtoMember(4, IsRequired = false)]
	public List<string> releventSkillKeys;

	[ProtoMember(5, IsRequired = false)]
	public string prefabName;

	[ProtoMember(6, IsRequired = false)]
	public List<string> bonusStrings;

	/// <summary>
	/// When absent from the data, this stays at int's default of 0, so such slides sort ahead of
	/// positive orders.
	/// </summary>
	[ProtoMember(8, IsRequired = false)]
	public int slideOrder;

	[ProtoMember(9, IsRequired = false)]
	public string buttonText;

	[ProtoMember(10, IsRequired = false)]
	public string resultKey;

	[ProtoMember(11, IsRequired = false)]
	public string bonusName;

	[ProtoMember(12, IsRequired = false)]
	public string soundEffect;

	public ProtoMiniCampWorkoutSlide() { }

	public override string ToString()
	{
		return string.Format("[ProtoMiniCampWorkoutSlide] " + id, new object[0]);
	}

	/// <summary>
	/// Fits List.Sort as a Comparison delegate, ascending; orders 3, 1, 2 become 1, 2, 3.
	/// </summary>
	public static int SortByOrder(ProtoMiniCampWorkoutSlide a, ProtoMiniCampWorkoutSlide b)
	{
		return a.slideOrder.CompareTo(b.slideOrder);
	}
}
