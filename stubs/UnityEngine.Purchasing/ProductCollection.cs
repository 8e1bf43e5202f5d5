// Stand-in for Unity IAP (UnityEngine.Purchasing): the products the store knows, looked up by id. Holds exactly the products the game configured.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public class ProductCollection
	{
		private readonly List<Product> products = new List<Product>();

		internal ProductCollection(IEnumerable<ProductDefinition> definitions)
		{
			foreach (ProductDefinition d in definitions)
				products.Add(new Product(d));
		}

		// Null for an id that was not configured, as in Unity IAP.
		public Product WithID(string id)
		{
			foreach (Product p in products)
				if (p.definition.id == id)
					return p;
			return null;
		}
	}
}
