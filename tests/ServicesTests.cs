// Jobs 29 and 31 (services): invites and ads through the game's own classes, with the service stand-ins answering
// as services that are not there (purchases and sign-in are played through the options screen in GladiatorsTests).
// Each test builds only the few objects it needs; an Option on an inactive object stands for the options screen (its
// Start, which wants every toggle of the screen, does not run).
using System.Threading;
using Firebase.Invites;
using GoogleMobileAds.Api;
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
		Build.Set(invite, "buttonToHide", Build.Obj("InviteButton"));
		Build.Set(invite, "buttonToUnhide", Build.Obj("InvitedButton", null, false));
		int gems = Option.getGemCount();

		// The game reads the answer in a ContinueWith, which .NET runs on a pool thread: give it time.
		invite.sendInvite();
		Thread.Sleep(300);
		Assert.Equal(gems, Option.getGemCount());
		Assert.False(Option.isFriendInvited);

		FirebaseInvitesStandIn.LetNextSendSucceed();
		invite.sendInvite();
		Assert.True(SpinWait.SpinUntil(() => Option.getGemCount() != gems, 5000));
		Assert.Equal(gems + 20, Option.getGemCount());
		Assert.True(Option.isFriendInvited);
	}

	// No ad is ever ready, so showReward falls back to the game's own rule (GameStatus.showUnityRewardAd): the reward
	// is granted directly, and rewardPlayer grants it only in the Palace. Elsewhere the player gets nothing.
	[Fact]
	public void RewardWithoutAnAdGivesNothingOutsideThePalace() {
		newOption();
		Option.adsOn = true;
		GameStatus gs = Build.Add<GameStatus>(Build.Obj("GameStatus", null, false));
		Build.Set(gs, "rewardBasedVideo", RewardBasedVideoAd.Instance);
		gs.scene = "Gladiators";
		int gold = gs.getGold();
		int gems = Option.getGemCount();

		gs.showReward();
		Assert.Equal(gold, gs.getGold());
		Assert.Equal(gems, Option.getGemCount());
	}
}
