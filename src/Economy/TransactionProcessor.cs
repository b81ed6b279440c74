/*
 * Confirms a real-money purchase by polling the server's purchase history from a Unity coroutine
 * until the transaction id appears. Each poll fetches the history through a nested listener, which
 * overwrites the shared completedPurchases list; the coroutine scans that list after a fixed wait.
 * A match marks the local record Processed and hands the purchase to the primary listener. If no
 * poll finds it, the coroutine sends a purchase warning instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Economy
{
	public class TransactionProcessor : MonoBehaviour
	{
		private static readonly string LOG_TAG = "TRANSACTION_PROCESSOR";
		/// <summary>
		/// Each poll spends 2 s before the fetch and 3 s after it, so 12 polls give up after about
		/// 60 s.
		/// </summary>
		private static readonly int MAX_POLLS = 12;
		/// <summary>
		/// Written by the listener's OnSuccess and read by the coroutine. If the latest response
		/// fails or takes longer than 3 s, the scan sees the previous fetch's list.
		/// </summary>
		protected List<RealMoneyPurchase> completedPurchases = new List<RealMoneyPurchase>();

		public void Process(RealMoneyPurchase purchase, string transactionId)
		{
			EconomyLog.d(LOG_TAG, "Attempting to process a transaction. id=" + transactionId);
			// StartCoroutine needs this component on an active GameObject. Each call runs its own
			// coroutine, and concurrent runs share completedPurchases.
			StartCoroutine(ProcessRoutine(purchase, transactionId));
		}

		private IEnumerator ProcessRoutine(RealMoneyPurchase purchase, string transactionId)
		{
			EconomyLog.d(LOG_TAG, "Attempting the poll for the transaction.");

			for (int i = 0; i < MAX_POLLS; i++)
			{
				// Wait between fetches
				yield return new WaitForSeconds(2);

				EconomyLog.d(LOG_TAG, "Attempting to fetch real money history from server.");

				EconomyManager.GetInstance().FetchRealMoneyPurchaseHistory(new RealMoneyPurchaseHistoryListenerImpl(this));

				// Wait for the response
				yield return new WaitForSeconds(3);

				// Iterate the list of completed transactions returned last time the history was fetched.
				for (int j = 0; j < completedPurchases.Count; j++)
				{
					// Uses a copy made with the copy constructor, so the listener receives a new
					// object rather than the list element.
					RealMoneyPurchase p = new RealMoneyPurchase(this.completedPurchases[j]);
					var completedTransactionId = p.TransactionIdentifier;
					if (completedTransactionId.Equals(transactionId))
					{
						EconomyLog.d(LOG_TAG, "Updating transaction record to finished.");
						LocalStorageFactory.GetInstance().UpdateRealTransactionStatus(completedTransactionId, TransactionStatus.Processed);
						EconomyLog.d(LOG_TAG, "Transaction record matched! Calling HandlePurchase..");
						EconomyManager.GetInstance().GetPrimaryListener().HandlePurchase(p, null, null);
						yield break;
					}
				}

				EconomyLog.d(LOG_TAG, "List did not contain transaction. id=" + transactionId + ",attempt=" + i);
			}

			EconomyLog.d(LOG_TAG, "Unable to find transaction record after " + MAX_POLLS + " attempts. Calling OnPurchaseWarning..");
			EconomyManager.GetInstance().GetPrimaryListener().OnPurchaseWarning(purchase.ItemSku, null);
			yield break;
		}

		private class RealMoneyPurchaseHistoryListenerImpl : RealMoneyPurchaseHistoryListener
		{
			private TransactionProcessor processor;

			public RealMoneyPurchaseHistoryListenerImpl(TransactionProcessor processor)
			{
				this.processor = processor;
			}

			public void OnSuccess(List<RealMoneyPurchase> purchases)
			{
				EconomyLog.d(LOG_TAG, "Obtained a list of real money purchases from the server. size=" + purchases.Count);
				processor.completedPurchases = purchases;
			}

			public void OnError(EconomyErrorCode errorCode, string errorMessage)
			{
				EconomyLog.w(LOG_TAG, "Error obtaining real money purchase history. code=" + errorCode + ",message=" + errorMessage);
			}
		}
	}
}
