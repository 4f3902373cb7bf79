// What each scene holds, standing in for the absent scene files: the objects, which start shown,
// the prefabs, the data tables and the wiring a scene file would hold.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// This must run before the first Host.LoadScene, which looks up a scene's builder by name and
	/// logs an error for a name that was never registered.
	/// </summary>
	public static void Register()
	{
		Host.RegisterScene("MenuScene", BuildMenu);
		Host.RegisterScene("MainScene", BuildMain);
	}

	// The buttons each scene file wires: an object, then its methods (a trailing * stands for the rest of a name).
	static readonly Dictionary<string, string[]> buttons = new Dictionary<string, string[]> {
		{ "MenuScene", new[] {
			"MainMenuManager ClickStart SelectedSlot1 SelectedSlot2 SelectedSlot3 SelectKnight SelectSorcerer SelectStage* NewGame " +
			"ActiveSelectMap ActiveDeleteConfirm DeleteCharacter ActiveSelectMode StoryNewGame EndlessNewGame OpenOption CloseOption " +
			"ClickCredit OnClick ClickExit CancelExit AcceptExit OpenGooglePlay ClickRanking ClickAchivement CloseGooglePlay OpenCloud " +
			"ActiveSaveCloudDialog AcceptSaveCloud LoadFromCloud OpenNanoo MoreGames ClickShare SelectSimplified SelectTraditional",
			"OptionManager ClickWeather ClickMusic ClickSound ClickVibrate ClickButton ChangeOption" } },
		{ "MainScene", new[] {
			"OptionManager ClickWeather ClickMusic ClickSound ClickVibrate ClickButton ChangeOption",
			"Character OnPressGo ClickHPPotion ClickManaPotion",
			"GameManager AutoCheck LeftSkillButtonDown LeftSkillButtonUp OpenShop CloseShop UpMonster ClickCallBoss NextStage OnClick " +
			"ActivePause DisablePause OpenOption CloseOption OpenArtifactInven CloseArtifactInven DisableArtifact ClickSecretSpot Retry " +
			"GotoMainMenu Keepon ClickRebirth Rebirth CancelRebirth AcceptBuyPotion CancelBuyPotion ClickVideoForGem ClickVideoForGold " +
			"ClickOfferwall1 ClickOfferwall2 ShareFacebook ShareTwitter DeactiveShare AcceptTutorial* CancelTutorial* DeactiveTutorial*",
			"ShopManager ClickCharTab ClickItemTab ClickPotionTab ClickGemTab ClickMonsterTab UpStr UpDex UpInt UpEnd SelectedItemUpdate " +
			"SelectItem BuyItem EnchantItem BuyHPPotion BuyManaPotion",
			"ArtifactEquipManager SelectArtifact",
			"GemTabManager BuyInapp1 BuyInapp2 BuyInapp3 BuyInapp4 BuyInapp5" } },
	};

	/// <summary>
	/// Only the current scene's list counts, and with no scene loaded the result is false. A word
	/// ending in * matches by prefix, so SelectStage* accepts SelectStage2 and also SelectStage
	/// itself.
	/// </summary>
	public static bool IsButton(string obj, string method)
	{
		string[] lines;
		if (Host.CurrentScene == null || !buttons.TryGetValue(Host.CurrentScene, out lines)) return false;
		foreach (string line in lines) {
			string[] w = line.Split(' ');
			// The w[0] == obj test in the loop condition skips the lines of other objects without
			// scanning their methods.
			for (int i = 1; w[0] == obj && i < w.Length; i++) {
				if (w[i] == method || (w[i].EndsWith("*") && method.StartsWith(w[i].TrimEnd('*')))) return true;
			}
		}
		return false;
	}

	// An inactive root object holding T, so that fields can be set before Awake.
	static T Root<T>(string name) where T : Component
	{
		GameObject go = new GameObject(name);
		// Awake comes later, from Host.ActiveChanged, when Activate switches this root on.
		go.SetActive(false);
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Moves child under parent and sets the child's own active flag. A child marked shown still
	/// stays hidden while its parent is inactive, because activity is taken through the hierarchy.
	/// </summary>
	static void Under(GameObject child, GameObject parent, bool shown = true)
	{
		child.transform.parent = parent.transform;
		child.SetActive(shown);
	}

	/// <summary>
	/// Moves a component's object without changing whether it is shown.
	/// </summary>
	static void Under(Component child, GameObject parent)
	{
		child.transform.parent = parent.transform;
	}

	static void Fonts(Action<Font, Font, Font, Font, Font, Font> set)
	{
		set(new Font("KoreanFont"), new Font("EnglishFont"), new Font("JapaneseFont"), new Font("ChineseFont"), new Font("RussianFont"), new Font("CommonFont"));
	}

	/// <summary>
	/// Each root is switched on in argument order, so the Awake calls of their scripts run in that
	/// order; Start follows on the next Host.Frame.
	/// </summary>
	static void Activate(params Component[] all)
	{
		foreach (Component c in all) {
			c.gameObject.SetActive(true);
		}
	}

	static void BuildMenu()
	{
		MainMenuManager mm = Root<MainMenuManager>("MainMenuManager");
		mm.itemDB = Resources.Load<TextAsset>("data/item");
		Fonts((kr, en, ja, ch, ru, common) => { mm.krFont = kr; mm.enFont = en; mm.jaFont = ja; mm.chFont = ch; mm.ruFont = ru; mm.commonFont = common; });
		// Fields left unset come from Host.Fill as a child named after the field, and a GameObject
		// one starts hidden, so these are switched on to be seen.
		mm.objMenu.SetActive(true);
		mm.objMap1.SetActive(true);
		mm.objMap2.SetActive(true);
		// The option window is marked shown but stays unseen until the hidden option panel it now
		// sits under is turned on.
		Under(mm.objOptionWindow, mm.objOptionPanel);
		Under(mm.objSlot1, mm.objSlotPanel);
		Under(mm.objSlot2, mm.objSlotPanel);
		Under(mm.objSlot3, mm.objSlotPanel);
		Under(mm.objPlayMenu, mm.objSlotMenuPanel);
		// The delete menu starts hidden beside the shown play menu.
		Under(mm.objDeleteMenu, mm.objSlotMenuPanel, false);
		Under(mm.objKnight, mm.objCharacterPanel);
		Under(mm.objSorceress, mm.objCharacterPanel);
		// Both pairs of fields now name the same dialog objects, so showing or hiding through
		// either field acts on one dialog.
		mm.exitGame = mm.objDialogExit;
		mm.newGame = mm.objDialogNew;
		mm.labelErrorLock.gameObject.SetActive(false);
		mm.labelErrorEndless.gameObject.SetActive(false);
		mm.labelErrorCheat.gameObject.SetActive(false);
		mm.labelMessage.gameObject.SetActive(false);

		OptionManager om = Root<OptionManager>("OptionManager");
		om.objOptionPanel = mm.objOptionPanel;
		Activate(mm, om, Root<SoundManager>("SoundManager"), Root<SocialManager>("SocialManager"),
			Root<CloudManager>("CloudManager"), Root<AdmobManager>("AdmobManager"));
		// TnkAd.Plugin sends its results through GameObject.Find to the object whose name it is
		// given.
		Activate(Root<TnkAdHandler>("testhandler"));
	}

	// An inactive prefab named as the scripts match its clones ("Monster(Clone)"), holding T.
	static GameObject Prefab(string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		// Components are added in the order given; Host.Copy gives a clone the same types in the
		// same order.
		foreach (Type t in components) {
			go.AddComponent(t);
		}
		return go;
	}

	// A trigger collider of that size (see the stand-in's trigger rule), and the object's tag.
	static GameObject Trigger(GameObject go, float size, string tag = "Untagged")
	{
		// Two triggers touch when their centres are closer than the sum of their sizes: a Monster
		// (64) and the Character (64) meet below 128 units, and a Bomb (150) and a Monster below
		// 214.
		go.AddComponent<Collider>().size = size;
		go.tag = tag;
		return go;
	}

	static void BuildMain()
	{
		GameManager gm = Root<GameManager>("GameManager");
		gm.monDB = Resources.Load<TextAsset>("data/monster");
		gm.itemDB = Resources.Load<TextAsset>("data/item");
		gm.characterDB = Resources.Load<TextAsset>("data/character");
		Fonts((kr, en, ja, ch, ru, common) => { gm.krFont = kr; gm.enFont = en; gm.jaFont = ja; gm.chFont = ch; gm.ruFont = ru; gm.commonFont = common; });

		// Host.Fill makes the pools as hidden children of the GameManager; they are destroyed and
		// replaced by separate root objects, so pooled objects do not sit under the manager.
		Destroy(gm.stagePool);
		gm.stagePool = new GameObject("StagePool");
		Destroy(gm.objectPool);
		gm.objectPool = new GameObject("ObjectPool");

		Type rb = typeof(Rigidbody), rd = typeof(Renderer);
		gm.objDamage = Prefab("Damage", typeof(UILabel), rb);
		gm.objDeco = Prefab("Deco", typeof(DecoManager), rd);
		gm.objMonster = Trigger(Prefab("Monster", typeof(MonsterManager), rb, rd), 64f, "Monster");
		gm.objCoin = Prefab("Coin", typeof(CoinManager), typeof(UISprite), rb);
		gm.objGem = Prefab("Gem", typeof(GemManager), rb);
		gm.objKey = Prefab("Key", typeof(KeyManager), rb);
		gm.objPotion = Prefab("Potion", typeof(PotionManager), rb);
		gm.objManaPotion = Prefab("ManaPotion", typeof(ManaPotionManager), rb);
		gm.objTreasure = Prefab("Treasure", typeof(TreasureManager), rd);
		gm.objBonfire = Prefab("Bonfire", typeof(BonfireManager));
		gm.objFireball = Trigger(Prefab("Fireball", typeof(FireballManager), rb), 64f, "Fireball");
		gm.objBomb = Trigger(Prefab("Bomb", rb), 150f, "Bomb");
		gm.objBomb.GetComponent<Rigidbody>().useGravity = true; // the engine's default for a body
		gm.objMeteo = Trigger(Prefab("Meteo", rb), 850f, "Meteo"); // from where it falls, reaches the monsters on the ground
		gm.objHornshot = Trigger(Prefab("Hornshot", typeof(HornshotManager), rb), 20f);
		gm.objBossFire = Prefab("BossFire", rb);
		gm.objUsedKey = Prefab("UsedKey", rb);
		gm.objMessage = Prefab("Message", typeof(UIPanel), rb);
		gm.objMessage.transform.FindChild("Label").gameObject.AddComponent<UILabel>();
		gm.objFood = Prefab("Food", typeof(FoodManager));
		gm.objSpecial = Prefab("Special", typeof(SpecialItemManager), rd, rb);

		// The main UI: the HUD labels, the GO button and the shop button that holds labelShop.
		gm.objMainUI.SetActive(true);
		Under(gm.objGoButton, gm.objMainUI);
		GameObject shopButton = new GameObject("ShopButton");
		Under(shopButton, gm.objMainUI);
		Under(gm.labelShop, shopButton);
		// The boss button starts hidden, and labelBoss, placed inside it, is hidden with it.
		Under(gm.objBossButton, gm.objMainUI, false);
		Under(gm.labelBoss, gm.objBossButton);
		foreach (UILabel label in new UILabel[] { gm.coinLabel, gm.killLabel, gm.hitLabel, gm.labelScore, gm.labelHp, gm.labelMp,
			gm.labelArtifact, gm.labelProgress, gm.labelStage }) {
			Under(label, gm.objMainUI);
		}
		// The hit counter starts hidden, while the other HUD labels show.
		gm.hitLabel.gameObject.SetActive(false);
		foreach (UILabel label in new UILabel[] { gm.labelCharacter, gm.labelItem, gm.labelMonster, gm.labelPotion, gm.labelTooltip,
			gm.labelStr, gm.labelDex, gm.labelInt, gm.labelEnd, gm.labelHPPotion, gm.labelManaPotion, gm.labelArmor, gm.labelHelmet,
			gm.labelPatns, gm.labelShield, gm.labelWeapon, gm.labelShoes }) {
			Under(label, gm.objShop);
		}
		foreach (GameObject panel in new GameObject[] { gm.objCharPanel, gm.objChar2Panel, gm.objItemPanel, gm.objPotionPanel, gm.objGemPanel, gm.objMonsterTab }) {
			// Only the character panel starts shown, so the shop opens on that tab.
			Under(panel, gm.objShop, panel == gm.objCharPanel);
		}
		// The monster tab: a row a monster of the table, named by its id as ShopManager finds it, with its raise price.
		foreach (string line in gm.monDB.text.Split('\n')) {
			// Trim drops a trailing \r from CRLF lines. Rows with fewer than nine fields, such as
			// blank lines, are skipped, and in the remaining rows f[0] must parse as an int.
			string[] f = line.Trim().Split(',');
			if (f.Length < 9) continue;
			int id = int.Parse(f[0]);
			// Each row is the tab's child whose name is the id exactly as written in the table.
			Transform row = gm.objMonsterTab.transform.FindChild(f[0]);
			row.FindChild("Texture").gameObject.SetActive(false);
			// Column 8 is printed with group separators: 12500 becomes 12,500 G in an English
			// culture, and 0 gives just G, since #,### prints no digit for zero.
			row.FindChild("UpButton").FindChild("Label").GetComponent<UILabel>().text = string.Format("{0:#,###} G", int.Parse(f[8]));
			row.FindChild("UpButton").gameObject.SetActive(id > 1000); // the first monster comes from the start
			row.FindChild("Lock").gameObject.SetActive(id > 1001); // the next one is the first to raise
		}
		gm.objGameover.AddComponent<GameOverManager>();
		// Once GameOver becomes active, Host.ActiveChanged plays this 1 s clip, and after a second
		// of scaled time ActiveTutorialTipShop is sent to the object, so nothing fires while time
		// is stopped.
		gm.objGameover.AddComponent<Animation>().clip = new AnimationClip { length = 1f, endEvent = "ActiveTutorialTipShop" };
		// Renamed so that Host.Send and Host.Show find it by the name GameOver.
		gm.objGameover.name = "GameOver";
		Under(gm.objGameover, gm.objMainUI, false);
		gm.objBreaktime.name = "BreakTime";
		Under(gm.objBreaktime, gm.objMainUI, false);

		// A fresh hidden Angel with an Animation replaces the child that Host.Fill made for
		// objAngel.
		GameObject angel = new GameObject("Angel");
		angel.SetActive(false);
		angel.AddComponent<Animation>();
		angel.AddComponent<AngelManager>();
		Destroy(gm.objAngel);
		gm.objAngel = angel;
		// The Princess root is not switched on here, so its Awake and the heart's 2 s clip wait
		// until something shows it; the heart is marked shown so that it appears along with its
		// parent.
		PrincessManager princess = Root<PrincessManager>("Princess");
		princess.objHeart.AddComponent<HeartManager>();
		princess.objHeart.AddComponent<Animation>().clip = new AnimationClip { length = 2f, endEvent = "DisableHeart" };
		princess.objHeart.SetActive(true);
		Destroy(gm.objPrincess);
		gm.objPrincess = princess.gameObject;

		Transform weather = new GameObject("WeatherPanel").transform;
		weather.FindChild("Rainfall").gameObject.SetActive(false);
		weather.FindChild("Snowfall").gameObject.SetActive(false);

		CharacterManager character = Root<CharacterManager>("Character");
		character.transform.localPosition = new Vector3(0f, -155f, -3f);
		// The Character's trigger (64) follows the same distance rule as the monsters'.
		Trigger(character.gameObject, 64f, "Character");
		character.gemLabel.name = "Gem"; // the gem counter at the top of the main UI, where dropped gems fly
		Under(character.gemLabel, gm.objMainUI);
		character.gemLabel.transform.localPosition = new Vector3(0f, 330f, 0f);
		Under(gm.objBadEnding, gm.objEnding);

		OptionManager om = Root<OptionManager>("OptionManager");
		// In the main scene the option panel is GameManager's option window.
		om.objOptionPanel = gm.objOptionWindow;

		InappManager inapp = Root<InappManager>("InappManager");
		Sdkbox.IAP iap = Root<Sdkbox.IAP>("IAP");
		// Each line copies the delegate that InappManager's field holds at this moment. IAP
		// invokes only its own fields, so its Start reports onInitialized and the product list
		// through these copies.
		iap.onInitialized = inapp.onInitialized;
		iap.onSuccess = inapp.onSuccess;
		iap.onFailure = inapp.onFailure;
		iap.onCanceled = inapp.onCanceled;
		iap.onRestored = inapp.onRestored;
		iap.onProductRequestSuccess = inapp.onProductRequestSuccess;
		iap.onProductRequestFailure = inapp.onProductRequestFailure;
		iap.onRestoreComplete = inapp.onRestoreComplete;

		// GameManager comes first, so its Awake runs before those of the character and the other
		// managers.
		Activate(gm, character, om, inapp, iap, Root<ShopManager>("ShopManager"), Root<ItemTabManager>("ItemTabManager"),
			Root<GemTabManager>("GemTabManager"), Root<ArtifactEquipManager>("ArtifactEquipManager"), Root<SoundManager>("SoundManager"),
			Root<FxManager>("FxManager"), Root<SocialManager>("SocialManager"), Root<AdmobManager>("AdmobManager"),
			Root<LandManager>("LandManager"));
	}

	static void Destroy(GameObject go)
	{
		// DestroyImmediate removes the filled object at once, before its field is pointed at the
		// replacement.
		UnityEngine.Object.DestroyImmediate(go);
	}
}
