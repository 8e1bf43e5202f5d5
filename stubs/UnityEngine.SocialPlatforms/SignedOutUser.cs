// Stand-in for Unity's social API (UnityEngine.SocialPlatforms): a user who can never sign in.
// authenticated is always false; Authenticate calls back false at once.
namespace UnityEngine.SocialPlatforms
{
	public class SignedOutUser : ILocalUser
	{
		public bool authenticated { get { return false; } }

		public void Authenticate(System.Action<bool> callback)
		{
			if (callback != null)
				callback(false);
		}
	}
}
