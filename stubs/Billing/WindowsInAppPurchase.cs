// Stand-in for the Windows in-app purchase library and its store SDK integration: no Windows store here, so every purchase is cancelled (unpaid).
using Economy;
using System;
using System.Collections.Generic;

namespace MarkerMetro.Unity.WindowsInAppPurchase
{
	public interface WindowsInAppPurchaseListener
	{
		void OnPurchaseCancelled(string sku);
	}

	public static class WindowsInAppPurchaseDispatcher
	{
		public static Action<Action> InvokeOnAppThread;
		public static Action<Action> InvokeOnUIThread;
	}

	public class WindowsInAppPurchaseStoreFront
	{
		public static bool USE_SIMULATOR;
		private WindowsInAppPurchaseListener m_listener;

		public WindowsInAppPurchaseStoreFront(WindowsInAppPurchaseListener listener)
		{
			m_listener = listener;
		}

		public void Purchase(string sku, string variant, Dictionary<string, object> additionalProperties)
		{
			WindowsInAppPurchaseDispatcher.InvokeOnAppThread(() => m_listener.OnPurchaseCancelled(sku));
		}

		/// <summary>
		/// This and the next two calls do nothing in this stub, whereas the library restores,
		/// closes and prices purchases through the Windows store.
		/// </summary>
		public void RestorePurchases() { }
		public void ClosePurchase(string sku, string transactionId) { }
		public void UpdateItemPrices(List<string> skus) { }
		public void EnableLogging() { }

		public void Destroy()
		{
			m_listener = null;
		}
	}
}

namespace MarkerMetro.Unity.WindowsInAppPurchaseIntegration
{
	public class Windows8StoreFrontListenerProxy : MarkerMetro.Unity.WindowsInAppPurchase.WindowsInAppPurchaseListener
	{
		private StoreFrontListener m_listener;

		public Windows8StoreFrontListenerProxy(StoreFrontListener listener)
		{
			m_listener = listener;
		}

		public void OnPurchaseCancelled(string sku)
		{
			m_listener.OnPurchaseCancel(sku);
		}
	}

	public static class Windows8Dispatcher
	{
		// No separate app or UI thread here: the action runs at once.
		public static void InvokeOnAppThread(Action action)
		{
			action();
		}

		public static void InvokeOnUIThread(Action action)
		{
			action();
		}
	}
}
