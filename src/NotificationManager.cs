using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The device's local reminders: the game adds them as it goes to the background and drops them
/// when it comes back. A reminder added again under the same id replaces the earlier one.
/// </summary>
public class NotificationManager : MonoBehaviour
{
	public class LocalNotification
	{
		public NotificationSubtype subtype;
		public int tier;
		public string id;
		public string message;
		public long fireTime;
		public NotificationAggregation aggregation;
		public string aggregationKey;
		public string category;
		public string subcategory;
		public string value;
	}

	public static NotificationManager Instance { get; private set; }

	private readonly List<LocalNotification> m_scheduled = new List<LocalNotification>();

	/// <summary>
	/// The reminders scheduled, by fire time.
	/// </summary>
	public List<LocalNotification> Scheduled
	{
		get { return m_scheduled; }
	}

	private void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// The notification record with that notificationId, or null.
	/// </summary>
	public static ProtoNotificationData GetNotificationData(string notificationId)
	{
		foreach (ProtoNotificationData record in SVProtoDatabase.GetDataByType<ProtoNotificationData>(true).Values)
		{
			if (record.notificationId == notificationId)
			{
				return record;
			}
		}
		return null;
	}

	public void AddLocalNotification(NotificationSubtype subtype, int tier, string id, string message, long fireTime, NotificationAggregation aggregation, string aggregationKey, string category, string subcategory, string value)
	{
		m_scheduled.RemoveAll(n => n.id == id);
		LocalNotification notification = new LocalNotification { subtype = subtype, tier = tier, id = id, message = message, fireTime = fireTime, aggregation = aggregation,
			aggregationKey = aggregationKey, category = category, subcategory = subcategory, value = value };
		int at = m_scheduled.FindIndex(n => n.fireTime > fireTime);
		m_scheduled.Insert(at < 0 ? m_scheduled.Count : at, notification);
	}

	public void CancelAll()
	{
		m_scheduled.Clear();
	}
}
