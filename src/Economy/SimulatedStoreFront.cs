/*
 * Fakes a real-money storefront: each purchase is saved locally as a pending transaction, and the
 * item's SKU alone decides which primary-listener callback fires and which final status the record
 * gets. All of this happens synchronously inside Purchase, and neither a platform store nor the
 * server is contacted. The other storefront operations only write to the log. The only state
 * involved is one static instance and the local transaction store.
 */
using Economy;
using Snuid;
using System;
using System.Collections.Generic;

namespace Economy
{
	// Simulated storefront is a simple implementation of the StorefrontInterface that does no actual real-money
	// purchases from the storefront's actual storefront but still exercises the same methods and callbacks as
	// the other runtime-selectable storefront implementations.  Useful for simulating the store in an isolated Unity
	// environment without access to the platform-specific storefront libraries.
	//
	// Storefront offers 5 test SKUs which cause this storefront to trigger different series of storefront events
	public class SimulatedStoreFront : AbstractStoreFront
	{
		private const string LOG_TAG = "SIMULATED_STOREFRONT";
		/// <summary>
		/// Created eagerly when the class loads; GetInstance hands out this single object, which is
		/// what StoreFrontFactory returns in simulated mode.
		/// </summary>
		private static SimulatedStoreFront instance = new SimulatedStoreFront();

		public SimulatedStoreFront() { }
		public static SimulatedStoreFront GetInstance()
		{
			return instance;
		}

		public override void Initialize()
		{
			// Only logs the test SKUs and their outcomes, as warnings so they stand out; there is
			// nothing to set up, so Startup can follow at once.
			EconomyLog.w(LOG_TAG, "Simulated StoreFront initialized!  All responses will be simulated based on the processor sku.");
			EconomyLog.w(LOG_TAG, "com.wellezo.test.success => successful purchase test case");
			EconomyLog.w(LOG_TAG, "com.wellezo.test.failure => failure purchase test case");
			EconomyLog.w(LOG_TAG, "com.wellezo.test.warning => warning purchase test case");
			EconomyLog.w(LOG_TAG, "com.wellezo.test.cancel => cancelled purchase test case");
			EconomyLog.w(LOG_TAG, "com.wellezo.test.delay => successful purchase but server-to-server grant test case");
			EconomyLog.w(LOG_TAG, "None of the purchases will be communicated to the server.");
		}

		public override void Startup()
		{
			EconomyLog.d(LOG_TAG, "Startup Simulated StoreFront");
		}

		public override void OnDestroy()
		{
		}

		public override void Purchase(Item item, Dictionary<string, object> additionalProperties, string trackingId)
		{
			EconomyLog.d(LOG_TAG, "Purchase " + item.Code + "(" + item.Sku + ")");

			// A new GUID per call becomes the queue id, so each branch below can remove exactly
			// this purchase's queue entry once its outcome is settled.
			string queueId = CryptoUtils.GenerateGuid();
			// Built from the item's SKU and variant plus the queue id; the signature and
			// receipt-user arguments are constant strings in this storefront.
			RealMoneyPurchase purchase = new RealMoneyPurchase(item.Sku, item.VariantCode, "signature", "receiptUser", queueId, additionalProperties);
			if (item != null)
			{
				purchase.PopulatePurchaseFromItem(item);
			}

			// Stored as Pending under the purchase's transaction identifier, so every branch can
			// move this same record to its final status by that identifier.
			TransactionRecord transaction = new TransactionRecord(
				purchase.TransactionIdentifier,
				DateTime.Now,
				TransactionStatus.Pending,
				purchase,
				"Purchase",
				-1,
				-1,
				Snid.None,
				null,
				false,
				null);

			// Saved before any callback fires, so a listener that reads local storage during its
			// callback already finds the pending record.
			LocalStorageFactory.GetInstance().AddRealTransactionRecord(transaction, false);

			// Each branch keeps the same order: notify the primary listener, set the final status,
			// remove the queue entry, then ClosePurchase. Matching uses case-sensitive string
			// Equals, so a SKU that differs only in case falls through to the final else.
			if (item.Sku.Equals("com.wellezo.test.success"))
			{
				EconomyManager.GetInstance().GetPrimaryListener().HandlePurchase(purchase, "simulated", null);
				LocalStorageFactory.GetInstance().UpdateRealTransactionStatus(purchase.TransactionIdentifier,
					TransactionStatus.Processed);
				LocalStorageFactory.GetInstance().DeleteItemPurchaseFromQueue(queueId);
				ClosePurchase(purchase);
			}
			else if (item.Sku.Equals("com.wellezo.test.failure"))
			{
				// Reported as ServerRejectedRequest although no server is involved, and the record
				// ends as Failed.
				EconomyManager.GetInstance().GetPrimaryListener().OnPurchaseError(purchase.ItemSku,
					EconomyErrorCode.ServerRejectedRequest, "Simulated fraud failure", null);
				LocalStorageFactory.GetInstance().UpdateRealTransactionStatus(purchase.TransactionIdentifier,
					TransactionStatus.Failed);
				LocalStorageFactory.GetInstance().DeleteItemPurchaseFromQueue(queueId);
				ClosePurchase(purchase);
			}
			else if (item.Sku.Equals("com.wellezo.test.warning"))
			{
				// The warning and cancel cases also end as Failed; only the listener callback
				// differs from the failure case.
				EconomyManager.GetInstance().GetPrimaryListener().OnPurchaseWarning(purchase.ItemSku, null);
				LocalStorageFactory.GetInstance().UpdateRealTransactionStatus(purchase.TransactionIdentifier,
					TransactionStatus.Failed);
				LocalStorageFactory.GetInstance().DeleteItemPurchaseFromQueue(queueId);
				ClosePurchase(purchase);
			}
			else if (item.Sku.Equals("com.wellezo.test.cancel"))
			{
				EconomyManager.GetInstance().GetPrimaryListener().OnPurchaseCancel(purchase.ItemSku, null);
				LocalStorageFactory.GetInstance().UpdateRealTransactionStatus(purchase.TransactionIdentifier,
					TransactionStatus.Failed);
				LocalStorageFactory.GetInstance().DeleteItemPurchaseFromQueue(queueId);
				ClosePurchase(purchase);
			}
			else if (item.Sku.Equals("com.wellezo.test.delay"))
			{
				// The listener hears success pending a grant, the record is set to Finished rather
				// than Processed, and HandlePurchase is not called here.
				EconomyManager.GetInstance().GetPrimaryListener().OnPurchaseSuccessPendingGrant(purchase.ItemSku, null);
				LocalStorageFactory.GetInstance().UpdateRealTransactionStatus(purchase.TransactionIdentifier,
					TransactionStatus.Finished);
				LocalStorageFactory.GetInstance().DeleteItemPurchaseFromQueue(queueId);
				ClosePurchase(purchase);
			}
			else
			{
				// Any other SKU, including real catalogue SKUs, takes the success path, with a
				// warning logged so the substitution shows up.
				EconomyLog.w(LOG_TAG, "Using simulated storefront with unknown sku " + item.Sku + ".  Simulating SUCCESS!");
				EconomyManager.GetInstance().GetPrimaryListener().HandlePurchase(purchase, "simulated", null);
				LocalStorageFactory.GetInstance().UpdateRealTransactionStatus(purchase.TransactionIdentifier,
					TransactionStatus.Processed);
				LocalStorageFactory.GetInstance().DeleteItemPurchaseFromQueue(queueId);
				ClosePurchase(purchase);
			}
		}

		/// <summary>
		/// There is no store transaction to release, but Purchase still calls this at the end of
		/// every branch, matching the call sequence of the other storefronts.
		/// </summary>
		public override void ClosePurchase(RealMoneyPurchase purchase)
		{
			EconomyLog.d(LOG_TAG, "Simulated StoreFront closePurchase");
		}

		/// <summary>
		/// Only logs and calls no listener; the restore and logging overrides below do the same.
		/// </summary>
		public override void UpdateItemPrices(List<string> itemSkus)
		{
			EconomyLog.d(LOG_TAG, "Simulated StoreFront does not support updateItemPrices");
		}

		public override void RestoreNonConsumablePurchases()
		{
			EconomyLog.d(LOG_TAG, "Simulated StoreFront restoreNonConsumablePurchases");
		}

		public override void EnableLogging()
		{
			EconomyLog.d(LOG_TAG, "Simulated StoreFront does not support enableLogging");
		}
	}
}
