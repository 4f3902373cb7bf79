/*
 * Presses the menu and in-game service buttons through Play.Menu and Play.Click and checks the
 * effects in Host's log, posted scores, saved preferences and the manager singletons. Purchases,
 * videos and shares are checked both for what they grant and for what they must not grant. Logged
 * captures what is written to the error stream while an action runs, which is how callbacks that
 * only log are seen. PlaySlot wraps a short game on one save slot, so that cloud save and load can
 * be compared across slots.
 */
using System;
using System.IO;
using Soomla.Profile;
using UnityEngine;
using Xunit;

// The services' jobs: exit ad, Google Play, cloud save, video ads and
// offerwalls, billing, sharing, and the rules they rest on.
public class ServiceTests
{
	MainMenuManager Mm { get { return MainMenuManager.Instance; } }
	GameManager Gm { get { return GameManager.Instance; } }
	CharacterManager Ch { get { return CharacterManager.Instance; } }

	// What the action writes with Debug.Log.
	internal static string Logged(Action action)
	{
		// Swaps Console.Error for a StringWriter, runs the action and restores the old writer in
		// finally, so a throwing action still leaves the stream as it was. The returned text holds
		// only what was written in between.
		TextWriter old = Console.Error;
		StringWriter log = new StringWriter();
		Console.SetError(log);
		try {
			action();
		} finally {
			Console.SetError(old);
		}
		return log.ToString();
	}

	[Fact]
	public void ExitDialogClosesOrShowsTheExitAdInTheFreeApp()
	{
		Play.Menu();
		Play.Menu("ClickExit");
		Assert.True(Mm.objDialogExit.activeSelf);
		Play.Menu("CancelExit");
		Assert.False(Mm.objDialogExit.activeSelf);
		// Accepting exit in the free app prepares the exit interstitial before quitting. This
		// shows only as the logged call.
		Play.Menu("ClickExit", "AcceptExit");
		Assert.Contains("TnkAd.prepareInterstitialAd exit_full_banner testhandler", Host.Log);
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void GooglePlayPostsTheHighscoreAndShowsRankingAndAchievements()
	{
		Play.Fresh();
		// The highscore is written before the menu scene loads, so the menu reads 4321 and posts
		// it as a long score.
		EncryptedPlayerPrefs.SetInt("Slot0_highscore", 4321);
		Play.Reload("MenuScene");
		Play.Menu("OpenGooglePlay", "ClickRanking", "ClickAchivement");
		Assert.Contains(4321L, Host.Scores.Values);
		Assert.Contains("Social.ShowLeaderboardUI", Host.Log);
		Assert.Contains("Social.ShowAchievementsUI", Host.Log);
		Play.Menu("CloseGooglePlay");
		Assert.False(Mm.objGooglePanel.activeSelf);
	}

	// A new game on slot N, from the menu, and back to the menu.
	static void PlaySlot(int n, Action play)
	{
		// Builds the slot button name from n. Three frames let the play scene start before play
		// runs.
		Play.Menu("ClickStart", "SelectedSlot" + n, "SelectKnight", "SelectStage1", "NewGame");
		Host.Frames(3);
		play();
		// Two frames let the menu scene come up, so the next menu click finds its buttons.
		Play.Click("GameManager", "GotoMainMenu");
		Host.Frames(2);
	}

	// Enchant levels go with the slot: a deleted slot starts again at +0; a cloud load replaces the
	// saved data, bringing them back and emptying a slot started after the save.
	[Fact]
	public void CloudSaveThenLoadBringsTheSlotsBackAndReloadsTheMenu()
	{
		Play.Menu();
		PlaySlot(1, () => {
			// Twelve gems pay for one enchant. The slot later shows 7, since the enchant takes 5
			// (12 - 5).
			Ch.AddGem(12);
			Play.Click("GameManager", "OpenShop");
			Play.Click("ShopManager", "ClickItemTab");
			Play.Click("ShopManager", "EnchantItem");
			Play.Click("GameManager", "CloseShop");
		});
		Play.Menu("OpenCloud", "ActiveSaveCloudDialog", "AcceptSaveCloud");
		Assert.Equal(Localization.Get("SaveCompleted"), Mm.labelMessage.text);
		// Slot 1 is deleted after the save, so the replay on it shows the sword back at +0.
		Play.Menu("ClickStart", "SelectedSlot1", "ActiveDeleteConfirm", "DeleteCharacter");
		PlaySlot(1, () => Assert.Equal("Short Sword +0", Play.Text(Gm.objItemPanel.transform.Find("UpgradeItemLabel").gameObject)));
		// Slot 2 is started only after the save, so the cloud load must set it back to new.
		PlaySlot(2, () => { });
		MainMenuManager before = Mm;
		// A successful load reloads the menu, so two frames later MainMenuManager.Instance is a
		// different object.
		Play.Menu("OpenCloud", "LoadFromCloud");
		Assert.Equal(Localization.Get("LoadCompleted"), Mm.labelMessage.text);
		Host.Frames(2);
		Assert.NotSame(before, Mm);
		Play.Menu("ClickStart");
		Assert.Equal("7", Play.Text(Mm.objSlot1.transform.Find("Info/Gem/Data").gameObject));
		// The SelectedSlot1 button saves under Slot0_ keys and stateSlot[1] is the second slot, so
		// the menu's slot numbers run one above these indexes.
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("Slot0_enchant_weapon"));
		Assert.Equal("new", Mm.stateSlot[1]);
	}

	[Fact]
	public void LoadingWithNoCloudSaveFails()
	{
		Play.Menu();
		MainMenuManager before = Mm;
		// With no cloud save the load fails. The menu is not reloaded and the progress panel is
		// left hidden.
		Play.Menu("OpenCloud", "LoadFromCloud");
		Host.Frame();
		Assert.Same(before, Mm);
		Assert.Equal(Localization.Get("LoadFailed"), Mm.labelMessage.text);
		Assert.False(Mm.objProgressPanel.gameObject.activeSelf);
	}

	// The gold video gives half of the gold won this session, not of the gold held.
	[Fact]
	public void VideosGiveGemsAndHalfTheSessionsGoldAndOfferwallsOpen()
	{
		Play.NewGame();
		EncryptedPlayerPrefs.SetLong("Slot0_gold", 1000);
		Play.Reload("MainScene");
		Assert.Equal(1000, Gm.GetHaveGold());
		Play.Run();
		// With 1000 held and 600 won this run, the gold video adds 300 (half of 600), reaching
		// 1900, not 1000 + 800.
		Gm.AddGold(600);
		// A hit this large kills the character and brings up the game-over panel with its second
		// watch button.
		Ch.Hitted(100000);
		Assert.True(Gm.objGameover.transform.FindChild("WatchButton2").gameObject.activeSelf);
		Host.Frames(51);
		int gems = Ch.GetGem();
		Play.Click("GameManager", "ClickVideoForGem");
		Assert.Equal(gems + 3, Ch.GetGem());
		Play.Click("GameManager", "ClickVideoForGold");
		Assert.Equal(1600 + 300, Gm.GetHaveGold());
		Play.Click("GameManager", "ClickOfferwall1");
		Assert.Contains("TnkAd.showAdList", Host.Log);
		// The second offerwall can be seen only through the closed-page callback it logs.
		Assert.Contains("mOnClosedOfferwallPage", Logged(() => Play.Click("GameManager", "ClickOfferwall2")));
	}

	[Fact]
	public void UnpaidPurchasesFailAndGrantNothingAndPricesShow()
	{
		Play.NewGame();
		Host.Frames(60);
		Transform gems = Gm.objGemPanel.transform;
		Assert.Equal("$0.99", Play.Text(gems.Find("Inapp1/Button/Label").gameObject));
		Assert.Equal("$49.99", Play.Text(gems.Find("Inapp5/Button/Label").gameObject));
		int before = Ch.GetGem();
		// Without payment, each of the five in-app buttons reports failure. Thirty frames give any
		// grant time to arrive, and none does, so gems, the RemoveAds flag and isAdmob stay
		// unchanged.
		string log = Logged(() => {
			for (int i = 1; i <= 5; i++) {
				Play.Click("GemTabManager", "BuyInapp" + i);
			}
			Host.Frames(30);
		});
		Assert.Contains("onFailure", log);
		Assert.Equal(before, Ch.GetGem());
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("RemoveAds", 0));
		Assert.True(Gm.isAdmob);
	}

	[Fact]
	public void TheStartPressesOnlyTheScenesButtons()
	{
		// Play.Start runs scripted steps and logs "no such button" for any name that is not a
		// button in the scene. Direct grants such as AddGem or InappConfirm are refused, while
		// real buttons such as OpenShop still work.
		string log = Play.Start("click MainMenuManager ClickStart", "click MainMenuManager SelectedSlot1", "click MainMenuManager SelectKnight",
			"click MainMenuManager SelectStage1", "click MainMenuManager NewGame", "frames 3", "click GameManager InappConfirm sku_bka_inapp1",
			"click Character AddGem 999", "click GameManager SuccessRemoveAds", "click GameManager OpenShop");
		Assert.Contains("no such button: Character AddGem", log);
		Assert.Contains("no such button: GameManager InappConfirm", log);
		Assert.Equal(0, Ch.GetGem());
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("RemoveAds", 0));
		Assert.True(Gm.isAdmob);
		Assert.True(Gm.objShop.activeSelf);
	}

	[Fact]
	public void PaidPurchaseGivesGemsAndRemovesAdsAfterTheWait()
	{
		Play.NewGame();
		// With payment on, the first pack adds 25 gems and removes ads only after a wait: the
		// count is unchanged right after the click and raised 20 frames later.
		Sdkbox.IAP.Paid = true;
		int before = Ch.GetGem();
		Play.Click("GemTabManager", "BuyInapp1");
		Assert.Equal(before, Ch.GetGem());
		Host.Frames(20);
		Assert.Equal(before + 25, Ch.GetGem());
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("RemoveAds"));
		Assert.False(Gm.isAdmob);
	}

	[Fact]
	public void SharingSignsInUploadsGivesGemsAndClosesThePopup()
	{
		Play.NewGame();
		Play.Run();
		int before = Ch.GetGem();
		// Each share reopens the popup first, because the click closes it. The two shares together
		// give 10 gems.
		foreach (string share in new[] { "ShareFacebook", "ShareTwitter" }) {
			Gm.ActiveShare();
			Play.Click("GameManager", share);
			Assert.False(Gm.objShare.activeSelf);
		}
		Assert.True(SoomlaProfile.IsLoggedIn(Provider.FACEBOOK) && SoomlaProfile.IsLoggedIn(Provider.TWITTER));
		Assert.Equal(before + 10, Ch.GetGem());
	}
}
