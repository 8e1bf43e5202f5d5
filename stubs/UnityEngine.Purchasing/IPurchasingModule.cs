// Stand-in for Unity IAP (UnityEngine.Purchasing): a module that supplies stores. The stand-in's only module supplies none.
namespace UnityEngine.Purchasing
{
	public interface IPurchasingModule
	{
	}
}
