// Stand-in for Unity IAP (UnityEngine.Purchasing): the listener's answer to ProcessPurchase. The stand-in does not act on it (nothing is pending or re-sent).
namespace UnityEngine.Purchasing
{
	public enum PurchaseProcessingResult
	{
		Complete
	}
}
