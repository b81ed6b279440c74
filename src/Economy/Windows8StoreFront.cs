/*
 * Adapts the Windows in-app purchase library to AbstractStoreFront. Each override forwards to one
 * library store front, and library events reach a StoreFrontListener through the proxy built in
 * the constructor.
 */
using MarkerMetro.Unity.WindowsInAppPurchase;
using MarkerMetro.Unity.WindowsInAppPurchaseIntegration;
using System.Collections.Generic;

namespace Economy
{
	public class Windows8StoreFront : AbstractStoreFront
	{
		/// <summary>
		/// Copied into the library's static flag only inside Initialize, so it must be set before
		/// Initialize runs.
		/// </summary>
		public static bool USE_SIMULATOR = false;
		private static Windows8StoreFront instance = new Windows8StoreFront();
		private WindowsInAppPurchaseStoreFront storeFront;
		private Windows8StoreFrontListenerProxy storeFrontListener;

		public Windows8StoreFront()
		{
			storeFrontListener = new Windows8StoreFrontListenerProxy(new StoreFrontListener());
		}

		public static Windows8StoreFront GetInstance()
		{
			return instance;
		}

		/// <summary>
		/// Must run before any other override: storeFront stays null until this line, so earlier
		/// calls throw NullReferenceException. The dispatchers are assigned before the library
		/// store front is created.
		/// </summary>
		public override void Initialize()
		{
			WindowsInAppPurchaseDispatcher.InvokeOnAppThread = Windows8Dispatcher.InvokeOnAppThread;
			WindowsInAppPurchaseDispatcher.InvokeOnUIThread = Windows8Dispatcher.InvokeOnUIThread;
			WindowsInAppPurchaseStoreFront.USE_SIMULATOR = USE_SIMULATOR;
			storeFront = new WindowsInAppPurchaseStoreFront(storeFrontListener);
		}

		public override void Startup()
		{
			// Does the same restore as RestoreNonConsumablePurchases.
			storeFront.RestorePurchases();
		}

		public override void Purchase(Item item, Dictionary<string, object> additionalProperties, string trackingId)
		{
			storeFront.Purchase(item.Sku, item.VariantCode, additionalProperties);
		}

		public override void ClosePurchase(RealMoneyPurchase purchase)
		{
			storeFront.ClosePurchase(purchase.ItemSku, purchase.TransactionIdentifier);
		}

		public override void UpdateItemPrices(List<string> itemSkus)
		{
			storeFront.UpdateItemPrices(itemSkus);
		}

		public override void RestoreNonConsumablePurchases()
		{
			storeFront.RestorePurchases();
		}

		public override void OnDestroy()
		{
			storeFront.Destroy();
		}

		public override void EnableLogging()
		{
			storeFront.EnableLogging();
		}
	}
}
