// Stand-in for the store SDK's economy manager: the game's purchase listener and the server's purchase history (empty: nothing is paid).
using System.Collections.Generic;

namespace Economy
{
	public interface EconomyListener
	{
		void HandlePurchase(RealMoneyPurchase purchase, string source, object context);
		void OnPurchaseError(string sku, EconomyErrorCode errorCode, string message, object context);
		void OnPurchaseWarning(string sku, object context);
		void OnPurchaseCancel(string sku, object context);
		void OnPurchaseSuccessPendingGrant(string sku, object context);
	}

	public interface RealMoneyPurchaseHistoryListener
	{
		void OnSuccess(List<RealMoneyPurchase> purchases);
		void OnError(EconomyErrorCode errorCode, string errorMessage);
	}

	public enum EconomyErrorCode
	{
		ServerRejectedRequest,
		StoreUnavailable
	}

	public class EconomyManager
	{
		private static EconomyManager instance = new EconomyManager();
		private EconomyListener m_primaryListener;
		private List<RealMoneyPurchase> m_completedPurchases = new List<RealMoneyPurchase>();

		public static EconomyManager GetInstance()
		{
			return instance;
		}

		public EconomyListener GetPrimaryListener()
		{
			return m_primaryListener;
		}

		public void SetPrimaryListener(EconomyListener listener)
		{
			m_primaryListener = listener;
		}

		public void FetchRealMoneyPurchaseHistory(RealMoneyPurchaseHistoryListener listener)
		{
			listener.OnSuccess(new List<RealMoneyPurchase>(m_completedPurchases));
		}

		// Only a test calls this: no purchase is ever paid here.
		public void AddCompletedPurchase(RealMoneyPurchase purchase)
		{
			m_completedPurchases.Add(purchase);
		}
	}
}
