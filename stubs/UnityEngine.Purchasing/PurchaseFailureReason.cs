// Stand-in for Unity IAP (UnityEngine.Purchasing): why a purchase failed. Only the one the stand-in reports, ProductUnavailable.
namespace UnityEngine.Purchasing
{
	public enum PurchaseFailureReason
	{
		ProductUnavailable
	}
}
