// Stand-in for Unity IAP (UnityEngine.Purchasing): the Google Play store's name, used to tag store-specific ids. No Google store behind it.
namespace UnityEngine.Purchasing
{
	public class GooglePlay
	{
		public const string Name = "GooglePlay";
	}
}
