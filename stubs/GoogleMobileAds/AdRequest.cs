// Stand-in for Google Mobile Ads (AdMob, GoogleMobileAds.Api): an ad request and its Builder. Plain empty data; nothing is ever requested from anyone.
namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}
}
