// Stand-in for Firebase Invites (Firebase.Invites): the invitation the game wants to send. Plain data; it is never sent anywhere.
using System;

namespace Firebase.Invites
{
	public class Invite
	{
		public string TitleText { get; set; }
		public string MessageText { get; set; }
		public string CallToActionText { get; set; }
		public Uri DeepLinkUrl { get; set; }
	}
}
