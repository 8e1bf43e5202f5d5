// Stand-in for Unity IAP (UnityEngine.Purchasing): the kinds of product. Only the names; no store behind them.
namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
		NonConsumable,
		Subscription
	}
}
