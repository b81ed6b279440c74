// Stand-in for the store SDK: a real-money purchase and its local transaction record.
using Snuid;
using System;
using System.Collections.Generic;

namespace Economy
{
	public class RealMoneyPurchase
	{
		public string ItemSku { get; private set; }
		public string ItemCode { get; private set; }
		public string VariantCode { get; private set; }
		public string QueueId { get; private set; }
		public string TransactionIdentifier { get; private set; }
		public Dictionary<string, object> AdditionalProperties { get; private set; }

		public RealMoneyPurchase(string sku, string variant, string signature, string receiptUser, string queueId, Dictionary<string, object> additionalProperties)
		{
			ItemSku = sku;
			VariantCode = variant;
			QueueId = queueId;
			AdditionalProperties = additionalProperties;
			TransactionIdentifier = CryptoUtils.GenerateGuid();
		}

		public RealMoneyPurchase(RealMoneyPurchase other)
		{
			ItemSku = other.ItemSku;
			ItemCode = other.ItemCode;
			VariantCode = other.VariantCode;
			QueueId = other.QueueId;
			AdditionalProperties = other.AdditionalProperties;
			TransactionIdentifier = other.TransactionIdentifier;
		}

		public void PopulatePurchaseFromItem(Item item)
		{
			ItemCode = item.Code;
			ItemSku = item.Sku;
			VariantCode = item.VariantCode;
		}
	}

	public enum TransactionStatus
	{
		Pending,
		Processed,
		Failed,
		Finished
	}

	public class TransactionRecord
	{
		public string Id { get; private set; }
		public DateTime Time { get; private set; }
		public TransactionStatus Status { get; set; }
		public RealMoneyPurchase Purchase { get; private set; }

		public TransactionRecord(string id, DateTime time, TransactionStatus status, RealMoneyPurchase purchase, string kind,
			int price, int quantity, Snid snid, object extra, bool sent, object receipt)
		{
			Id = id;
			Time = time;
			Status = status;
			Purchase = purchase;
		}
	}
}
