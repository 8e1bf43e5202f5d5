// Stand-in for Google Mobile Ads (AdMob, GoogleMobileAds.Api): a full-screen ad.
// It never loads: LoadAd answers at once with OnAdFailedToLoad, IsLoaded is false, Show does nothing,
// OnAdLoaded / OnAdOpening / OnAdClosed are never raised.
using System;

// The events no ad service would ever raise are declared but never raised (CS0067 is expected).
#pragma warning disable CS0067

namespace GoogleMobileAds.Api
{
	public class InterstitialAd
	{
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;

		public InterstitialAd(string adUnitId)
		{
		}

		public void LoadAd(AdRequest request)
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

		public void Destroy()
		{
		}
	}
}
