// Stand-in for Google Mobile Ads (AdMob): the namespace GoogleMobileAds.Common. GameStatus.cs has
// `using GoogleMobileAds.Common;` but uses nothing from it; this empty type only makes the namespace exist.
namespace GoogleMobileAds.Common
{
	internal static class GoogleMobileAdsCommonNamespace
	{
	}
}
