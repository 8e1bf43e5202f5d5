// Stand-in for Unity Ads (UnityEngine.Advertisements): how a shown ad ended. Only UnityAdsStandIn (a test's call) ever leads to a result.
namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}
}
