// Stand-in for Unity Ads (UnityEngine.Advertisements): how a shown ad ended. No ad is ever shown, so there is never a result.
namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}
}
