/*
 * Exercises the purchase layer in three parts. It checks which store front each configured mode
 * gives, and how the simulated store and one platform store report a purchase to the listener. It
 * also checks how a TransactionProcessor polls for a pending real-money purchase. Each test gets a
 * fresh Listener that logs every callback as "kind:sku". The constructor clears the configuration
 * and sets that listener as primary, so each test chooses its own mode through StoreFor.
 */
using Economy;
using Snuid;
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EconomyTests
{
	private class Listener : EconomyListener
	{
		public List<string> Calls = new List<string>();
		/// <summary>
		/// Read from local storage inside the cancel callback, so it holds the record's status at
		/// that moment rather than after Purchase returns.
		/// </summary>
		public TransactionStatus StatusAtCancel;

		public void HandlePurchase(RealMoneyPurchase purchase, string source, object context) { Calls.Add("handle:" + purchase.ItemSku); }
		public void OnPurchaseError(string sku, EconomyErrorCode errorCode, string message, object context) { Calls.Add("error:" + sku); }
		public void OnPurchaseWarning(string sku, object context) { Calls.Add("warning:" + sku); }
		public void OnPurchaseSuccessPendingGrant(string sku, object context) { Calls.Add("pending:" + sku); }

		public void OnPurchaseCancel(string sku, object context)
		{
			Calls.Add("cancel:" + sku);
			// FindLast takes the newest record for the sku, since storage can hold several records
			// for one sku.
			StatusAtCancel = LocalStorageFactory.GetInstance().GetRealTransactionRecords().FindLast(r => r.Purchase.ItemSku == sku).Status;
		}
	}

	private Listener m_listener = new Listener();

	public EconomyTests()
	{
		// Uninitializing first keeps a mode set by an earlier test from leaking in. The factory
		// then returns null until StoreFor sets a mode, as the first test checks.
		EconomyConfiguration.GetInstance().Uninitialize();
		EconomyManager.GetInstance().SetPrimaryListener(m_listener);
	}

	private static StoreFront StoreFor(PurchaseProcessingMode mode)
	{
		// The mode is set before the factory is asked, so the store front returned follows that
		// mode.
		EconomyConfiguration.GetInstance().Initialize(mode);
		return StoreFrontFactory.GetInstance();
	}

	[Fact]
	public void StoreFrontChoiceFollowsTheConfiguredMode()
	{
		// With no mode initialized, the factory gives no store front.
		Assert.Null(StoreFrontFactory.GetInstance());
		Assert.Same(AmazonStoreFront.GetInstance(), StoreFor(PurchaseProcessingMode.AmazonAppStore));
		Assert.Same(AppleStoreFront.GetInstance(), StoreFor(PurchaseProcessingMode.AppleAppStore));
		Assert.Same(GoogleStoreFront.GetInstance(), StoreFor(PurchaseProcessingMode.GooglePlayStore));
		Assert.Same(WebPaymentsStoreFront.GetInstance(), StoreFor(PurchaseProcessingMode.WebPayments));
		Assert.Same(Cn360StoreFront.GetInstance(), StoreFor(PurchaseProcessingMode.Cn360));
		Assert.Same(SimulatedStoreFront.GetInstance(), StoreFor(PurchaseProcessingMode.Simulated));
		Assert.Same(Windows8StoreFront.GetInstance(), StoreFor(PurchaseProcessingMode.Windows8Store));
		// A value outside the named modes makes StoreFor throw InvalidOperationException.
		Assert.Throws<InvalidOperationException>(() => StoreFor((PurchaseProcessingMode)99));
	}

	[Fact]
	public void SimulatedCancelSkuRecordsPendingThenFailed()
	{
		StoreFor(PurchaseProcessingMode.Simulated).Purchase(new Item { Code = "c", Sku = "com.wellezo.test.cancel" }, null, "t");
		// The cancel sku produces only a cancel callback. Its record is Pending during the
		// callback and Failed once Purchase returns.
		Assert.Equal(new[] { "cancel:com.wellezo.test.cancel" }, m_listener.Calls);
		Assert.Equal(TransactionStatus.Pending, m_listener.StatusAtCancel);
		TransactionRecord record = LocalStorageFactory.GetInstance().GetRealTransactionRecords().FindLast(r => r.Purchase.ItemSku == "com.wellezo.test.cancel");
		Assert.Equal(TransactionStatus.Failed, record.Status);
	}

	[Fact]
	public void SimulatedOtherSkuIsHandedToThePurchaseListener()
	{
		StoreFor(PurchaseProcessingMode.Simulated).Purchase(new Item { Code = "c", Sku = "coins.100" }, null, "t");
		// Any other sku goes to HandlePurchase, and its record ends as Processed.
		Assert.Equal(new[] { "handle:coins.100" }, m_listener.Calls);
		TransactionRecord record = LocalStorageFactory.GetInstance().GetRealTransactionRecords().FindLast(r => r.Purchase.ItemSku == "coins.100");
		Assert.Equal(TransactionStatus.Processed, record.Status);
	}

	[Fact]
	public void Windows8StoreStartsAndItsPurchaseIsUnpaid()
	{
		StoreFront store = StoreFor(PurchaseProcessingMode.Windows8Store);
		store.Initialize();
		store.Startup();
		store.Purchase(new Item { Code = "c", Sku = "coins.100" }, null, "t");
		// This store front's purchase ends in a cancel callback, even after Initialize and Startup
		// have run.
		Assert.Equal(new[] { "cancel:coins.100" }, m_listener.Calls);
	}

	private RealMoneyPurchase StartPoll()
	{
		Host.Reset();
		RealMoneyPurchase purchase = new RealMoneyPurchase("coins.100", null, "s", "u", "q", null);
		// A Pending record is stored under the purchase's own transaction id before Process runs.
		// The poll test later reads the record back by that id and expects Processed.
		LocalStorageFactory.GetInstance().AddRealTransactionRecord(new TransactionRecord(purchase.TransactionIdentifier, DateTime.Now,
			TransactionStatus.Pending, purchase, "Purchase", -1, -1, Snid.None, null, false, null), false);
		new GameObject("economy").AddComponent<TransactionProcessor>().Process(purchase, purchase.TransactionIdentifier);
		return purchase;
	}

	private static void RunSeconds(float seconds)
	{
		// Rounding up ensures at least the requested time passes. For example, 0.5 seconds at a
		// 0.2 second step runs ceil(2.5) = 3 frames.
		Host.RunFrames((int)Math.Ceiling(seconds / Host.FrameStep));
	}

	[Fact]
	public void PollFindsTheTransactionOnceItShowsInTheHistory()
	{
		RealMoneyPurchase purchase = StartPoll();
		RunSeconds(20);
		Assert.Empty(m_listener.Calls);
		// The purchase reaches the completed history only now, after 20 seconds of polling found
		// nothing. Within 100 more seconds it must be handled once and its record set to
		// Processed.
		EconomyManager.GetInstance().AddCompletedPurchase(purchase);
		RunSeconds(100);
		Assert.Equal(new[] { "handle:coins.100" }, m_listener.Calls);
		Assert.Equal(TransactionStatus.Processed, LocalStorageFactory.GetInstance().GetRealTransactionRecord(purchase.TransactionIdentifier).Status);
	}

	[Fact]
	public void PollWarnsAfterTwelveMisses()
	{
		StartPoll();
		// Nothing is reported through 57 seconds, and by 63 seconds exactly one warning has
		// arrived. This puts the warning inside that six-second window.
		RunSeconds(57);
		Assert.Empty(m_listener.Calls);
		RunSeconds(6);
		Assert.Equal(new[] { "warning:coins.100" }, m_listener.Calls);
	}
}
