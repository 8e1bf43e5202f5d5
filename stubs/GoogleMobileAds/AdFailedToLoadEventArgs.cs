// Stand-in for Google Mobile Ads (AdMob, GoogleMobileAds.Api): why an ad failed to load. The stand-in always sends one with NoFillMessage.
using System;

namespace GoogleMobileAds.Api
{
	public class AdFailedToLoadEventArgs : EventArgs
	{
		public const string NoFillMessage = "No fill: no ad service in this build";

		public string Message { get; set; }
	}
}
