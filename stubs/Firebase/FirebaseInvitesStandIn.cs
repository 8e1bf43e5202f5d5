// Stand-in for Firebase Invites (Firebase.Invites): the test-only switch. Nothing in the game or host calls it.
namespace Firebase.Invites
{
	public static class FirebaseInvitesStandIn
	{
		public const string PlaceholderInvitationId = "stand-in-invitation";

		internal static bool nextSendSucceeds;

		/// <summary>Test-only: the next FirebaseInvites.SendInviteAsync completes successfully (one invitation,
		/// PlaceholderInvitationId) instead of ending cancelled. Note the game reads the result in a ContinueWith
		/// continuation, which .NET runs on a thread-pool thread, so the effect shows shortly after the call.</summary>
		public static void LetNextSendSucceed()
		{
			nextSendSucceeds = true;
		}
	}
}
