/*
 * Checks tutorial tips, artifact abilities, hidden artifacts and the endless dragon drop in a
 * running stage. Near places a pooled object just right of the character so that the next frame
 * meets it. Once fires an event twice: the tip must pause the game at timeScale 0, return it to 1
 * when closed, and not show again. GoldTip and Equip drive the shop-tip and artifact-inventory
 * buttons, and Mana reads the current mana from its label.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Tips at their events, artifact abilities, hidden artifacts, the endless dragon.
public class TipArtifactTests
{
	GameManager Gm { get { return GameManager.Instance; } }
	CharacterManager Ch { get { return CharacterManager.Instance; } }

	// A scenery object (or a chest) just right of the character, as PickupDeco sets one.
	void Near(ObjectPool<GameObject> pool)
	{
		GameObject go = pool.pop();
		go.transform.localPosition = new Vector3(1f, -155f, 0f);
		go.SetActive(true);
		// SendMessage calls UpdateSpeed on whichever component has it, so one helper serves both
		// the deco and treasure pools.
		go.SendMessage("UpdateSpeed");
		Host.Frame();
	}

	// The event shows the tip and pauses; closed, the same event shows it no more.
	void Once(Action happen, GameObject tip, string close)
	{
		happen();
		Assert.True(tip.activeSelf, tip.name);
		Assert.Equal(0f, Time.timeScale);
		Play.Click("GameManager", close);
		Assert.Equal(1f, Time.timeScale);
		happen();
		Assert.False(tip.activeSelf, tip.name);
	}

	[Fact]
	public void EachTipShowsOnceAtItsEvent()
	{
		// tips: true starts the game with the tutorial tips still to be shown.
		Play.NewGame(tips: true);
		Play.Run();
		Once(() => Near(Gm.decoPool), Gm.objTipDeco, "DeactiveTutorialDeco");
		Once(() => Near(Gm.treasurePool), Gm.objTipChest, "DeactiveTutorialTipChest");
		Once(() => Gm.ActiveAngel(), Gm.objTipAngel, "DeactiveTutorialTipAngel");
		Once(() => Play.Click("GameManager", "SetSpecialItem", "item1"), Gm.objTipSpecial, "DeactiveTutorialTipSpecial");
		Gm.artifactAbility.kockbackRate = 90;
		Once(() => Play.Spawn(300f, 9).Damage(1, false), Gm.objTipAir, "DeactiveTutorialTipAir");
		// Sixty damage brings up the potion tip. Accepting it leaves 0 potions and saves
		// tutorialTipPotion as 1.
		Ch.Hitted(60);
		Assert.True(Gm.objTipPotion.activeSelf);
		Play.Click("GameManager", "AcceptTutorialPotion");
		Assert.Equal(0, Ch.GetHPPotion());
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("tutorialTipPotion"));
	}

	// The play scene opened on a slot with gold enough shows the shop tip: accepted, then the shop closed, GO starts a run that plays.
	void GoldTip(GameObject tip, string accept, int tab)
	{
		Assert.True(tip.activeSelf, tip.name);
		Play.Click("GameManager", accept);
		// Accepting opens the shop at the tip's tab: 0 for the character tip, 1 for the item tip.
		Assert.Equal(tab, ShopManager.Instance.GetTabType());
		Play.Click("GameManager", "CloseShop");
		Play.Run();
		// Gold collected during play and a pause afterwards must not bring the item tip back.
		Gm.DropCoin(100, new Vector3(0f, -210f, 0f));
		Host.Frame(); // the coin lands
		Host.PressKey(KeyCode.Escape);
		Host.Frames(2);
		Assert.True(Gm.objPause.activeSelf);
		Assert.False(Gm.objItemUp.activeSelf);
		Play.Click("GameManager", "DisablePause");
	}

	[Fact]
	public void GoldTipsComeUpWhenThePlaySceneOpensBeforeGo()
	{
		Play.NewGame(tips: true);
		// 100000 gold is enough for both tips. The character tip shows on the first load, the item
		// tip on the second, and neither on the third.
		EncryptedPlayerPrefs.SetLong("Slot0_gold", 100000);
		Play.Reload("MainScene");
		GoldTip(Gm.objCharacterUp, "AcceptTutorialCharacter", 0);
		Play.Reload("MainScene");
		GoldTip(Gm.objItemUp, "AcceptTutorialItem", 1);
		Play.Reload("MainScene");
		Assert.False(Gm.objCharacterUp.activeSelf || Gm.objItemUp.activeSelf);
	}

	// Puts on (or takes off) artifacts from the inventory.
	void Equip(params int[] ns)
	{
		Play.Click("GameManager", "OpenArtifactInven");
		foreach (int n in ns) {
			Play.Click("ArtifactEquipManager", "SelectArtifact", n);
		}
		Play.Click("GameManager", "CloseArtifactInven");
	}

	int Mana()
	{
		// Takes the part before the slash, the current mana.
		return int.Parse(Ch.manaLabel.text.Split('/')[0]);
	}

	[Fact]
	public void EquippedAbilitiesTakeEffectAndFlashTheirSlot()
	{
		Play.NewGame();
		// A 1 at position k (counting from 1) means artifact k is owned. Here 11 to 16 and 20 are
		// owned, which covers every number equipped below.
		EncryptedPlayerPrefs.SetString("Slot0_artifact", "00000000001111110001");
		Play.Reload("MainScene");
		Play.Run();
		Gm.tutorialTipAbility = 0;
		Equip(11, 16, 15);
		// Chances of 100 make each proc certain, so the hit, the V skill and the frames after it
		// show every effect.
		Gm.artifactAbility.chanceManaRecover = Gm.artifactAbility.chanceHPRecover = Gm.artifactAbility.chanceAddSkill = 100;
		Ch.Hitted(40);
		Host.PressKey(KeyCode.V);
		Host.Frame();
		// With the added-skill chance, the V skill casts two fireballs.
		Assert.Equal(2, Regex.Matches(Host.Show(), @"Fireball\(Clone\)").Count);
		Assert.True(Gm.objEffectArtifact3.activeSelf);
		Assert.True(Gm.objTipAbility.activeSelf);
		Play.Click("GameManager", "DeactiveTutorialTipAbility");
		string hp = Ch.hpLabel.text;
		int mana = Mana();
		Host.Frames(51);
		Assert.NotEqual(hp, Ch.hpLabel.text);
		Assert.True(Mana() >= mana + 10); // the slow refill gives 2 a second
		Assert.True(Gm.objEffectArtifact1.activeSelf && Gm.objEffectArtifact2.activeSelf);

		// Clicking 11, 16 and 15 again takes them off, while 20 and 14 go on.
		Equip(11, 16, 15, 20, 14);
		Host.Frames(60);
		Gm.artifactAbility.chanceExplosion = 100;
		// Clears the stage so that only the three spawns below can be hit.
		foreach (MonsterManager m in Gm.stagePool.GetComponentsInChildren<MonsterManager>()) {
			m.DeactiveMonster();
		}
		Play.Spawn(300f, 9);
		Play.Spawn(345f, 9);
		MonsterManager far = Play.Spawn(402f, 9); // past the skill's reach, in the explosion's even when one is knocked up
		Play.Click("GameManager", "LeftSkillButtonDown");
		// Health lost by the far monster shows that the explosion reached beyond the skill.
		Assert.True(Play.Bar(far) < 1f);
		Assert.True(Gm.objEffectArtifact1.activeSelf);
		Play.Click("GameManager", "LeftSkillButtonUp");
		Gm.artifactAbility.chanceAirSkill = 100;
		Gm.artifactAbility.kockbackRate = 90;
		Play.Spawn(300f, 9).Damage(1, false);
		Assert.True(Gm.hitLabel.gameObject.activeSelf);
		Assert.True(Gm.objEffectArtifact2.activeSelf);
	}

	[Fact]
	public void HiddenArtifactsAreSetAtTheirEvents()
	{
		Play.NewGame();
		Play.Run();
		Gm.GetArtifact();
		Play.Click("Character", "ClickHPPotion");
		Assert.True(Gm.HavePotionArtifact());
		Ch.Hitted(100000);
		Assert.True(Gm.HaveDeathArtifact());
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("Slot0_HaveDeathArtifact"));
	}

	[Fact]
	public void DragonKilledInEndlessDropsAnArtifact()
	{
		Play.NewGame("SelectKnight", "EndlessNewGame");
		Play.Run();
		// Killing monster kind 58 drops no artifact. Kind 59 drops the dragon artifact, whose
		// popup is up 170 frames later.
		Play.Spawn(300f, 58).Damage(100000, false);
		Assert.Equal(0, Gm.GetArtifactCount());
		Play.Spawn(300f, 59).Damage(100000, false);
		Assert.Equal(1, Gm.GetDragonArtifactCount());
		Assert.Contains(Localization.Get("GetArtifact"), Host.Show());
		Host.Frames(170);
		Assert.True(Gm.objArtifact.activeSelf);
	}
}
