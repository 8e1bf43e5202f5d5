// Stand-in for Google Mobile Ads (AdMob, GoogleMobileAds.Api): the reward of a watched rewarded video. Only AdMobStandIn.RewardVideo (a test's call) makes one.
using System;

namespace GoogleMobileAds.Api
{
	public class Reward : EventArgs
	{
		public string Type { get; set; }
		public double Amount { get; set; }
	}
}
