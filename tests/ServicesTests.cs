// Job 31 (services): invites through the game's own classes, with the service stand-in answering as a service that
// is not there (purchases and sign-in are played through the options screen in GladiatorsTests, ads after a lost
// fight in BattleTests).
// Each test builds only the few objects it needs; an Option on an inactive object stands for the options screen (its
// Start, which wants every toggle of the screen, does not run).
using Firebase.Invites;
using UnityEngine;
using Xunit;

public class ServicesTests {

	static Option newOption() {
		Engine.Reset();
		Option.soundOn = false;
		return Build.Add<Option>(Build.Obj("Options", null, false));
	}

	[Fact]
	public void InviteIsNotSentAndGivesNoGemsUnlessATestCompletesIt() {
		Option option = newOption();
		Option.isFriendInvited = false;
		FirebaseInvite invite = Build.Add<FirebaseInvite>(Build.Obj("Invite", null, false));
		Build.Set(invite, "option", option);
		GameObject inviteButton = Build.Obj("InviteButton"), invitedButton = Build.Obj("InvitedButton", null, false);
		Build.Set(invite, "buttonToHide", inviteButton);
		Build.Set(invite, "buttonToUnhide", invitedButton);
		int gems = Option.getGemCount();

		// The game reads the answer on the main thread, in the next frame.
		invite.sendInvite();
		Engine.Frame();
		Assert.Equal(gems, Option.getGemCount());
		Assert.False(Option.isFriendInvited);

		FirebaseInvitesStandIn.LetNextSendSucceed();
		invite.sendInvite();
		Engine.Frame();
		Assert.Equal(gems + 20, Option.getGemCount());
		Assert.True(Option.isFriendInvited);
		Assert.False(inviteButton.activeSelf);                 // the button swaps for the "invited" note
		Assert.True(invitedButton.activeSelf);
	}
}
