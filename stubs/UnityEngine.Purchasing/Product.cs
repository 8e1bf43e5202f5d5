// Stand-in for Unity IAP (UnityEngine.Purchasing): a product as the store reports it.
// Every product the stand-in reports is not available to purchase and has no receipt or transaction.
namespace UnityEngine.Purchasing
{
	public class Product
	{
		public ProductDefinition definition { get; private set; }
		public bool availableToPurchase { get { return false; } }
		public bool hasReceipt { get { return false; } }
		public string transactionID { get { return null; } }

		public Product(ProductDefinition definition)
		{
			this.definition = definition;
		}
	}
}
