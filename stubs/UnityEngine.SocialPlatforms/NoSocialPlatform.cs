// Stand-in for Unity's social API (UnityEngine.SocialPlatforms): the platform Social.Active gives before any other is activated.
// Nobody signs in, nothing is reported (callbacks get false), no UI is shown.
namespace UnityEngine.SocialPlatforms
{
	public class NoSocialPlatform : ISocialPlatform
	{
		private readonly SignedOutUser user = new SignedOutUser();

		public ILocalUser localUser { get { return user; } }

		public void ReportProgress(string achievementID, double progress, System.Action<bool> callback)
		{
			if (callback != null)
				callback(false);
		}

		public void ReportScore(long score, string board, System.Action<bool> callback)
		{
			if (callback != null)
				callback(false);
		}

		public void ShowAchievementsUI()
		{
		}

		public void ShowLeaderboardUI()
		{
		}
	}
}
