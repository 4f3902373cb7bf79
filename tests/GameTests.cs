/*
 * Checks the play scene's state right after Play.NewGame and across stage ends, scoring,
 * tutorials, language and endless mode. Slot 1 keeps its data under keys beginning "Slot0_". Stage
 * ends are forced by starting the EndGame coroutine with no delay and then running frames. Values
 * are checked again after Play.Reload, which reloads a scene and keeps the saved data.
 */
using System.Collections;
using UnityEngine;
using Xunit;

// The play scene's start, stage end, score, tutorials and language,
// and the values that must be kept per slot.
public class GameTests
{
	GameManager Gm { get { return GameManager.Instance; } }

	[Fact]
	public void GameStartsWithTablesLabelsAndStartingGear()
	{
		Play.NewGame();
		int monsters = 0;
		// The stage pool must start with 20 inactive monsters.
		foreach (Transform t in Gm.stagePool.transform) {
			if (t.name == "Monster(Clone)" && !t.gameObject.activeSelf) monsters++;
		}
		Assert.Equal(20, monsters);
		Assert.Equal("STAGE 1", Gm.labelStage.text);
		Assert.Equal("0 G", Gm.coinLabel.text);
		Assert.Equal("Progress : 0%", Gm.labelProgress.text);
		Assert.Equal("sfx_bgm_stage1", SoundManager.Instance.bgmName);
		// The first strength upgrade costs 95 gold.
		Assert.Equal("95 G", Play.Text(Gm.objCharPanel.transform.Find("strLabel/Button/Label").gameObject));
		Assert.Equal("Short Sword +0", Play.Text(Gm.objItemPanel.transform.Find("UpgradeItemLabel").gameObject));
		Assert.Equal(2558, EncryptedPlayerPrefs.GetInt("Slot0_shield"));
		Assert.Equal("1", CharacterManager.Instance.hpPotionLabel.text);
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("Slot0_0retryCount"));
	}

	[Fact]
	public void ClearedStageUnlocksAndLoadsTheNext()
	{
		Play.NewGame();
		Gm.StartCoroutine(Gm.EndGame(0f));
		Host.Frames(500);
		Assert.True(Gm.objShare.activeSelf);
		Assert.True(Gm.objClearPanel.activeSelf);
		Assert.Equal(GameManager.GameState.CLEAR, Gm.GetState());
		Play.Click("GameManager", "DeactiveShare");
		Assert.Equal(1, Gm.GetArtifactCount());
		Play.Click("GameManager", "NextStage");
		Host.Frames(2);
		Assert.Equal("STAGE 2", Gm.labelStage.text);
		// One character per stage: after clearing stage 1, stages 1 and 2 are both marked open.
		Assert.Equal("110000000000", Play.Pref("Slot0_StateStage"));
	}

	[Fact]
	public void LastStageEndsWithEndingCreditAndMenu()
	{
		Play.NewGame();
		// StagePos 11 is the last stage, and the gold is stored before the reload. After the
		// ending and credits, continuing the slot must start from "0 G" at monster level 1 while
		// keeping the unlocked stages and artifacts.
		EncryptedPlayerPrefs.SetInt("StagePos", 11);
		EncryptedPlayerPrefs.SetLong("Slot0_gold", 1000);
		Play.Reload("MainScene");
		Gm.StartCoroutine(Gm.EndGame(0f));
		Host.Frames(600);
		string stages = Play.Pref("Slot0_StateStage");
		int artifacts = Gm.GetArtifactCount();
		Assert.True(Gm.objEnding.activeSelf);
		Assert.True(Gm.objBadEnding.transform.Find("Label").gameObject.activeInHierarchy);
		Assert.False(Gm.objMainUI.activeSelf);
		Play.Click("GameManager", "DeactiveShare");
		Host.Frames(60);
		Play.Click("GameManager", "OnClick");
		Assert.True(Gm.objCredit.activeSelf);
		Play.Click("GameManager", "OnClick");
		Host.Frames(2);
		Assert.Equal("MenuScene", Host.CurrentScene);
		Play.Menu("ClickStart", "SelectedSlot1", "ActiveSelectMap", "SelectStage1");
		Host.Frames(3);
		Assert.Equal("0 G", Gm.coinLabel.text);
		Assert.Equal(1, Gm.GetMonsterLevel());
		Assert.Equal(stages, Play.Pref("Slot0_StateStage"));
		Assert.Equal(artifacts, Gm.GetArtifactCount());
	}

	[Fact]
	public void ScoreHighscoreComboAndResults()
	{
		Play.NewGame();
		Host.Frames(60);
		// Adding 300 updates the label and the slot's high score at once. Two combo hits show
		// "2HIT", and 60 frames later the score is 500, so the combo added 200.
		Gm.AddScore(300, Vector3.zero);
		Assert.Equal("300", Gm.labelScore.text);
		Assert.Equal(300, EncryptedPlayerPrefs.GetInt("Slot0_1highscore"));
		Gm.DisplayHitCombo(Gm.transform);
		Gm.DisplayHitCombo(Gm.transform);
		Assert.Equal("2HIT", Gm.hitLabel.text);
		Host.Frames(60);
		Assert.Equal(300 + 200, Gm.GetCurScore());
		Gm.AddKillMonster();
		Gm.UpdateResult();
		Assert.Equal(Localization.Get("KillMonster") + " 1", Play.Text(GameObject.Find("Kill Monster")));
	}

	[Fact]
	public void FirstRunTutorialPausesAndTipsDoTheirAction()
	{
		Play.NewGame();
		// The first GO opens the tutorial, pauses time and saves that it was shown; closing both
		// tips resumes time.
		Play.Click("Character", "OnPressGo");
		Assert.True(Gm.objTutorial.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("tutorialStart"));
		Play.Click("GameManager", "DeactiveTutorialStart");
		Play.Click("GameManager", "DeactiveTutorialTipCharge");
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void LanguageAndFontsFollowTheSystemLanguage()
	{
		Play.Fresh(SystemLanguage.Korean);
		Play.Reload("MainScene");
		Assert.Equal("Korean", Localization.language);
		Assert.Same(Gm.krFont, Gm.pickupFont);
		Assert.Same(Gm.krFont, Gm.labelHp.trueTypeFont);
	}

	[Fact]
	public void EndlessGameOverMakesTheSlotStartANewRun()
	{
		Play.NewGame("SelectKnight", "EndlessNewGame");
		Play.Run();
		// Death in endless mode marks the slot as "new", so it starts a new run.
		CharacterManager.Instance.Hitted(100000);
		Assert.True(Gm.objGameover.activeSelf);
		Assert.Equal("new", Play.Pref("Slot0_GameState"));
	}

	[Fact]
	public void DistanceAndDragonCountAreReadFromTheSlot()
	{
		Play.NewGame("SelectKnight", "EndlessNewGame");
		// A stored distance of 500 must appear as "100m"; the dragon count added before the reload
		// must read back as 1.
		EncryptedPlayerPrefs.SetFloat("Slot0_distance", 500f);
		Gm.IncreaseDragonArtifact();
		Play.Reload("MainScene");
		Assert.Equal("100m", Play.Text(Gm.objDistance));
		Assert.Equal(1, Gm.GetDragonArtifactCount());
	}
}
