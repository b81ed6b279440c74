// Stand-in for the store SDK's platform store fronts: no platform store is reachable here, so every purchase ends in an error (unpaid).
using System.Collections.Generic;

namespace Economy
{
	public abstract class UnavailableStoreFront : AbstractStoreFront
	{
		private StoreFrontListener m_listener = new StoreFrontListener();

		public override void Initialize() { }
		public override void Startup() { }
		public override void OnDestroy() { }

		public override void Purchase(Item item, Dictionary<string, object> additionalProperties, string trackingId)
		{
			m_listener.OnPurchaseError(item.Sku, EconomyErrorCode.StoreUnavailable, GetType().Name + " is not available");
		}

		public override void ClosePurchase(RealMoneyPurchase purchase) { }
		public override void UpdateItemPrices(List<string> itemSkus) { }
		public override void RestoreNonConsumablePurchases() { }
		public override void EnableLogging() { }
	}

	public class AmazonStoreFront : UnavailableStoreFront
	{
		private static AmazonStoreFront instance = new AmazonStoreFront();
		public static AmazonStoreFront GetInstance() { return instance; }
	}

	public class AppleStoreFront : UnavailableStoreFront
	{
		private static AppleStoreFront instance = new AppleStoreFront();
		public static AppleStoreFront GetInstance() { return instance; }
	}

	public class GoogleStoreFront : UnavailableStoreFront
	{
		private static GoogleStoreFront instance = new GoogleStoreFront();
		public static GoogleStoreFront GetInstance() { return instance; }
	}

	public class WebPaymentsStoreFront : UnavailableStoreFront
	{
		private static WebPaymentsStoreFront instance = new WebPaymentsStoreFront();
		public static WebPaymentsStoreFront GetInstance() { return instance; }
	}

	public class Cn360StoreFront : UnavailableStoreFront
	{
		private static Cn360StoreFront instance = new Cn360StoreFront();
		public static Cn360StoreFront GetInstance() { return instance; }
	}
}
