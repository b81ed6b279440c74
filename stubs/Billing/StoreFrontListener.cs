// Stand-in for the store SDK's store front listener: hands a store's answers to the game's purchase listener.
namespace Economy
{
	public class StoreFrontListener
	{
		public void OnPurchaseCancel(string sku)
		{
			EconomyManager.GetInstance().GetPrimaryListener().OnPurchaseCancel(sku, null);
		}

		public void OnPurchaseError(string sku, EconomyErrorCode errorCode, string message)
		{
			EconomyManager.GetInstance().GetPrimaryListener().OnPurchaseError(sku, errorCode, message, null);
		}
	}
}
