/*
 * Walks the menu scene by sending MainMenuManager button methods with Play.Menu. Key input goes
 * through Press, which also runs one frame so the scene's frame update sees the key. Most tests
 * start from Play.Menu() on wiped data. Tests that need a used slot first play Play.NewGame,
 * change values, and return with GotoMainMenu. Checks read the manager's panels and labels, slot
 * data in EncryptedPlayerPrefs, and Host's log and current scene.
 */
using UnityEngine;
using Xunit;

// The menu scene's jobs.
public class MenuTests
{
	MainMenuManager Mm { get { return MainMenuManager.Instance; } }

	static void Press(KeyCode key)
	{
		Host.PressKey(key);
		Host.Frame();
	}

	[Fact]
	public void MenuStarts()
	{
		Play.Menu();
		Color first = Mm.labelTitle.color;
		Host.Frames(3);
		// The title colour must change within 3 frames, and the first slot starts empty ("new")
		// with English, music on and the banner hidden.
		Assert.NotEqual(first, Mm.labelTitle.color);
		Assert.StartsWith("oryx_16bit_background_", Mm.objMap1.GetComponent<Renderer>().material.mainTexture.name);
		Assert.Equal("new", Mm.stateSlot[0]);
		Assert.Equal("English", Localization.language);
		Assert.Same(Mm.enFont, GameObject.Find("Title").GetComponent<UILabel>().trueTypeFont);
		Assert.Equal(1, OptionManager.Instance.GetMusicOption());
		Assert.Equal("sfx_bgm_title", SoundManager.Instance.bgmName);
		Assert.False(AdmobManager.Instance.bannerView.IsShown);
	}

	[Fact]
	public void SlotListShowsEmptyAndUsedSlots()
	{
		Play.NewGame();
		Play.Game.AddGold(1234);
		CharacterManager.Instance.AddGem(7);
		// After this the slot must show "1/20" artifacts, along with the 1234 gold, the 7 gems and
		// the starting sword and shield textures; slot 2 stays empty.
		Play.Game.SetArtifact(2);
		Play.Click("GameManager", "GotoMainMenu");
		Host.Frames(2);
		Play.Menu("ClickStart");
		Assert.True(Mm.objSlotPanel.activeSelf);
		Transform slot1 = Mm.objSlot1.transform;
		Assert.False(slot1.FindChild("EmptyLabel").gameObject.activeSelf);
		Assert.Equal("Knight", Play.Text(slot1.Find("Character/ClassLabel").gameObject));
		Assert.Equal("1234", Play.Text(slot1.Find("Info/Gold/Data").gameObject));
		Assert.Equal("7", Play.Text(slot1.Find("Info/Gem/Data").gameObject));
		Assert.Equal("1/20", Play.Text(slot1.Find("Info/Artifact/Data").gameObject));
		Assert.Equal("Short Sword", slot1.Find("Character/Texture/weapon/Texture").GetComponent<UITexture>().mainTexture.name);
		Assert.Equal("Wooden Shield", slot1.Find("Character/Texture/shield/Texture").GetComponent<UITexture>().mainTexture.name);
		Assert.True(Mm.objSlot2.transform.FindChild("EmptyLabel").gameObject.activeSelf);
	}

	[Fact]
	public void NewGameGoesThroughCharacterMapAndPrologueToThePlayScene()
	{
		Play.Menu();
		// Slot 2 opens character selection; the sorceress leads to the map with only stage 1 open.
		// The new game saves under "Slot1_" with character number 2.
		Play.Menu("ClickStart", "SelectedSlot2");
		Assert.True(Mm.objCharacterPanel.activeSelf);
		Play.Menu("SelectSorcerer");
		Assert.True(Mm.objMapPanel.activeSelf);
		Assert.False(Mm.objMapPanel.transform.Find("1/Locked").gameObject.activeSelf);
		Assert.True(Mm.objMapPanel.transform.Find("2/Locked").gameObject.activeSelf);
		Assert.Equal("0", Play.Text(Mm.objMapPanel.transform.Find("1/Data").gameObject));
		Play.Menu("SelectStage1");
		Assert.True(Mm.objPrologue.activeSelf);
		Play.Menu("NewGame");
		Host.Frames(2);
		Assert.Equal("MainScene", Host.CurrentScene);
		Assert.Equal("Slot1_", Play.Game.saveTempString);
		Assert.Equal(2, Play.Game.selectedChar);
		Assert.Equal(1, Play.Game.GetStage());
	}

	[Fact]
	public void LockedStageShowsAMessageAndStays()
	{
		Play.Menu();
		// Stage 2 is locked, so the menu stays with the LockedStage message and no prologue.
		Play.Menu("ClickStart", "SelectedSlot1", "SelectKnight", "SelectStage2");
		Host.Frame();
		Assert.Equal("MenuScene", Host.CurrentScene);
		Assert.False(Mm.objPrologue.activeSelf);
		Assert.True(Mm.labelMessage.gameObject.activeSelf);
		Assert.Equal(Localization.Get("LockedStage"), Mm.labelMessage.text);
	}

	[Fact]
	public void DeletingASlotEmptiesItAndResetsItsData()
	{
		Play.NewGame();
		Play.Game.AddGold(500);
		Play.Click("GameManager", "GotoMainMenu");
		Host.Frames(2);
		Play.Menu("ClickStart", "SelectedSlot1");
		Assert.True(Mm.objSlotMenuPanel.activeSelf);
		Play.Menu("ActiveDeleteConfirm", "DeleteCharacter");
		Assert.Equal("new", Mm.stateSlot[0]);
		Assert.True(Mm.objSlot1.transform.FindChild("EmptyLabel").gameObject.activeSelf);
		// The default of -1 shows the gold key was written as 0, and the artifact string is reset
		// to 20 zeros.
		Assert.Equal(0, EncryptedPlayerPrefs.GetLong("Slot0_gold", -1));
		Assert.Equal("00000000000000000000", Play.Pref("Slot0_artifact"));
	}

	[Fact]
	public void EndlessModeIsSavedWithTheNewGame()
	{
		Play.Menu();
		// Choosing endless mode before the slot saves "Endless" as the game mode, and the play
		// scene starts at monster level 31.
		Play.Menu("ClickStart", "ActiveSelectMode", "EndlessNewGame");
		Assert.True(Mm.objCharacterPanel.activeSelf);
		Play.Menu("SelectedSlot1", "SelectKnight", "SelectStage1", "NewGame");
		Host.Frames(2);
		Assert.Equal("Endless", Play.Pref("GameMode"));
		Assert.True(Play.Game.isEndlessMode);
		Assert.Equal(31, Play.Game.GetMonsterLevel());
	}

	[Fact]
	public void CreditShowsAndGoesBackByTouchOrEscape()
	{
		Play.Menu();
		Play.Menu("ClickCredit");
		Assert.True(Mm.objCredit.activeSelf);
		Assert.False(Mm.objMenu.activeSelf);
		Play.Menu("OnClick");
		Assert.True(Mm.objMenu.activeSelf);
		Play.Menu("ClickCredit");
		Press(KeyCode.Escape);
		Assert.False(Mm.objCredit.activeSelf);
		Assert.True(Mm.objMenu.activeSelf);
	}

	[Fact]
	public void EscapeClosesTheTopPanelOrOpensExitAndReturnActs()
	{
		Play.Menu();
		Play.Menu("ClickStart");
		// Return on the slot list acts like choosing the empty slot 1. Each Escape closes the top
		// panel, and with none left it opens the exit dialog, which Return then closes.
		Press(KeyCode.Return);
		Assert.True(Mm.objCharacterPanel.activeSelf);
		Press(KeyCode.Escape);
		Assert.False(Mm.objCharacterPanel.activeSelf);
		Press(KeyCode.Escape);
		Assert.False(Mm.objSlotPanel.activeSelf);
		Press(KeyCode.Escape);
		Assert.True(Mm.objDialogExit.activeSelf);
		Press(KeyCode.Return);
		Assert.False(Mm.objDialogExit.activeSelf);
	}

	[Fact]
	public void LinksOpenThePageTheStoreAndTheSharePlugin()
	{
		Play.Menu();
		Play.Menu("OpenNanoo", "MoreGames", "ClickShare");
		// Each link is written to the host log as an OpenURL line, one for the page and one for
		// the store search, and sharing as OpenShared.
		string log = string.Join("\n", Host.Log);
		Assert.Contains("OpenURL https://game.nanoo.so/", log);
		Assert.Contains("OpenURL market://search?q=pub:", log);
		Assert.Contains("OpenShared", log);
	}

	[Fact]
	public void ChineseAsksForTheFontOnceAndKeepsTheChoice()
	{
		Play.Menu(SystemLanguage.Chinese);
		// A Chinese system language asks for the font. Choosing Traditional sets the language and
		// the font and saves the choice, so after a reload there is no dialog.
		Assert.True(Mm.objDialogSelectFont.activeSelf);
		Play.Menu("SelectTraditional");
		Assert.Equal("ChineseTraditional", Localization.language);
		Assert.Same(Mm.chFont, Mm.pickupFont);
		Play.Reload("MenuScene");
		Assert.False(Mm.objDialogSelectFont.activeSelf);
		Assert.Equal("ChineseTraditional", Localization.language);
	}
}
