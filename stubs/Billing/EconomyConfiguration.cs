// Stand-in for the store SDK's configuration: uninitialized, so no store front is handed out, unless a test's own call sets it.
namespace Economy
{
	public enum PurchaseProcessingMode
	{
		AmazonAppStore,
		AppleAppStore,
		GooglePlayStore,
		WebPayments,
		Cn360,
		Simulated,
		Windows8Store
	}

	public class EconomyConfiguration
	{
		private static EconomyConfiguration instance = new EconomyConfiguration();
		private bool m_initialized;

		public PurchaseProcessingMode PurchaseProcessingMode { get; private set; }

		public static EconomyConfiguration GetInstance()
		{
			return instance;
		}

		public bool IsInitialized()
		{
			return m_initialized;
		}

		// Only tests call Initialize and Uninitialize: nothing in the game, its settings or the example does.
		public void Initialize(PurchaseProcessingMode mode)
		{
			PurchaseProcessingMode = mode;
			m_initialized = true;
		}

		public void Uninitialize()
		{
			m_initialized = false;
		}
	}
}
