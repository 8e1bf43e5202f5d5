// Stand-in for Unity IAP (UnityEngine.Purchasing): a product's ids (general and store-specific). Plain data.
namespace UnityEngine.Purchasing
{
	public class ProductDefinition
	{
		public string id { get; private set; }
		public string storeSpecificId { get; private set; }

		public ProductDefinition(string id, string storeSpecificId)
		{
			this.id = id;
			this.storeSpecificId = storeSpecificId;
		}

		public override string ToString()
		{
			return id;
		}
	}
}
