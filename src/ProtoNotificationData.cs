using ProtoBuf;

/// <summary>
/// A local notification's config: tier, hour of day (notificationTime), week day, how often it is
/// queued and how long before the event it warns.
/// </summary>
[ProtoDerivedFromData(280, typeof(ProtoData))]
[ProtoContract]
public class ProtoNotificationData : ProtoData
{
	[ProtoMember(2)]
	public string notificationId;

	[ProtoMember(3)]
	public string experiment;

	[ProtoMember(4)]
	public string locTag;

	[ProtoMember(5)]
	public string trackingCategory;

	[ProtoMember(6)]
	public string trackingSubCategory;

	[ProtoMember(7)]
	public string notifSubType;

	[ProtoMember(8)]
	public int tier;

	[ProtoMember(9)]
	public int notificationTime;

	[ProtoMember(10)]
	public int timesToQueue;

	[ProtoMember(11)]
	public int notificationDay;

	[ProtoMember(12)]
	public int warningSeconds;
}
