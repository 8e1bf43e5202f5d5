// Stand-in for Unity IAP (UnityEngine.Purchasing): the Apple store's name, used to tag store-specific ids. No Apple store behind it.
namespace UnityEngine.Purchasing
{
	public class AppleAppStore
	{
		public const string Name = "AppleAppStore";
	}
}
