// Stand-in for Firebase Invites (Firebase.Invites): the ids of the invitations sent. Only made when a test let a send succeed.
using System.Collections.Generic;

namespace Firebase.Invites
{
	public class SendInviteResult
	{
		public IEnumerable<string> InvitationIds { get; set; }
	}
}
