/*
 * Mirrors the saved game data to a cloud saved game through EasyMobile. SaveToCloud gathers the
 * listed keys into a JSON object and writes it. LoadFromCloud reads that object back and replaces
 * the local keys. Both open the same named save with automatic conflict resolution and report
 * success or failure to MainMenuManager.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;
using EasyMobile;
using LitJson;

public class CloudManager : MonoBehaviour {

	private static CloudManager instance;
	public static CloudManager Instance
	{
		get { return instance; }
	}

	const string saveName = "CloudSave";

	// The saved data: these keys for each of "Slot0_".."Slot2_", the stage keys 0..12, and the shared keys.
	static readonly string[] slotKeys = {
		"gold", "gem", "key", "hpPotion", "manaPotion", "str", "dex", "int", "end", "curHp",
		"weapon", "shield", "armor", "helmet", "pants", "shoes", "artifact", "GameState", "SelectCharacter",
		"StateStage", "RebirthCount", "deathCount", "killTotal", "maxKill", "saveKingdom", "playTime",
		"goldAmount", "monLv", "curscore", "highscore", "clearTime", "countDragonArtifact", "distance",
		"enchant_weapon", "enchant_shield", "enchant_armor", "enchant_helmet", "enchant_pants", "enchant_shoes",
		"charArtifact1", "charArtifact2", "charArtifact3",
		"HaveChestArtifact", "HaveDeathArtifact", "HaveDecoArtifact", "HavePotionArtifact", "HaveSkyArtifact", "HaveTechnicArtifact",
		"SkullRingLevel", "HeartStoneLevel", "RingStrengthLevel", "MagicBookLevel", "NecklaceDefenceLevel",
		"MushroomLifeLevel", "EyeTreaureLevel", "SkullAccessoryLevel", "ManaMarbleLevel", "MushroomManaLevel",
		"NecklaceManaLevel", "NecklaceTreasureLevel", "JewelProtectectionLevel", "SpellBookRecluseLevel",
		"SpellBookDestroyerLevel", "RingHealthLevel", "RingManaLevel", "FeatherGriffonLevel",
		"CandlestickLuckLevel", "LampMagicLevel"
	};
	/// <summary>
	/// Stage keys join the prefix and the stage number directly: slot 1, stage 5 gives
	/// "Slot1_5highscore".
	/// </summary>
	static readonly string[] stageKeys = { "highscore", "retryCount", "bCallBoss" };
	static readonly string[] sharedKeys = {
		"SlotPos", "StagePos", "GameMode", "StateStage", "RemoveAds", "ChineseFont", "AutoAttack",
		"OptionWeather", "OptionMusic", "OptionSound", "OptionVibrate", "OptionButton",
		"tutorialStart", "tutorialCharacter", "tutorialItem", "tutorialTipAbility", "tutorialTipAir", "tutorialTipAngel",
		"tutorialTipCharge", "tutorialTipChest", "tutorialTipDeco", "tutorialTipPotion", "tutorialTipShop",
		"tutorialTipSpecial", "tutorialTipTooltip",
		"tutorialViral1", "tutorialViral2", "tutorialViral3", "tutorialViral4", "tutorialViral5"
	};

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Builds the full key list: the shared keys, then, for each slot 0..2, its slot keys and its
	/// stage keys for stages 0..12. Save and load use this same list, so a key added here is both
	/// uploaded and cleared.
	/// </summary>
	List<string> SavedKeys()
	{
		List<string> list = new List<string>(sharedKeys);
		for (int slot = 0; slot < 3; slot++) {
			string prefix = "Slot" + slot.ToString() + "_";
			foreach (string key in slotKeys) {
				list.Add(prefix + key);
			}
			for (int stage = 0; stage <= 12; stage++) {
				foreach (string key in stageKeys) {
					list.Add(prefix + stage.ToString() + key);
				}
			}
		}
		return list;
	}

	public void SaveToCloud()
	{
		MainMenuManager.Instance.OnLoadingProgress();

		Dictionary<string, string> data = new Dictionary<string, string>();
		foreach (string key in SavedKeys()) {
			// Values are read through the check, so absent or failed entries come back empty and
			// are left out of the upload.
			string value = EncryptedPlayerPrefs.GetString(key, "");
			if (value != "") {
				data[key] = value;
			}
		}
		// The JSON holds plain values; the check is computed again when they are written back on
		// load.
		byte[] bytes = Encoding.UTF8.GetBytes(JsonMapper.ToJson(data));

		// Each step reports through OnCloudSaveState: false on an open or write error, and true
		// only after the write succeeds.
		GameServices.SavedGames.OpenWithAutomaticConflictResolution(saveName, (game, error) => {
			if (error != null) {
				MainMenuManager.Instance.OnCloudSaveState(false);
				return;
			}
			GameServices.SavedGames.WriteSavedGameData(game, bytes, (written, writeError) => {
				MainMenuManager.Instance.OnCloudSaveState(writeError == null);
			});
		});
	}

	// silent: no loading panel.
	public void LoadFromCloud(bool silent)
	{
		// silent only hides the loading panel; the result is still reported.
		if (silent == false) {
			MainMenuManager.Instance.OnLoadingProgress();
		}

		GameServices.SavedGames.OpenWithAutomaticConflictResolution(saveName, (game, error) => {
			if (error != null) {
				MainMenuManager.Instance.OnCloudLoadState(false);
				return;
			}
			GameServices.SavedGames.ReadSavedGameData(game, (read, bytes, readError) => {
				// An empty or unreadable save fails the load without touching the local data.
				if (readError != null || bytes == null || bytes.Length == 0) {
					MainMenuManager.Instance.OnCloudLoadState(false);
					return;
				}
				Dictionary<string, string> data = JsonMapper.ToObject<Dictionary<string, string>>(Encoding.UTF8.GetString(bytes));
				// the save replaces the saved data: a key it does not hold is deleted
				foreach (string key in SavedKeys()) {
					if (data.ContainsKey(key)) {
						EncryptedPlayerPrefs.SetString(key, data[key]);
					} else {
						// Removed directly from PlayerPrefs; the key then reads as absent through
						// EncryptedPlayerPrefs as well.
						PlayerPrefs.DeleteKey(key);
					}
				}
				MainMenuManager.Instance.OnCloudLoadState(true);
			});
		});
	}
}
