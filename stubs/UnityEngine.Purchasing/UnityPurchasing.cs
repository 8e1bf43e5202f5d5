// Stand-in for Unity IAP (UnityEngine.Purchasing): the entry point that connects the game to a store.
// Initialize answers at once with OnInitialized and a store that sells nothing: every product exists but is not
// available to purchase and has no receipt; asking to buy one reports OnPurchaseFailed(ProductUnavailable).
// It never charges, never restores, never calls ProcessPurchase on its own (only StoreStandIn.CompletePurchase does).
namespace UnityEngine.Purchasing
{
	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			StoreStandIn.StandInStore store = new StoreStandIn.StandInStore(listener, new ProductCollection(builder.products));
			StoreStandIn.current = store;
			listener.OnInitialized(store, store);
		}
	}
}
