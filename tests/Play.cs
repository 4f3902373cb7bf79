using System;
using System.IO;
using UnityEngine;
using Xunit;

// Drives the scenes that start/Scenes.cs builds, as the start program does.
public static class Play
{
	static bool registered;

	public static void Fresh(SystemLanguage language = SystemLanguage.English)
	{
		if (!registered) {
			Scenes.Register();
			registered = true;
		}
		Host.Reset();
		Host.Language = language;
		Host.DataPath = Path.Combine(AppContext.BaseDirectory, "testdata");
		Host.CloudPath = Path.Combine(AppContext.BaseDirectory, "testcloud");
		if (Directory.Exists(Host.CloudPath)) {
			Directory.Delete(Host.CloudPath, true);
		}
		PlayerPrefs.DeleteAll();
		Localization.language = "English";
		Sdkbox.IAP.Paid = false;
		Time.timeScale = 1f;
	}

	public static void Menu(SystemLanguage language = SystemLanguage.English)
	{
		Fresh(language);
		Reload("MenuScene");
	}

	// The menu again, keeping the saved data.
	public static void Reload(string scene)
	{
		Host.LoadScene(scene);
		Host.Frame();
	}

	public static void Click(string obj, string method, object arg = null)
	{
		Host.Send(obj, method, arg);
	}

	public static void Menu(params string[] methods)
	{
		foreach (string m in methods) {
			Click("MainMenuManager", m);
		}
	}

	// The tips that play brings up at their events.
	public static readonly string[] Tips = { "tutorialCharacter", "tutorialItem", "tutorialTipAbility", "tutorialTipPotion",
		"tutorialTipAngel", "tutorialTipAir", "tutorialTipChest", "tutorialTipDeco", "tutorialTipSpecial" };

	// A new story game on slot 1 with the knight (or the sorceress) on stage 1, in MainScene;
	// the tips of play seen already, unless tips.
	public static void NewGame(string character = "SelectKnight", string mode = "StoryNewGame", bool tips = false)
	{
		Menu();
		Menu("ClickStart", "ActiveSelectMode", mode, "SelectedSlot1", character, "SelectStage1", "NewGame");
		Host.Frames(3);
		Assert.Equal("MainScene", Host.CurrentScene);
		foreach (string t in tips ? new string[0] : Tips) {
			EncryptedPlayerPrefs.SetInt(t, 1);
			typeof(GameManager).GetField(t).SetValue(Game, 1);
		}
	}

	// Presses GO and closes the first-run tutorial popups.
	public static void Run()
	{
		Click("Character", "OnPressGo");
		Click("GameManager", "DeactiveTutorialStart");
		Click("GameManager", "DeactiveTutorialTipCharge");
		Host.Frames(30);
	}

	// Runs the start with these command lines on a fresh data folder; gives what it wrote to standard error.
	public static string Start(params string[] commands)
	{
		Fresh();
		TextWriter err = Console.Error;
		StringWriter log = new StringWriter();
		Console.SetIn(new StringReader(string.Join("\n", commands)));
		Console.SetError(log);
		try {
			typeof(Scenes).Assembly.GetType("Program").GetMethod("Main", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, null);
		} finally {
			Console.SetError(err);
		}
		return log.ToString();
	}

	public static GameManager Game { get { return GameManager.Instance; } }

	// A monster of that table row at x on the ground.
	public static MonsterManager Spawn(float x, int row = 0)
	{
		GameObject go = Game.monsterPool.pop();
		go.transform.localPosition = new Vector3(x, -155f, -2f);
		MonsterManager m = go.GetComponent<MonsterManager>();
		m.SetData(Game.monsterArray[row]);
		m.UpdateSpeed();
		go.SetActive(true);
		return m;
	}

	public static float Bar(MonsterManager m)
	{
		return m.transform.FindChild("HpBar").GetComponent<UISprite>().fillAmount;
	}

	public static string Text(GameObject obj)
	{
		return obj.GetComponent<UILabel>().text;
	}

	public static string Pref(string key)
	{
		return EncryptedPlayerPrefs.GetString(key);
	}
}
