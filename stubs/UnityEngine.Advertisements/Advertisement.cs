// Stand-in for Unity Ads (UnityEngine.Advertisements): the ad service.
// No ad ever loads: IsReady is false and Show does nothing, so no result callback is ever called,
// unless a test has called UnityAdsStandIn.LetNextAdFinish() (then one Show finishes at once with Finished).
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
			return UnityAdsStandIn.nextAdFinishes;
		}

		public static void Show(string placementId)
		{
			Show(placementId, null);
		}

		public static void Show(string placementId, ShowOptions options)
		{
			if (!UnityAdsStandIn.nextAdFinishes)
				return;
			UnityAdsStandIn.nextAdFinishes = false;
			if (options != null && options.resultCallback != null)
				options.resultCallback(ShowResult.Finished);
		}
	}
}
