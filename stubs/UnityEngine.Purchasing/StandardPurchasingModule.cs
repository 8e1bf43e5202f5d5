// Stand-in for Unity IAP (UnityEngine.Purchasing): Unity's standard set of stores. Here it holds no store at all.
namespace UnityEngine.Purchasing
{
	public class StandardPurchasingModule : IPurchasingModule
	{
		private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

		public static StandardPurchasingModule Instance()
		{
			return instance;
		}
	}
}
