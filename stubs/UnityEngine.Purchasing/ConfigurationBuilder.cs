// Stand-in for Unity IAP (UnityEngine.Purchasing): the list of products the game sells.
// It only records the products; it talks to no store.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			return AddProduct(id, type, null);
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			// The stand-in is no particular store, so the general id serves as the store-specific one.
			products.Add(new ProductDefinition(id, id));
			return this;
		}
	}
}
