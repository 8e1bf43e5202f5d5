// Stand-in for Unity Ads (UnityEngine.Advertisements): options for Show; only the result callback. Plain data.
namespace UnityEngine.Advertisements
{
	public class ShowOptions
	{
		public System.Action<ShowResult> resultCallback { get; set; }
	}
}
