// Stand-in for Firebase Invites (Firebase.Invites): an invitation received by this player. Never raised: no invitation ever arrives.
using System;

namespace Firebase.Invites
{
	public class InviteReceivedEventArgs : EventArgs
	{
		public string InvitationId { get; set; }
	}
}
