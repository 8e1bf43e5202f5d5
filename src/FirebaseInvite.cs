/*
 * Sends app invites through Firebase Invites and swaps the invite button once a friend has been
 * invited. sendInvite picks the store link by platform, builds the invite and hands it to
 * SendInviteAsync. That method's continuation logs the outcome and, on success, records the invite
 * through option and hides the button. OnInviteReceived only converts a received invitation and
 * logs the result.
 */
using UnityEngine;
using System;
using System.Threading.Tasks;
using Firebase.Invites;
using System.Collections.Generic;

public class FirebaseInvite : MonoBehaviour {

	[SerializeField]
	private GameStatus gameStatus;
	[SerializeField]
	private Option option;
	[SerializeField]
	private GameObject buttonToHide;
	[SerializeField]
	private GameObject buttonToUnhide;

	private string inviteLink = string.Empty;

	private void Start () {
		Debug.Log("FIREBASE START");
		hideButton();
	}

	private void hideButton(){
		Debug.Log("TRY HIDE BUTTON FIREBASE");
		// Acts only when an invite is already recorded; otherwise both buttons keep their scene
		// state.
		if (Option.isFriendInvited) {
			buttonToHide.SetActive(false);
			buttonToUnhide.SetActive(true);
		}
	}
	
	public void OnInviteReceived(object sender, InviteReceivedEventArgs e) {
		FirebaseInvites.ConvertInvitationAsync(e.InvitationId).ContinueWith(convertTask => {
			if (convertTask.IsCanceled) {
				Debug.Log("Conversion canceled.");
			} else if (convertTask.IsFaulted) {
				Debug.Log("Conversion encountered an error:");
				Debug.Log(convertTask.Exception.ToString());
			} else if (convertTask.IsCompleted) {
				Debug.Log("Conversion completed successfully!");
			}
		});
	}

	private Task<SendInviteResult> SendInviteAsync(Invite invite) {
		// The continuation is scheduled on the caller's synchronization context, so the SetActive
		// calls in hideButton run there; when called from Unity's main thread, that is the main
		// thread. The method returns null rather than this task, so callers cannot wait for the
		// result.
		FirebaseInvites.SendInviteAsync(invite).ContinueWith(sendTask => {
			if (sendTask.IsCanceled) {
				Debug.Log("Invitation canceled.");
			} else if (sendTask.IsFaulted) {
				Debug.Log("Invitation encountered an error:");
				Debug.Log(sendTask.Exception.ToString());
			} else if (sendTask.IsCompleted) {
				Debug.Log("SendInvite: " + (new List<string>(sendTask.Result.InvitationIds)).Count +
				                " invites sent successfully.");
				foreach (string id in sendTask.Result.InvitationIds) {
					Debug.Log("SendInvite: Invite code: " + id);
				}
				bool success = option.inviteFriend();
				if (success) {
					hideButton();
				}
			}
		}, TaskScheduler.FromCurrentSynchronizationContext());
		return null;
	}
	
	public void sendInvite() {
		// iPhone and macOS players get the iOS store link; every other platform gets the Google
		// one.
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer) {
			inviteLink = Option.IOS_STORE_LINK;
		} else {
			inviteLink = Option.GOOGLE_STORE_LINK;
		}
		Invite invite = new Invite {
			TitleText = "Invites Gladiator Rising",
			MessageText = "Try Gladiator Rising: Roguelike RPG! It's awesome.",
			CallToActionText = "Download it for FREE",
			DeepLinkUrl = new Uri(inviteLink)
		};
		SendInviteAsync(invite);
	}
}
