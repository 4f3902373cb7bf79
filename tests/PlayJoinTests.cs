/*
 * Plays whole sessions through the Play and Host helpers and checks what the GameManager and
 * CharacterManager singletons show or save. Each test starts its own game and advances frames so
 * that drops can land, keys can be read and coroutines can finish. It then asserts on labels,
 * textures, saved preferences and state.
 */
using UnityEngine;
using Xunit;

// Drops picked up on landing, direction keys, the share screenshot, the exit dialog's keys and endless play.
public class PlayJoinTests
{
	/// <summary>
	/// Reads the singleton on every use, so a test always reaches the current instance.
	/// </summary>
	GameManager Gm { get { return GameManager.Instance; } }
	CharacterManager Ch { get { return CharacterManager.Instance; } }

	/// <summary>
	/// The frame after the press lets that frame's update read the key before the next step.
	/// </summary>
	static void Press(KeyCode key)
	{
		Host.PressKey(key);
		Host.Frame();
	}

	[Fact]
	public void DroppedSpecialItemIsPickedUpOnLanding()
	{
		Play.NewGame();
		Play.Run();
		// Until the drop lands the special-item slot has no texture. After 300 frames, index 4
		// shows the texture named item5.
		Gm.PickupSpecailItem(4, new Vector3(100f, -155f, 0f));
		Assert.Null(Gm.textureSpecailItem.mainTexture);
		Host.Frames(300);
		Assert.Equal("item5", Gm.textureSpecailItem.mainTexture.name);
	}

	[Fact]
	public void DroppedKeyIsCountedWhenItLands()
	{
		Play.NewGame();
		// The key counts only once it lands. Five frames in, the count is still 0. By 300 frames
		// the label reads 1 and slot 0 has saved a key count of 1.
		Gm.PickupKey(new Vector3(100f, -155f, 0f));
		Host.Frames(5);
		Assert.Equal(0, Ch.GetKey());
		Host.Frames(300);
		Assert.Equal("1", Ch.keyLabel.text);
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("Slot0_key"));
	}

	[Fact]
	public void ArrowKeyOnAMonsterInTheAirGivesAHitCombo()
	{
		Play.NewGame();
		Play.Run();
		Host.Frames(30); // a second on: the hit streak starts again
		// A knockback rate of 90, with the kind-9 monster at x=300 hit once, sends the monster up
		// so that the up arrow's attack counts as one hit.
		Gm.artifactAbility.kockbackRate = 90;
		Play.Spawn(300f, 9).Damage(1, false);
		Press(KeyCode.UpArrow);
		Assert.Equal("1HIT", Gm.hitLabel.text);
		Assert.True(Gm.hitLabel.gameObject.activeSelf);
	}

	[Fact]
	public void ShareCarriesTheScreenshotTakenBeforeThePopup()
	{
		Play.NewGame();
		// EndGame with no delay runs as a coroutine. 500 frames let it reach the share popup, and
		// by then the screenshot must already be held.
		Gm.StartCoroutine(Gm.EndGame(0f));
		Host.Frames(500);
		Assert.True(Gm.objShare.activeSelf);
		Assert.True(Gm.playScrShot != null);
		Play.Click("GameManager", "ShareFacebook");
		Assert.False(Gm.objShare.activeSelf);
	}

	[Fact]
	public void LeftArrowChoosesYesInTheExitDialog()
	{
		Play.Menu();
		Press(KeyCode.Escape);
		Press(KeyCode.LeftArrow);
		Press(KeyCode.Return);
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void NewEndlessGameWithAutoAttackReachesItsFirstBreakTime()
	{
		Play.NewGame("SelectKnight", "EndlessNewGame");
		Play.Run();
		// With auto attack on, 900 frames carry the endless run to its first break without the
		// knight dying.
		Play.Click("GameManager", "AutoCheck");
		Host.Frames(900);
		Assert.Equal(GameManager.GameState.BREAKTIME, Gm.GetState());
		Assert.True(Gm.objBreaktime.activeSelf);
		Assert.NotEqual(CharacterManager.CharState.DEAD, Ch.GetState());
	}
}
