// Stand-in for Google Mobile Ads (AdMob, GoogleMobileAds.Api): the test-only call. Nothing in the game or host calls it.
namespace GoogleMobileAds.Api
{
	public static class AdMobStandIn
	{
		/// <summary>Test-only: acts as if the rewarded video had been watched to the end: raises
		/// RewardBasedVideoAd.Instance.OnAdRewarded once (to every handler subscribed) with this reward.</summary>
		public static void RewardVideo(string type = "reward", double amount = 1)
		{
			RewardBasedVideoAd.Instance.raiseRewarded(new Reward { Type = type, Amount = amount });
		}
	}
}
