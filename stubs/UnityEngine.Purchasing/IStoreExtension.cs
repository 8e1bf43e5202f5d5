// Stand-in for Unity IAP (UnityEngine.Purchasing): marker for store-specific extensions.
namespace UnityEngine.Purchasing
{
	public interface IStoreExtension
	{
	}
}
