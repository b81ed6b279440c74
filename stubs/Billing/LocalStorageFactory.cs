// Stand-in for the store SDK's local storage: the transaction records and the queue of pending purchases, in memory.
using System.Collections.Generic;

namespace Economy
{
	public class LocalStorageFactory
	{
		private static LocalStorage instance = new LocalStorage();

		public static LocalStorage GetInstance()
		{
			return instance;
		}
	}

	public class LocalStorage
	{
		private List<TransactionRecord> m_records = new List<TransactionRecord>();
		private Dictionary<string, RealMoneyPurchase> m_queue = new Dictionary<string, RealMoneyPurchase>();

		public void AddRealTransactionRecord(TransactionRecord record, bool replace)
		{
			TransactionRecord old = GetRealTransactionRecord(record.Id);
			if (old != null && !replace)
			{
				return;
			}
			m_records.Remove(old);
			m_records.Add(record);
			if (record.Status == TransactionStatus.Pending && record.Purchase.QueueId != null)
			{
				m_queue[record.Purchase.QueueId] = record.Purchase;
			}
		}

		public void UpdateRealTransactionStatus(string transactionId, TransactionStatus status)
		{
			TransactionRecord record = GetRealTransactionRecord(transactionId);
			if (record != null)
			{
				record.Status = status;
			}
		}

		public void DeleteItemPurchaseFromQueue(string queueId)
		{
			m_queue.Remove(queueId);
		}

		public TransactionRecord GetRealTransactionRecord(string transactionId)
		{
			return m_records.Find(r => r.Id == transactionId);
		}

		public List<TransactionRecord> GetRealTransactionRecords()
		{
			return new List<TransactionRecord>(m_records);
		}
	}
}
