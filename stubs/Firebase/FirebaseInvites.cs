// Stand-in for Firebase Invites (Firebase.Invites): sending and converting invitations.
// An invite is never sent: SendInviteAsync returns a task that has already ended cancelled, and ConvertInvitationAsync
// one that has ended faulted, unless a test called FirebaseInvitesStandIn.LetNextSendSucceed() (then one send
// completes at once with one placeholder invitation id). Nothing leaves the program.
using System;
using System.Threading.Tasks;

namespace Firebase.Invites
{
	public static class FirebaseInvites
	{
		public static Task<SendInviteResult> SendInviteAsync(Invite invite)
		{
			TaskCompletionSource<SendInviteResult> source = new TaskCompletionSource<SendInviteResult>();
			if (FirebaseInvitesStandIn.nextSendSucceeds)
			{
				FirebaseInvitesStandIn.nextSendSucceeds = false;
				source.SetResult(new SendInviteResult { InvitationIds = new string[] { FirebaseInvitesStandIn.PlaceholderInvitationId } });
			}
			else
			{
				source.SetCanceled();
			}
			return source.Task;
		}

		public static Task ConvertInvitationAsync(string invitationId)
		{
			return Task.FromException(new InvalidOperationException("No invitation service in this build"));
		}
	}
}
