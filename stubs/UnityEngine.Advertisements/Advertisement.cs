// Stand-in for Unity Ads (UnityEngine.Advertisements): the ad service.
// No ad ever loads: IsReady is false and Show does nothing, so no result callback is ever called.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static void Initialize(string gameId)
		{
			// Nothing to connect to.
		}

		public static bool IsReady(string placementId)
		{
			return false;
		}

		public static void Show(string placementId)
		{
			Show(placementId, null);
		}

		public static void Show(string placementId, ShowOptions options)
		{
		}
	}
}
