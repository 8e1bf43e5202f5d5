// Stand-in for Google Mobile Ads (AdMob): the namespace GoogleMobileAds itself. GameStatus.cs has
// `using GoogleMobileAds;` but uses nothing from it; this empty type only makes the namespace exist.
namespace GoogleMobileAds
{
	internal static class GoogleMobileAdsNamespace
	{
	}
}
