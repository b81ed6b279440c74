// Stand-in for the store SDK: the store front contract and the item a store sells.
using System.Collections.Generic;

namespace Economy
{
	public interface StoreFront
	{
		void Initialize();
		void Startup();
		void OnDestroy();
		void Purchase(Item item, Dictionary<string, object> additionalProperties, string trackingId);
		void ClosePurchase(RealMoneyPurchase purchase);
		void UpdateItemPrices(List<string> itemSkus);
		void RestoreNonConsumablePurchases();
		void EnableLogging();
	}

	public abstract class AbstractStoreFront : StoreFront
	{
		public abstract void Initialize();
		public abstract void Startup();
		public abstract void OnDestroy();
		public abstract void Purchase(Item item, Dictionary<string, object> additionalProperties, string trackingId);
		public abstract void ClosePurchase(RealMoneyPurchase purchase);
		public abstract void UpdateItemPrices(List<string> itemSkus);
		public abstract void RestoreNonConsumablePurchases();
		public abstract void EnableLogging();
	}

	public class Item
	{
		public string Code { get; set; }
		public string Sku { get; set; }
		public string VariantCode { get; set; }
	}
}
