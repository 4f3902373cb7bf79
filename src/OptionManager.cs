/*
 * Holds five on/off settings as 0 or 1, at the same index in keys, buttons and options. LoadOption
 * reads each one from EncryptedPlayerPrefs, with 1 as the default. Every change goes through
 * SetOption, which stores the value, applies it, relabels the panel and plays a click. A click
 * toggles a setting and remembers which one, so ChangeOption can set that same setting from the
 * pad.
 */
using UnityEngine;

public class OptionManager : MonoBehaviour {

	private static OptionManager instance;
	public static OptionManager Instance { get { return instance; } }

	public GameObject objOptionPanel;

	// weather, music, sound, vibrate, button layout (1 = old layout)
	string[] keys = { "OptionWeather", "OptionMusic", "OptionSound", "OptionVibrate", "OptionButton" };
	string[] buttons = { "WeatherButton", "MusicButton", "SoundButton", "VibrateButton", "LayoutButton" };
	/// <summary>
	/// These are the defaults until LoadOption runs: all on.
	/// </summary>
	int[] options = { 1, 1, 1, 1, 1 };
	int posOption = 0;

	void Awake () {
		instance = this;
	}

	public void LoadOption() {
		for (int i = 0; i < keys.Length; i++) {
			options[i] = EncryptedPlayerPrefs.GetInt(keys[i], 1);
		}
	}

	public int GetWeatherOption() { return options[0]; }
	public int GetMusicOption() { return options[1]; }
	public int GetSoundOption() { return options[2]; }
	public int GetVibrateOption() { return options[3]; }
	public int GetButtonOption() { return options[4]; }

	public void OpenOption() {
		objOptionPanel.SetActive(true);
		UpdateOption();
	}

	public void CloseOption() {
		objOptionPanel.SetActive(false);
	}

	public bool IsOpend() {
		return objOptionPanel.activeSelf;
	}

	public void ClickWeather() { ClickOption(0); }
	public void ClickMusic() { ClickOption(1); }
	public void ClickSound() { ClickOption(2); }
	public void ClickVibrate() { ClickOption(3); }
	public void ClickButton() { ClickOption(4); }

	void ClickOption(int pos) {
		posOption = pos;
		// 1 - value turns 1 into 0 and 0 into 1.
		SetOption(pos, 1 - options[pos]);
	}

	// pad: left 0 (off), right 1 (on) for the option last pressed
	public void ChangeOption(int value) {
		SetOption(posOption, value);
	}

	void SetOption(int pos, int value) {
		options[pos] = value;
		EncryptedPlayerPrefs.SetInt(keys[pos], value);
		ApplyOption(pos);
		UpdateOption();
		SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_shop_tab_touch_01", false, 0.65f);
	}

	void ApplyOption(int pos) {
		// Music and sound go to SoundManager before the null check, so they apply even when
		// GameManager.Instance is null. Weather and layout need GameManager.
		if (pos == 1 || pos == 2) {
			SoundManager.Instance.ApplySFXOption();
		}
		if (GameManager.Instance == null) {
			return;
		}
		if (pos == 0) {
			if (options[0] == 1) GameManager.Instance.OnWeather(); else GameManager.Instance.OffWeather();
		}
		if (pos == 4) {
			if (options[4] == 1) GameManager.Instance.TypeOne(); else GameManager.Instance.TypeTwo();
		}
	}

	void UpdateOption() {
		for (int i = 0; i < buttons.Length; i++) {
			// Each label is found by the name in buttons at the same index as its value in
			// options.
			objOptionPanel.transform.FindChild(buttons[i]).GetComponent<UILabel>().text = options[i] == 1 ? "ON" : "OFF";
		}
	}
}
