// Stand-in for Firebase Invites (Firebase.Invites): the test-only switch. Nothing in the game or host calls it.
namespace Firebase.Invites
{
	public static class FirebaseInvitesStandIn
	{
		public const string PlaceholderInvitationId = "stand-in-invitation";

		internal static bool nextSendSucceeds;

		/// <summary>Test-only: the next FirebaseInvites.SendInviteAsync completes successfully (one invitation,
		/// PlaceholderInvitationId) instead of ending cancelled. Note the game reads the result in a continuation
		/// that runs on the main thread in the next frame, so the effect shows once a frame has run.</summary>
		public static void LetNextSendSucceed()
		{
			nextSendSucceeds = true;
		}
	}
}
