// Stand-in for Unity Ads (UnityEngine.Advertisements): the test-only switch. Nothing in the game or host calls it.
namespace UnityEngine.Advertisements
{
	public static class UnityAdsStandIn
	{
		internal static bool nextAdFinishes;

		/// <summary>Test-only: makes one ad ready; the next Advertisement.Show (any placement) "plays" it to the end
		/// at once and calls its result callback with ShowResult.Finished. After that no ad is ready again.</summary>
		public static void LetNextAdFinish()
		{
			nextAdFinishes = true;
		}
	}
}
