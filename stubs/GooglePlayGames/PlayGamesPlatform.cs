// Stand-in for Google Play Games: the platform behind Social once activated.
// Sign-in always fails: localUser.Authenticate calls back false, IsAuthenticated is false, nobody is ever signed in.
// Achievements and scores are never reported (callbacks get false, as NoSocialPlatform answers); Show*UI and SignOut do nothing.
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : NoSocialPlatform
	{
		private static PlayGamesPlatform instance;
		public static PlayGamesPlatform Instance
		{
			get
			{
				if (instance == null)
					instance = new PlayGamesPlatform();
				return instance;
			}
		}

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			instance = new PlayGamesPlatform();
		}

		/// <summary>Makes Instance the platform behind Social (Social.Active) and returns it.</summary>
		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public bool IsAuthenticated()
		{
			return false;
		}

		public void SignOut()
		{
		}

		public void IncrementAchievement(string achievementID, int steps, System.Action<bool> callback)
		{
			if (callback != null)
				callback(false);
		}
	}
}
