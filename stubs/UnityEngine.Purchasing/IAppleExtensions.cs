// Stand-in for Unity IAP (UnityEngine.Purchasing): Apple's store extension. The stand-in's restore always answers false and restores nothing.
namespace UnityEngine.Purchasing
{
	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(System.Action<bool> callback);
	}
}
