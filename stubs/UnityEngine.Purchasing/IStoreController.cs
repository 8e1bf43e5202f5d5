// Stand-in for Unity IAP (UnityEngine.Purchasing): the controller handed to the listener once initialised.
namespace UnityEngine.Purchasing
{
	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}
}
