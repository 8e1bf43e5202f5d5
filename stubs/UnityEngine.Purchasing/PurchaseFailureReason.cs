// Stand-in for Unity IAP (UnityEngine.Purchasing): why a purchase failed. The stand-in reports ProductUnavailable; the other values are never sent.
namespace UnityEngine.Purchasing
{
	public enum PurchaseFailureReason
	{
		PurchasingUnavailable,
		ExistingPurchasePending,
		ProductUnavailable,
		SignatureInvalid,
		UserCancelledPurchase,
		PaymentDeclined,
		DuplicateTransaction,
		Unknown
	}
}
