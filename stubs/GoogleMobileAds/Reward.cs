// Stand-in for Google Mobile Ads (AdMob, GoogleMobileAds.Api): the reward of a watched rewarded video. No video is ever watched, so none is ever made.
using System;

namespace GoogleMobileAds.Api
{
	public class Reward : EventArgs
	{
		public string Type { get; set; }
		public double Amount { get; set; }
	}
}
