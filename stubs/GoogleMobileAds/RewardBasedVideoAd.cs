// Stand-in for Google Mobile Ads (AdMob, GoogleMobileAds.Api): the rewarded video (one shared Instance).
// It never loads: LoadAd answers at once with OnAdFailedToLoad, IsLoaded is false, Show does nothing.
// OnAdLoaded, OnAdOpening, OnAdStarted, OnAdRewarded, OnAdClosed and OnAdLeavingApplication are never raised.
// Handlers stay subscribed for the whole process, as with the real singleton.
using System;

// The events no ad service would ever raise are declared but never raised (CS0067 is expected).
#pragma warning disable CS0067

namespace GoogleMobileAds.Api
{
	public class RewardBasedVideoAd
	{
		private static readonly RewardBasedVideoAd instance = new RewardBasedVideoAd();

		public static RewardBasedVideoAd Instance { get { return instance; } }

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdStarted;
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		private RewardBasedVideoAd()
		{
		}

		public void LoadAd(AdRequest request, string adUnitId)
		{
			EventHandler<AdFailedToLoadEventArgs> failed = OnAdFailedToLoad;
			if (failed != null)
				failed(this, new AdFailedToLoadEventArgs { Message = AdFailedToLoadEventArgs.NoFillMessage });
		}

		public bool IsLoaded()
		{
			return false;
		}

		public void Show()
		{
		}
	}
}
