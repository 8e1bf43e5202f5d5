// Jobs 28-31 (services): purchases, sign-in, invites and ads through the game's own classes, with the service
// stand-ins answering as services that are not there. Each test builds only the few objects it needs; an Option on an
// inactive object stands for the options screen (its Start, which wants every toggle of the screen, does not run).
using System.Reflection;
using System.Threading;
using Firebase.Invites;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ServicesTests {

	static Option newOption() {
		Engine.Reset();
		Option.soundOn = false;
		return Build.Add<Option>(Build.Obj("Options", null, false));
	}

	[Fact]
	public void DonationIsUnpaidUntilATestCompletesThePurchase() {
		Option option = newOption();
		PurchaseIndicatorScreen screen = Build.Add<PurchaseIndicatorScreen>(Build.Obj("DimScreen"));
		screen.ErrorScreen = Build.Obj("ErrorScreen", screen.transform);
		screen.PurchaseScreen = Build.Obj("PurchaseScreen", screen.transform);
		screen.ErrorScreenAnimator = Build.Add<Animator>(screen.ErrorScreen);
		screen.PurchaseScreenAnimator = Build.Add<Animator>(screen.PurchaseScreen);
		Purchaser purchaser = Build.Add<Purchaser>(Build.Obj("Purchaser"));
		Build.Set(purchaser, "dimScreenIndicator", screen);
		purchaser.option = option;
		// A fresh program: the store is not yet set up (Purchaser keeps it in a static).
		typeof(Purchaser).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Engine.Frame();
		int gems = Option.getGemCount();

		purchaser.BuyConsumable(2);
		Assert.True(screen.ErrorScreen.activeSelf);
		Assert.Equal(gems, Option.getGemCount());

		Assert.True(StoreStandIn.CompletePurchase(Purchaser.kProductIDConsumable_2));
		Engine.RunSeconds(0.2f);
		Assert.Equal(gems + 350, Option.getGemCount());
		Assert.False(Option.adsOn);
	}

	[Fact]
	public void SignInFailsAndLeavesTheToggleOff() {
		Option option = newOption();
		option.GooglePlayToggle = Build.Obj("GooglePlayToggle");
		option.GameCenterToggle = Build.Obj("GameCenterToggle");
		option.testText = Build.Text("TestText", null);
		option.gameStatus = Build.Add<GameStatus>(Build.Obj("GameStatus", null, false));

		option.toggleGooglePlay();
		Assert.False(option.GooglePlayToggle.activeSelf);
		Assert.False(Option.isSignedIn);
		Assert.Equal(0, PlayerPrefs.GetInt("isSignedIn", 1));
		Assert.False(Social.localUser.authenticated);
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
