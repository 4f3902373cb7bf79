/*
 * Plays the menu and the stage scene through Play and Host and checks options, the scrolling
 * stage, effects, pausing and the ending sequence. Several tests place pooled objects by hand.
 * They pop one from a GameManager pool, set it at y = -155, call UpdateSpeed and then activate it,
 * the same set-up Chest makes. Active finds an active direct child by name and returns null when
 * there is none, so a test can assert that something was or was not spawned.
 */
using UnityEngine;
using Xunit;

// Options, the stage and its objects, effects, pause, the heart and the knight highlight.
public class StageTests
{
	GameManager Gm { get { return GameManager.Instance; } }
	CharacterManager Ch { get { return CharacterManager.Instance; } }
	MainMenuManager Mm { get { return MainMenuManager.Instance; } }

	static GameObject Active(GameObject parent, string name)
	{
		foreach (Transform t in parent.transform) {
			if (t.gameObject.activeSelf && t.name == name) return t.gameObject;
		}
		return null;
	}

	[Fact]
	public void MenuOptionIsSavedAndMusicOffMutes()
	{
		Play.Menu();
		Play.Menu("OpenOption");
		Assert.True(Mm.objOptionPanel.activeSelf);
		Play.Click("OptionManager", "ClickMusic");
		// Music off is saved as 0 and mutes only the background music, not the effects. The mute
		// still holds after a reload.
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("OptionMusic"));
		Assert.True(SoundManager.Instance.bgmSource.mute);
		Assert.False(SoundManager.Instance.effectSource.mute);
		Play.Menu("CloseOption");
		Assert.False(Mm.objOptionPanel.activeSelf);
		Assert.True(Mm.objMenu.activeSelf);
		Play.Reload("MainScene");
		Assert.True(SoundManager.Instance.bgmSource.mute);
		Play.Click("OptionManager", "ClickMusic");
		// ClickMusic turns music back on, and ChangeOption with 0 then leaves the background music
		// muted.
		Play.Click("OptionManager", "ChangeOption", 0);
		Assert.True(SoundManager.Instance.bgmSource.mute);
	}

	[Fact]
	public void CharacterPanelHighlightsTheKnight()
	{
		Play.Menu();
		Play.Menu("ClickStart", "SelectedSlot1");
		Assert.True(Mm.objCharacterPanel.activeSelf);
		// The selected knight is tinted blue (102, 201, 253), and the other character is gray (218
		// in each channel).
		Assert.Equal((Color)new Color32(102, 201, 253, 255), Mm.objKnight.GetComponent<UISprite>().color);
		Assert.Equal((Color)new Color32(218, 218, 218, 255), Mm.objSorceress.GetComponent<UISprite>().color);
	}

	[Fact]
	public void RunScrollsTheStageAndBringsTheBossAtTheTopLevel()
	{
		Play.NewGame();
		Play.Run();
		Host.Frames(300);
		Assert.True(Gm.GetMonsterLevel() > 1);
		Assert.NotEqual("Progress : 0%", Gm.labelProgress.text);
		var xs = new System.Collections.Generic.Dictionary<Transform, float>();
		// Records the active stage objects right of x=0. One frame later each one must have moved
		// left, which shows the stage scrolling towards negative x.
		foreach (Transform t in Gm.stagePool.transform) {
			if (t.gameObject.activeSelf && t.localPosition.x > 0f) xs[t] = t.localPosition.x;
		}
		Assert.Contains(xs.Keys, t => t.name == "Monster(Clone)");
		Assert.Contains(xs.Keys, t => t.name == "Deco(Clone)");
		Host.Frame();
		foreach (var p in xs) {
			Assert.True(p.Key.localPosition.x < p.Value, p.Key.name);
		}
		Assert.False(Gm.objWarning.activeSelf);
		Play.Click("GameManager", "AutoCheck");
		// With monster level 10 and auto attack, the run must bring up the boss warning within
		// 1000 frames. The loop stops as soon as the warning shows.
		Gm.SetMonsterLevel(10);
		for (int i = 0; i < 1000 && !Gm.objWarning.activeSelf; i++) {
			Host.Frame();
		}
		Assert.True(Gm.objWarning.activeSelf);
		Assert.Equal("sfx_bgm_boss", SoundManager.Instance.bgmName);
		Assert.Equal("Progress : 100%", Gm.labelProgress.text);
	}

	[Fact]
	public void EndlessBonfireStartsTheBreak()
	{
		Play.NewGame("SelectKnight", "EndlessNewGame");
		Play.Run();
		// A fresh, not-yet-passed bonfire at x=40 is reached within 15 frames, and reaching it
		// starts the break with its music.
		GameObject fire = Gm.bonfirePool.pop();
		fire.transform.localPosition = new Vector3(40f, -155f, 0f);
		fire.GetComponent<BonfireManager>().UpdateSpeed();
		fire.GetComponent<BonfireManager>().isPass = false;
		fire.SetActive(true);
		Host.Frames(15);
		Assert.True(Gm.objBreaktime.activeSelf);
		Assert.Equal(GameManager.GameState.BREAKTIME, Gm.GetState());
		Assert.Equal("sfx_bgm_breaktime", SoundManager.Instance.bgmName);
	}

	// A closed chest at x, as PickupDeco sets one.
	Renderer Chest(float x)
	{
		// The chest comes from a pool, so it may have been opened before. Resetting the texture
		// and SetIsOpend(false) close it again.
		GameObject go = Gm.treasurePool.pop();
		go.transform.localPosition = new Vector3(x, -155f, 0f);
		go.GetComponent<Renderer>().material.mainTexture = Gm.GetTreasureTexure(0);
		go.GetComponent<TreasureManager>().UpdateSpeed();
		go.GetComponent<TreasureManager>().SetIsOpend(false);
		go.SetActive(true);
		return go.GetComponent<Renderer>();
	}

	[Fact]
	public void ChestOpensOnlyWhenAKeyIsSpent()
	{
		Play.NewGame();
		Play.Run();
		// Adding minus the current count sets the keys to 0. For example, 3 keys plus -3 gives 0.
		Ch.AddKey(-Ch.GetKey());
		Renderer shut = Chest(40f);
		// Fifteen frames carry the chest from x=40 past the character to below x=0.
		Host.Frames(15);
		Assert.True(shut.transform.localPosition.x < 0f);
		Assert.Same(Gm.GetTreasureTexure(0), shut.material.mainTexture);
		Assert.Null(Active(Gm.objectPool, "Coin(Clone)"));
		Ch.AddKey(1);
		Renderer open = Chest(40f);
		Host.Frames(15);
		// With one key the chest shows texture 1, spends the key and drops a coin.
		Assert.Same(Gm.GetTreasureTexure(1), open.material.mainTexture);
		Assert.Equal(0, Ch.GetKey());
		Assert.NotNull(Active(Gm.objectPool, "Coin(Clone)"));
	}

	[Fact]
	public void CalledBossComesWithSmokeAndShake()
	{
		Play.NewGame();
		Play.Run();
		Vector3 cam = UICamera.mainCamera.transform.position;
		// Boss call 1 spawns a boss with FX_Heal smoke at x=500 and moves the camera on the next
		// frame.
		Play.Click("GameManager", "ClickCallBoss", 1);
		Assert.Contains(Gm.stagePool.GetComponentsInChildren<MonsterManager>(), m => m.BossType > 0);
		GameObject smoke = Active(FxManager.Instance.gameObject, "FX_Heal(Clone)");
		Assert.Equal(500f, smoke.transform.localPosition.x);
		Host.Frame();
		Assert.NotEqual(cam, UICamera.mainCamera.transform.position);
		Host.Frames(60);
		Assert.False(smoke.activeSelf);
		// After 60 frames the smoke is inactive and back in FxManager's pool, so the next Play_Fx
		// of that name returns the same object.
		Assert.Same(smoke, FxManager.Instance.Play_Fx("FX_Heal", Vector3.zero));
	}

	[Fact]
	public void EscapePausesAndResumesAndOptionsOpenInPlay()
	{
		Play.NewGame();
		Play.Run();
		// Escape toggles pause: the first press sets timeScale to 0 and the second sets it back to
		// 1. The pause buttons restore 1 as well.
		Host.PressKey(KeyCode.Escape);
		Host.Frame();
		Assert.True(Gm.objPause.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Host.PressKey(KeyCode.Escape);
		Host.Frame();
		Assert.False(Gm.objPause.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Play.Click("GameManager", "OpenOption");
		Assert.True(Gm.objOptionWindow.activeSelf);
		Assert.False(Gm.objMainUI.activeSelf);
		Play.Click("GameManager", "CloseOption");
		Assert.True(Gm.objMainUI.activeSelf);
		Play.Click("GameManager", "ActivePause");
		Play.Click("GameManager", "DisablePause");
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void WeatherAndButtonLayoutFollowTheOptions()
	{
		Play.NewGame();
		Host.LoadScene("MainScene");
		GameObject rain = GameObject.Find("WeatherPanel").transform.FindChild("Rainfall").gameObject;
		Host.Seed(11); // a rainy stage
		Host.Frame();
		Assert.True(rain.activeSelf);
		Transform hp = Gm.objMainUI.transform.FindChild("HPPotionButton");
		Transform skill = Gm.objMainUI.transform.FindChild("WSkillButton");
		// The distinct x values 1 and 3 make a swap visible. After ClickButton the potion button
		// is at 3 and the skill button at 1, and OptionButton is saved as 0.
		hp.localPosition = new Vector3(1f, 0f, 0f);
		skill.localPosition = new Vector3(3f, 0f, 0f);
		Host.SetPaused(true);
		Assert.True(Gm.objPause.activeSelf);
		Host.SetPaused(false); // the layout is read again on resume
		Play.Click("OptionManager", "ClickWeather");
		Assert.False(rain.activeSelf);
		Play.Click("OptionManager", "ClickButton");
		Assert.Equal(3f, hp.localPosition.x);
		Assert.Equal(1f, skill.localPosition.x);
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("OptionButton"));
	}

	[Fact]
	public void GoodEndingHeartLeadsToTheResultCreditAndMenu()
	{
		Play.NewGame();
		// StagePos 11 and twenty 1s in the artifact string (every artifact owned) set up the good
		// ending.
		EncryptedPlayerPrefs.SetInt("StagePos", 11);
		EncryptedPlayerPrefs.SetString("Slot0_artifact", new string('1', 20));
		Play.Reload("MainScene");
		Gm.StartCoroutine(Gm.EndGame(0f));
		Host.Frames(600);
		// Closes the share popup that the 600 frames of EndGame brought up. After that the heart
		// shows while the result is still hidden.
		Play.Click("GameManager", "DeactiveShare");
		GameObject heart = Gm.objPrincess.GetComponent<PrincessManager>().objHeart;
		Assert.True(heart.activeInHierarchy);
		Assert.False(Gm.objResult.activeSelf);
		Host.Frames(101); // the heart's clip ends with its DisableHeart event
		Assert.False(heart.activeSelf);
		Assert.True(Gm.objResult.activeSelf);
		Assert.StartsWith("Kill", Play.Text(GameObject.Find("Kill Monster")));
		// The first OnClick moves from the result to the credit. The second loads the menu scene,
		// which is current one frame later.
		Play.Click("GameManager", "OnClick");
		Assert.True(Gm.objCredit.activeSelf);
		Play.Click("GameManager", "OnClick");
		Host.Frame();
		Assert.Equal("MenuScene", Host.CurrentScene);
	}
}
