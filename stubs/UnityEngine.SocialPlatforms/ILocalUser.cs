// Stand-in for Unity's social API (UnityEngine.SocialPlatforms): the signed-in user. Only what the game calls: Authenticate and authenticated.
namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(System.Action<bool> callback);
	}
}
