/*
 * Plays fight, money, death and item scenarios end to end. Each test first calls Play.NewGame,
 * which wipes the saved data, walks the menu into a new story game on slot 1 and marks the play
 * tips as seen. Most tests then press GO with Play.Run. From there a test sends button methods
 * through Play.Click, advances time with Host.Frames and calls GameManager and CharacterManager
 * directly. Checks read label text, panel activity, Time.timeScale, pool listings from Host.Show
 * and slot values in EncryptedPlayerPrefs.
 */
using UnityEngine;
using Xunit;

// Fight, gold and gems, potions, game over and rebirth, special items, gem and horn shot, continue.
public class FightTests
{
	/// <summary>
	/// Read again on every use, so after Retry or a rebirth reloads the scene it names the new
	/// GameManager; the tests keep the old one in a local to prove the reload with NotSame.
	/// </summary>
	GameManager Gm { get { return GameManager.Instance; } }
	CharacterManager Ch { get { return CharacterManager.Instance; } }

	/// <summary>
	/// Health as current/max, e.g. "100/100" for a fresh knight.
	/// </summary>
	string Hp { get { return Ch.hpLabel.text; } }

	[Fact]
	public void AutoAttackKillsWhatComesAndCollectsTheCoins()
	{
		Play.NewGame();
		Play.Run();
		Play.Click("GameManager", "AutoCheck");
		Host.Frames(1500);
		Assert.NotEqual(CharacterManager.CharState.DEAD, Ch.GetState());
		Assert.True(Gm.resultData.killTotal > 0);
		Assert.True(Gm.GetCurScore() > 0);
		Assert.True(Gm.GetHaveGold() > 0);
		// The format puts in thousands separators, so 1234 gold shows as "1,234 G"; the "#,###"
		// pattern writes nothing for zero, which is why the previous line first requires positive
		// gold.
		Assert.Equal(string.Format("{0:#,###} G", Gm.GetHaveGold()), Gm.coinLabel.text);
	}

	[Fact]
	public void MonsterAtTheCharacterStopsAndHitsIt()
	{
		Play.NewGame();
		Play.Run();
		// x = -1 puts the monster on the ground right at the character instead of walking in from
		// the right.
		MonsterManager m = Play.Spawn(-1f);
		Host.Frames(50);
		string once = Hp;
		// One hit within 50 frames lowers health, a second within the next 50 lowers it again, and
		// the monster is still at x = -1, so it stopped instead of passing through.
		Assert.NotEqual("100/100", once);
		Host.Frames(50);
		Assert.NotEqual(once, Hp);
		Assert.Equal(-1f, m.transform.localPosition.x);
	}

	[Fact]
	public void SkillSpendsManaAndChargeReleasesAPowerAttack()
	{
		Play.NewGame();
		Play.Run();
		// Row 9 of the monster table, spawned far off at x = 300 so it cannot reach the character
		// during the test.
		MonsterManager m = Play.Spawn(300f, 9);
		Host.PressKey(KeyCode.V);
		Host.Frame();
		// Mana goes from 100 to 80, so one V skill costs 20, and the far monster's bar must
		// already be below full.
		Assert.Equal("80/100", Ch.manaLabel.text);
		Assert.True(Play.Bar(m) < 1f);
		Assert.Contains("Damage(Clone) \"", Host.Show("ObjectPool"));
		// Holding the charge button for 60 frames shows the charge effect; releasing it must hide
		// the effect and lower the monster's bar further.
		Play.Click("GameManager", "LeftSkillButtonDown");
		Host.Frames(60);
		Assert.True(Ch.objChargeEffect.activeSelf);
		float before = Play.Bar(m);
		Play.Click("GameManager", "LeftSkillButtonUp");
		Assert.False(Ch.objChargeEffect.activeSelf);
		Assert.True(Play.Bar(m) < before);
	}

	[Fact]
	public void ChargePressedRightAfterGoFiresOnceTheBarIsFull()
	{
		Play.NewGame();
		Play.Click("Character", "OnPressGo");
		Play.Click("GameManager", "DeactiveTutorialStart");
		Play.Click("GameManager", "DeactiveTutorialTipCharge");
		Host.Frames(5); // a moment where the bar's time passes 1 without meeting it
		// Pressed only 5 frames after GO, much sooner than Run's 30 frames; the charge must still
		// fire once the bar fills.
		Play.Click("GameManager", "LeftSkillButtonDown");
		Host.Frames(60);
		Assert.True(Ch.objChargeEffect.activeSelf);
	}

	[Fact]
	public void GoldGemsAndKeysAreSpentOnlyWhenThereAreEnough()
	{
		Play.NewGame();
		// y = -155 is ground level; 400 frames let the coins land and be collected, so 1234 shows
		// as "1,234 G".
		Gm.DropCoin(1234, new Vector3(0f, -155f, 0f));
		Host.Frames(400);
		Assert.Equal("1,234 G", Gm.coinLabel.text);
		Assert.False(Gm.SpendMoney(2000));
		Assert.Contains(Localization.Get("NoGold"), Host.Show());
		// 2000 is refused with the NoGold message, while 234 of 1234 succeeds and leaves "1,000
		// G"; gems and keys start at zero, so spending one fails until a key is added.
		Assert.True(Gm.SpendMoney(234));
		Assert.Equal("1,000 G", Gm.coinLabel.text);
		Assert.False(Gm.SpendGem(1));
		Assert.Contains(Localization.Get("NoGem"), Host.Show());
		Assert.False(Gm.SpendKey(1));
		Ch.AddKey(1);
		Assert.True(Gm.SpendKey(1));
		Assert.Equal(0, Ch.GetKey());
	}

	[Fact]
	public void TamperedGoldIsCaughtAsCheating()
	{
		Play.NewGame();
		// Writing the field directly must make GetHaveGold give 0, show the cheater message and
		// request quit within 60 frames.
		Gm.coinAmount = 99999;
		Assert.Equal(0, Gm.GetHaveGold());
		Assert.Contains("You are cheater!! gold", Host.Show());
		Host.Frames(60);
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void PotionHealsAndWhenEmptyTheBuyDialogSellsOneForTwoGems()
	{
		Play.NewGame();
		Play.Run();
		Ch.Hitted(30);
		// A new game starts with one potion: using it brings the label to "0" and health back to
		// full after the 30 damage.
		Play.Click("Character", "ClickHPPotion");
		Assert.Equal("0", Ch.hpPotionLabel.text);
		Assert.Equal(Ch.GetHPMax() + "/" + Ch.GetHPMax(), Hp);
		Play.Click("Character", "ClickHPPotion");
		// With no potion left the buy dialog opens and pauses time at scale 0; accepting resumes
		// at 1 and turns the 2 added gems into one potion, so a potion costs 2 gems.
		Assert.True(Gm.objBuyPotion.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Play.Click("GameManager", "CancelBuyPotion");
		Assert.False(Gm.objBuyPotion.activeSelf);
		Ch.AddGem(2);
		Play.Click("Character", "ClickHPPotion");
		Play.Click("GameManager", "AcceptBuyPotion");
		Assert.Equal(1f, Time.timeScale);
		Host.Frames(400);
		Assert.Equal(0, Ch.GetGem());
		Assert.Equal(1, Ch.GetHPPotion());
	}

	[Fact]
	public void BlockedHitLeavesHpAndShowsTheArtifact()
	{
		Play.NewGame();
		// The artifact is saved to the slot first, and the reload makes the scene read it;
		// chanceProtect 100 makes every hit a block.
		EncryptedPlayerPrefs.SetInt("Slot0_charArtifact1", 13);
		Play.Reload("MainScene");
		Gm.artifactAbility.chanceProtect = 100;
		Ch.Hitted(1000);
		Assert.Equal(CharacterManager.CharState.IDLE, Ch.GetState());
		Assert.Equal("100/100", Hp);
		Assert.True(Gm.objEffectArtifact1.activeSelf);
	}

	[Fact]
	public void DeathShowsGameOverAndRetryReloads()
	{
		Play.NewGame();
		Play.Run();
		Ch.Hitted(100000);
		Assert.Equal(CharacterManager.CharState.DEAD, Ch.GetState());
		Assert.Equal(GameManager.GameState.GAMEOVER, Gm.GetState());
		Assert.True(Gm.objGameover.activeSelf);
		Assert.True(Gm.objGameover.transform.FindChild("WatchButton").gameObject.activeSelf);
		// The first Retry is ignored; after the 51 frames of the game-over clip the shop tip
		// shows.
		Play.Click("GameManager", "Retry"); // ignored while the game-over clip plays
		Host.Frames(51);
		Assert.True(Gm.objTipShop.activeSelf); // the clip's end shows the shop tip
		Play.Click("GameManager", "DeactiveTutorialShop");
		Assert.True(Gm.objShop.activeSelf);
		Play.Click("GameManager", "CloseShop");
		// Turning the panel off and on replays the clip, and this time no shop tip appears, so the
		// tip comes only with the first game over.
		Gm.objGameover.SetActive(false);
		Gm.objGameover.SetActive(true);
		Host.Frames(51);
		Assert.False(Gm.objTipShop.activeSelf);
		GameManager old = Gm;
		// This Retry reloads the scene: within 2 frames there is a new GameManager and health is
		// full again.
		Play.Click("GameManager", "Retry");
		Host.Frames(2);
		Assert.NotSame(old, Gm);
		Assert.Equal("100/100", Hp);
	}

	// The first game over: its shop tip opens the shop, where a tip closed sets PLAY, with coins still falling.
	[Fact]
	public void GoldShownAtTheGameOverIsWhatRetryBringsBack()
	{
		Play.NewGame();
		Play.Run();
		Gm.DropCoin(500, new Vector3(0f, -155f, 0f));
		Host.Frames(400);
		// NewGame marked this tip as seen; clearing it lets the special-item tip appear in the
		// shop.
		Gm.tutorialTipSpecial = 0;
		Gm.PickupSpecailItem(0, new Vector3(0f, -155f, 0f)); // lands in the shop, its tip first seen there
		Gm.DropCoin(300, new Vector3(0f, -100f, 0f)); // still falling after that
		Ch.Hitted(100000);
		Host.Frames(60);
		Play.Click("GameManager", "DeactiveTutorialShop");
		Host.Frames(150);
		Assert.True(Gm.objTipSpecial.activeSelf);
		Play.Click("GameManager", "DeactiveTutorialTipSpecial");
		Host.Frames(400);
		Play.Click("GameManager", "CloseShop");
		string shown = Gm.coinLabel.text;
		Assert.NotEqual("0 G", shown);
		// The label must match the gold saved in the slot, and Retry must bring back that same
		// label.
		Assert.Equal(string.Format("{0:#,###} G", EncryptedPlayerPrefs.GetLong("Slot0_gold")), shown);
		Play.Click("GameManager", "Retry");
		Host.Frames(2);
		Assert.Equal(shown, Gm.coinLabel.text);
	}

	[Fact]
	public void RebirthCostsGemsFromItsTableAndRestarts()
	{
		Play.NewGame();
		Play.Run();
		Ch.Hitted(100000);
		Play.Click("GameManager", "ClickRebirth");
		// Rebirth costs 20 gems. With 25 gems it leaves 5, and after 410 frames the scene reloads
		// with the rebirth count at 1 and the ability rate at 1.2.
		Assert.Equal("20", Play.Text(Gm.objRebirth.transform.Find("Gem/Label").gameObject));
		Play.Click("GameManager", "CancelRebirth");
		Assert.False(Gm.objRebirth.activeSelf);
		Ch.AddGem(25);
		Play.Click("GameManager", "ClickRebirth");
		Play.Click("GameManager", "Rebirth");
		Assert.Equal(5, Ch.GetGem());
		Assert.False(Gm.objGameover.activeSelf);
		Assert.NotEqual(CharacterManager.CharState.DEAD, Ch.GetState());
		GameManager old = Gm;
		Host.Frames(410);
		Assert.NotSame(old, Gm);
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("Slot0_RebirthCount"));
		Assert.Equal(5, Ch.GetGem());
		Assert.Equal(1.2f, Gm.GetRateRebirthAbility());
	}

	[Fact]
	public void KeeponEndsTheEndlessBreak()
	{
		Play.NewGame("SelectKnight", "EndlessNewGame");
		Play.Run();
		// Opening the endless break and pressing Keepon must close it and return to PLAY with
		// scrolling on.
		Gm.ActiveBreakTime();
		Play.Click("GameManager", "Keepon");
		Assert.False(Gm.objBreaktime.activeSelf);
		Assert.Equal(GameManager.GameState.PLAY, Gm.GetState());
		Assert.True(Gm.IsScroll());
	}

	[Fact]
	public void SpecialItemsTakeEffectAndClearTheIcon()
	{
		Play.NewGame();
		Play.Run();
		MonsterManager m = Play.Spawn(300f, 9);
		// item3 damages the far monster and item5 heals 30 lost health to full; pressing S uses
		// the held item, which must clear its icon.
		Gm.SetSpecialItem("item3");
		Assert.NotNull(Gm.textureSpecailItem.mainTexture);
		Host.PressKey(KeyCode.S);
		Host.Frame();
		Assert.Null(Gm.textureSpecailItem.mainTexture);
		Assert.True(Play.Bar(m) < 1f);
		Ch.Hitted(30);
		Gm.SetSpecialItem("item5");
		Host.PressKey(KeyCode.S);
		Host.Frame();
		Assert.Equal(Ch.GetHPMax() + "/" + Ch.GetHPMax(), Hp);
	}

	[Fact]
	public void DroppedGemFliesToTheCounter()
	{
		Play.NewGame();
		Gm.DropGem(1, new Vector3(0f, -155f, 0f));
		GameObject gem = GameObject.Find("Gem(Clone)");
		Host.Frames(500);
		// After 500 frames the gem must be within 5 units of the gem counter, counted once, and
		// gone from the pool listing.
		Assert.True(Vector3.Distance(gem.transform.position, GameObject.Find("Gem").transform.position) < 5f);
		Assert.Equal(1, Ch.GetGem());
		Assert.Equal("1", Ch.gemLabel.text);
		Assert.DoesNotContain("Gem(Clone)", Host.Show("ObjectPool"));
	}

	GameObject Horn()
	{
		// The horn shot appears one unit right of the origin; the clone is then found by its name.
		Gm.PickupHornshot(new Vector3(1f, 0f, 0f));
		return GameObject.Find("Hornshot(Clone)");
	}

	// A collider with that tag meets the horn shot for a frame.
	static void Hit(GameObject horn, string tag)
	{
		// A tagged collider placed on the horn shot for one frame sets off the trigger, and it is
		// destroyed afterwards so later hits start clean.
		GameObject by = new GameObject(tag);
		by.tag = tag;
		by.AddComponent<Collider>().size = 1f;
		by.transform.position = horn.transform.position;
		Host.Frame();
		UnityEngine.Object.Destroy(by);
	}

	[Fact]
	public void HornShotHurtsTheCharacterOrBreaks()
	{
		Play.NewGame();
		Play.Run();
		GameObject horn = Horn();
		// A sword breaks the horn shot at once and shows FX_Attack, a laser also breaks it at
		// once, and it takes three fireballs: after two it is still active.
		Hit(horn, "sword");
		Assert.False(horn.activeSelf);
		Assert.Contains("FX_Attack", Host.Show("FxManager"));
		horn = Horn();
		Hit(horn, "Fireball");
		Hit(horn, "Fireball");
		Assert.True(horn.activeSelf);
		Hit(horn, "Fireball");
		Assert.False(horn.activeSelf);
		horn = Horn();
		Hit(horn, "laser");
		Assert.False(horn.activeSelf);
		// Placed 50 units right of the character, the horn shot must be gone after one frame and
		// health must have dropped.
		Gm.PickupHornshot(Ch.transform.position + new Vector3(50f, 0f, 0f));
		horn = GameObject.Find("Hornshot(Clone)");
		Host.Frame();
		Assert.False(horn.activeSelf);
		Assert.NotEqual("100/100", Hp);
	}

	[Fact]
	public void CalledBossShootsHornShotsThatHitTheCharacter()
	{
		Play.NewGame();
		Play.Run();
		// Argument 1 selects the boss; the log captured while 600 frames run must contain the
		// character's trigger entry.
		Play.Click("GameManager", "ClickCallBoss", 1);
		Assert.Contains("OnTrigger Enter - char", ServiceTests.Logged(() => Host.Frames(600)));
	}

	[Fact]
	public void MeteorsAndBombsHitTheMonstersTheyMeet()
	{
		Play.NewGame();
		Play.Run();
		// Each item is used against a monster at the character and must raise the kill count
		// within 30 frames; the item name is the failure message.
		foreach (string item in new[] { "item2", "item6" }) {
			Play.Spawn(-1f);
			int kills = Gm.resultData.killTotal;
			Gm.SetSpecialItem(item);
			Host.PressKey(KeyCode.S);
			Host.Frames(30);
			Assert.True(Gm.resultData.killTotal > kills, item);
		}
		Host.Frames(100);
		// After 100 more frames no bomb may remain in the pool listing.
		Assert.DoesNotContain("Bomb(Clone)", Host.Show("ObjectPool"));
	}

	[Fact]
	public void SorceressFireballsBreakTheHornShotOfABossOnItsWay()
	{
		Play.NewGame("SelectSorcerer");
		Play.Run();
		Play.Click("GameManager", "AutoCheck");
		Play.Click("GameManager", "ClickCallBoss", 1);
		// Within 60 frames the boss has shot, but over the next 150 frames the sorceress's auto
		// attack must break the horn shot before it reaches the character.
		Host.Frames(60);
		Assert.Contains("Hornshot(Clone)", Host.Show("ObjectPool"));
		Assert.DoesNotContain("OnTrigger Enter - char", ServiceTests.Logged(() => Host.Frames(150)));
		Assert.DoesNotContain("Hornshot(Clone)", Host.Show("ObjectPool"));
	}

	[Fact]
	public void AutoAttackKillsTheCalledBossAndTheStageIsCleared()
	{
		Play.NewGame();
		Play.Run();
		Play.Click("GameManager", "AutoCheck");
		Play.Click("GameManager", "ClickCallBoss", 1);
		Host.Frames(1200);
		Assert.True(Gm.objClearPanel.activeSelf);
		Assert.Equal(GameManager.GameState.CLEAR, Gm.GetState());
	}

	[Fact]
	public void ContinueLoadsTheSlotsGoldGemsAndItems()
	{
		Play.NewGame();
		// Gold, gems and armour are saved to slot 1, and continuing that slot through the map must
		// bring all three back.
		Gm.AddGold(1234);
		Ch.AddGem(7);
		Ch.armor = 2100;
		Ch.SaveItemAll();
		Play.Click("GameManager", "GotoMainMenu");
		Host.Frames(2);
		Play.Menu("ClickStart", "SelectedSlot1", "ActiveSelectMap", "SelectStage1");
		Host.Frames(3);
		Assert.Equal("MainScene", Host.CurrentScene);
		Assert.Equal("1,234 G", Gm.coinLabel.text);
		Assert.Equal(7, Ch.GetGem());
		Assert.Equal(2100, Ch.armor);
	}
}
