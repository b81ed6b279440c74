using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gift limits (gifts left in this interval and in all, the most per interval) and the gifts the
/// user has received.
/// </summary>
public class GiftingManager : MonoBehaviour
{
	public class Gift
	{
		public string sender;
		public string item;
		public int quantity;
	}

	public static GiftingManager Inst { get; private set; }

	public int IntervalRemaining { get; private set; }
	public int RemainingTotal { get; private set; }
	public int MaxPerInterval { get; private set; }
	public List<Gift> ReceivedGifts = new List<Gift>();

	private void Awake()
	{
		Inst = this;
	}

	public void RedeemedUpdate(int intervalRemaining, int remainingTotal, int maxPerInterval)
	{
		IntervalRemaining = intervalRemaining;
		RemainingTotal = remainingTotal;
		MaxPerInterval = maxPerInterval;
	}

	public void GiftReceive(string sender, string item, int quantity)
	{
		ReceivedGifts.Add(new Gift { sender = sender, item = item, quantity = quantity });
	}
}
