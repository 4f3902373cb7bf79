/*
 * Buys stat levels, items, enchants, potions and monster levels in the shop and checks the gold,
 * gems, labels and slot 0 preferences they change. Prices are read from GameManager's tables
 * (charArray, FindItem and monsterArray) rather than written out. The helpers wrap ShopManager
 * clicks, read a label under a panel by path, and count how often a text appears in Host.Show's
 * dump.
 */
using UnityEngine;
using Xunit;

// The shop and the artifacts. The in-app prices are in ServiceTests.
public class ShopTests
{
	GameManager Gm { get { return GameManager.Instance; } }
	CharacterManager Ch { get { return CharacterManager.Instance; } }

	// the most HP that the HP label shows
	string HpMax { get { return Ch.hpLabel.text.Split('/')[1]; } }

	static void Shop(string method, object arg = null)
	{
		Play.Click("ShopManager", method, arg);
	}

	static string Label(GameObject panel, string path)
	{
		return Play.Text(panel.transform.Find(path).gameObject);
	}

	static int Count(string text)
	{
		// Splitting on the text gives one more piece than there are matches. For example, two
		// matches give three pieces, so the count is pieces minus one.
		return Host.Show().Split(text).Length - 1;
	}

	[Fact]
	public void ShopRaisesStatsSellsItemsEnchantsPotionsAndMonsters()
	{
		Play.NewGame();
		Play.Click("GameManager", "OpenShop");
		Assert.Equal(GameManager.GameState.SHOP, Gm.GetState());
		Gm.AddGold(10000);
		// The first endurance level costs charArray[1].hpMoney and lifts the shown HP maximum to
		// 121. It also puts the next price, charArray[2].hpMoney, on the button.
		Shop("UpEnd");
		Assert.Equal(10000 - Gm.charArray[1].hpMoney, Gm.GetHaveGold());
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("Slot0_end"));
		Assert.Equal("121", HpMax);
		Assert.Equal("Lv.1", Label(Gm.objCharPanel, "hpLabel/Level"));
		Assert.Equal(Gm.charArray[2].hpMoney + " G", Label(Gm.objCharPanel, "hpLabel/Button/Label"));

		Shop("ClickItemTab");
		Assert.True(Gm.objItemPanel.activeSelf && !Gm.objCharPanel.activeSelf);
		Shop("SelectedItemUpdate", "armor");
		// Armor item 1 is item id 2100. Buying it raises the maximum HP from 121 to 136.
		Shop("SelectItem", 1);
		long gold = Gm.GetHaveGold();
		Shop("BuyItem");
		Assert.Equal(gold - Gm.FindItem(2100).price, Gm.GetHaveGold());
		Assert.Equal(2100, EncryptedPlayerPrefs.GetInt("Slot0_armor"));
		Assert.Equal("136", HpMax);
		Ch.AddGem(100);
		// One enchant costs 5 gems (100 to 95) and adds 1 HP (136 to 137).
		Shop("EnchantItem");
		Assert.Equal(95, Ch.GetGem());
		Assert.Equal("Cloth Armor +1", Label(Gm.objItemPanel, "UpgradeItemLabel"));
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("Slot0_enchant_armor"));
		Assert.Equal("137", HpMax);

		Shop("ClickPotionTab");
		int potions = Ch.GetHPPotion();
		Shop("BuyHPPotion");
		Assert.Equal(potions + 1, Ch.GetHPPotion());
		Assert.Equal("x" + (potions + 1), Label(Gm.objPotionPanel, "hpLabel/Count"));

		Shop("ClickMonsterTab");
		Assert.Contains("\"" + Gm.monsterArray[1].up_money + " G\"", Host.Show("objMonsterTab"));
		gold = Gm.GetHaveGold();
		int lv = Gm.GetMonsterLevel();
		// The level-up for monster 1001 costs monsterArray[1].up_money, and its button is hidden
		// after use.
		Play.Click("GameManager", "UpMonster", 1001);
		Assert.Equal(gold - Gm.monsterArray[1].up_money, Gm.GetHaveGold());
		Assert.Equal(lv + 1, EncryptedPlayerPrefs.GetInt("Slot0_monLv"));
		Assert.False(Gm.objMonsterTab.transform.Find("1001/UpButton").gameObject.activeSelf);
		// The coin label groups thousands, so 9650 shows as 9,650 G.
		Assert.Equal(string.Format("{0:#,###} G", Gm.GetHaveGold()), Gm.coinLabel.text);
		Play.Click("GameManager", "CloseShop");
		Assert.False(Gm.objShop.activeSelf);

		// all of it is kept: the next load shows the same HP
		Play.Reload("MainScene");
		Assert.Equal("137", HpMax);
	}

	[Fact]
	public void WithoutGoldOrAtTheLastLevelNothingIsBought()
	{
		Play.NewGame();
		Play.Click("GameManager", "OpenShop");
		Shop("UpStr");
		Shop("ClickItemTab");
		Shop("SelectItem", 2);
		Shop("BuyItem");
		// With no gold, both the strength level-up and the buy show NoGold, twice in all. The
		// level stays 0 and the weapon stays 2000.
		Assert.Equal(2, Count(Localization.Get("NoGold")));
		Assert.Equal(0, Ch.strLevel);
		Assert.Equal(2000, Ch.weapon);
		int top = Gm.charArray.Length - 1;
		// At the last index of charArray no further level is bought, even with a million gold, and
		// no gold is taken.
		Ch.strLevel = top;
		Gm.AddGold(1000000);
		Shop("UpStr");
		Assert.Equal(top, Ch.strLevel);
		Assert.Equal(1000000, Gm.GetHaveGold());
	}

	[Fact]
	public void ArtifactDropShowsThePopupAndLevelsUpToTen()
	{
		Play.NewGame();
		Play.Run();
		Gm.GetArtifactForEndless();
		Assert.Equal(1, Gm.GetArtifactCount());
		Assert.Contains(Localization.Get("GetArtifact"), Host.Show());
		// The popup is off at 160 frames and on again at 170, so it comes back up in between.
		Host.Frames(160);
		Assert.False(Gm.objArtifact.activeSelf);
		Host.Frames(10);
		Assert.True(Gm.objArtifact.activeSelf);
		Play.Click("GameManager", "DisableArtifact");
		Assert.False(Gm.objArtifact.activeSelf);
		Assert.Equal(GameManager.GameState.PLAY, Gm.GetState());

		Gm.GetArtifact();
		Assert.Equal(2, Gm.GetArtifactCount());
		// Upgrades the skull ring to 10, then once more. The level and the saved value stay at 10,
		// and the no-more-upgrade message shows exactly once.
		while (Gm.artifactLevel.SkullRingLevel < 10) {
			Gm.UpgradeArtifact(1);
		}
		Gm.UpgradeArtifact(1);
		Assert.Equal(10, Gm.artifactLevel.SkullRingLevel);
		Assert.Equal(10, EncryptedPlayerPrefs.GetInt("Slot0_SkullRingLevel"));
		Host.Frames(280);
		Assert.Contains(Localization.Get("UpgradeArtifactMsg"), Host.Show());
		Assert.Equal(1, Count(Localization.Get("NoMoreUpgradeArtifact")));
	}

	[Fact]
	public void OnlyOwnedArtifactsAreEquippedSavedAndApplied()
	{
		Play.NewGame();
		Play.Click("GameManager", "ClickSecretSpot");
		Assert.False(Gm.HaveSkyArtifact());
		Gm.GetArtifact();
		Play.Click("GameManager", "ClickSecretSpot");
		Assert.True(Gm.HaveSkyArtifact());
		int n = 1;
		// n is the first owned artifact counting from 1.
		while (Gm.GetArtifactState(n) == 0) {
			n++;
		}
		GameManager.ArtifactAbility before = Gm.artifactAbility;
		Play.Click("GameManager", "OpenArtifactInven");
		Assert.True(ArtifactEquipManager.Instance.IsOpened());
		// n % 20 + 1 picks another number from 1 to 20 (20 wraps to 1). Only n ends up equipped:
		// the first saved slot holds n and the second stays 0.
		Play.Click("ArtifactEquipManager", "SelectArtifact", n % 20 + 1);
		Play.Click("ArtifactEquipManager", "SelectArtifact", n);
		Play.Click("GameManager", "CloseArtifactInven");
		Assert.False(Gm.objArtifactPanel.activeSelf);
		Assert.Equal(n, EncryptedPlayerPrefs.GetInt("Slot0_charArtifact1"));
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("Slot0_charArtifact2"));
		Assert.NotEqual(before, Gm.artifactAbility);
		// Artifact n's texture is artifactTexture[n - 1], because the array is zero-based while
		// artifact numbers start at 1.
		Assert.Same(Gm.artifactTexture[n - 1], GameObject.Find("Artifact").transform.Find("1").GetComponent<UITexture>().mainTexture);
	}
}
