// Stand-in for Unity IAP (UnityEngine.Purchasing): the unpaid store behind UnityPurchasing.Initialize,
// and the one test-only call, CompletePurchase. Nothing in the game or the host calls CompletePurchase; no purchase
// completes otherwise.
namespace UnityEngine.Purchasing
{
	public static class StoreStandIn
	{
		// The store of the latest UnityPurchasing.Initialize (null before it).
		internal static StandInStore current;

		/// <summary>Test-only: completes a purchase of the configured product <paramref name="productId"/>, as a
		/// paid store would, by calling the initialised listener's ProcessPurchase with it once. Returns false (and
		/// calls nothing) when the store was never initialised or the id is not configured.</summary>
		public static bool CompletePurchase(string productId)
		{
			if (current == null)
				return false;
			Product product = current.products.WithID(productId);
			if (product == null)
				return false;
			current.listener.ProcessPurchase(new PurchaseEventArgs(product));
			return true;
		}

		internal class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
		{
			internal readonly IStoreListener listener;

			public ProductCollection products { get; private set; }

			internal StandInStore(IStoreListener listener, ProductCollection products)
			{
				this.listener = listener;
				this.products = products;
			}

			public void InitiatePurchase(Product product)
			{
				// Nothing is ever available, so every purchase fails.
				listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
			}

			public T GetExtension<T>() where T : IStoreExtension
			{
				return this is T extension ? extension : default(T);
			}

			public void RestoreTransactions(System.Action<bool> callback)
			{
				if (callback != null)
					callback(false);
			}
		}
	}
}
