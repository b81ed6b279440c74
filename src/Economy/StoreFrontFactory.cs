/*
 * Picks the storefront singleton that matches the configured purchase-processing mode. It returns
 * null while the economy configuration is not yet initialized, and throws for a mode it does not
 * map.
 */
using System;

namespace Economy
{
	public class StoreFrontFactory
	{
		public StoreFrontFactory() { }
		/// <summary>
		/// Reads the mode from the configuration on every call, so the result follows any
		/// configuration change. For example, with mode Simulated, every call returns the one
		/// SimulatedStoreFront instance.
		/// </summary>
		public static StoreFront GetInstance()
		{
			if (!EconomyConfiguration.GetInstance().IsInitialized())
			{
				return null;
			}

			if (EconomyConfiguration.GetInstance().PurchaseProcessingMode == PurchaseProcessingMode.AmazonAppStore)
			{
				return AmazonStoreFront.GetInstance();
			}
			else if (EconomyConfiguration.GetInstance().PurchaseProcessingMode == PurchaseProcessingMode.AppleAppStore)
			{
				return AppleStoreFront.GetInstance();
			}
			else if (EconomyConfiguration.GetInstance().PurchaseProcessingMode == PurchaseProcessingMode.GooglePlayStore)
			{
				return GoogleStoreFront.GetInstance();
			}
			else if (EconomyConfiguration.GetInstance().PurchaseProcessingMode == PurchaseProcessingMode.WebPayments)
			{
				return WebPaymentsStoreFront.GetInstance();
			}
			else if (EconomyConfiguration.GetInstance().PurchaseProcessingMode == PurchaseProcessingMode.Cn360)
			{
				return Cn360StoreFront.GetInstance();
			}
			else if (EconomyConfiguration.GetInstance().PurchaseProcessingMode == PurchaseProcessingMode.Simulated)
			{
				return SimulatedStoreFront.GetInstance();
			}
			else if (EconomyConfiguration.GetInstance().PurchaseProcessingMode == PurchaseProcessingMode.Windows8Store)
			{
				return Windows8StoreFront.GetInstance();
			}

			// Reached only when the mode matches none of the seven branches; the message includes
			// the mode's value.
			throw new InvalidOperationException("Unknown StoreFront: " + EconomyConfiguration.GetInstance().PurchaseProcessingMode);
		}
	}
}
