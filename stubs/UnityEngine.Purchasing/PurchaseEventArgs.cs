// Stand-in for Unity IAP (UnityEngine.Purchasing): the product handed to ProcessPurchase. Only StoreStandIn.CompletePurchase (a test's call) makes one.
namespace UnityEngine.Purchasing
{
	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }

		public PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}
	}
}
