/*
 * Keeps the artifact, score, result and ending logic of the partial GameManager class, writing
 * progress to EncryptedPlayerPrefs under keys prefixed with saveTempString. Artifact ownership is
 * a string of digit characters, one per artifact numbered from 1, and each artifact's level is a
 * field of artifactLevel capped at 10. Stage-end artifact awards flow from EndGame through
 * GetArtifactForEndless into SetArtifact and UpgradeArtifact, which then reapplies the equipped
 * artifacts to the character. Score, gold, kills and deaths are added during play and saved as
 * they change, and several of them also report progress to SocialManager achievements.
 * Hidden-artifact flags are granted only while at least one ordinary artifact is owned.
 */
using UnityEngine;
using System.Collections;

public partial class GameManager : MonoBehaviour {

	#region Artifact Effect

	/// <summary>
	/// Reads the character at 1-based position num of the artifact string. With "0100…",
	/// GetArtifactState(2) takes Substring(1, 1), which is "1", and returns 1. A position past the
	/// end throws ArgumentOutOfRangeException, and a non-digit character throws FormatException.
	/// </summary>
	public int GetArtifactState(int num) {
		return int.Parse(artifact.Substring(num - 1, 1));
	}

	/// <summary>
	/// Counts positions 1..cnt whose digit is exactly 1, so any other digit is not counted. The
	/// string must hold at least cnt characters, or GetArtifactState throws.
	/// </summary>
	public int GetArtifactCount(int cnt = 20) {
		int artifactCount = 0;

		for (int i = 0; i < cnt; i++) {
			if (GetArtifactState(i + 1) == 1) {
				artifactCount++;
			}
		}

		return artifactCount;
	}

	public void IncreaseDragonArtifact() {
		countDragonArtifact++;
		// Saved on every increment, so the stored count always matches the in-memory one.
		EncryptedPlayerPrefs.SetInt (saveTempString + "countDragonArtifact", countDragonArtifact);
	}

	private void LoadDragonArtifactCount() {
		// The current in-memory value is passed as the default, so it is kept when no saved key
		// exists.
		countDragonArtifact = EncryptedPlayerPrefs.GetInt(saveTempString + "countDragonArtifact", countDragonArtifact);
	}

	public int GetDragonArtifactCount() {
		return countDragonArtifact;
	}

	private void LoadArtifact() {
		// Levels are loaded straight after the ownership string, so achievement checks below see
		// both.
		artifact = EncryptedPlayerPrefs.GetString(saveTempString + "artifact", artifact);
		LoadArtifactLevel ();

		// Artifact-count achievements are reported only from 10 owned artifacts upward; the master
		// achievement is checked on every load.
		if (GetArtifactCount () >= 10) {
			SocialManager.Instance.UnlockProgressArtifactAchievements (GetArtifactCount ());
		}
		SocialManager.Instance.UnlockProgressArtifactMasterAchievement();
	}

	#endregion

	/// <summary>
	/// Raises the level of artifact num by one. If that would pass 10, the level goes back to 10,
	/// nothing is saved, and a max-level notice is scheduled. Otherwise the new level is saved, and
	/// if it is above 1 an upgrade notice is scheduled. For example, 0 → 1 is saved with no notice,
	/// 4 → 5 is saved with a notice, and 10 → 11 becomes 10 with the max notice. Invoke looks the
	/// notice methods up by name string, so renaming them stops the notices without a compile
	/// error.
	/// </summary>
	public void UpgradeArtifact(int num) {
		switch (num) {
		case 1: 
			artifactLevel.SkullRingLevel++;
			
			if (artifactLevel.SkullRingLevel > 10) {
				artifactLevel.SkullRingLevel = 10;
				Invoke("DisplayArtifactMessageForMaxLevel", 5.5f);
			} else {
				EncryptedPlayerPrefs.SetInt(saveTempString + "SkullRingLevel", artifactLevel.SkullRingLevel);
				if (artifactLevel.SkullRingLevel > 1) {
					Invoke("DisplayArtifactMessageForUpgrade", 5.5f);
				}
			}
			break;

		case 2: 
			artifactLevel.HeartStoneLevel++;
			
			if (artifactLevel.HeartStoneLevel > 10) {
				artifactLevel.HeartStoneLevel = 10;
				Invoke("DisplayArtifactMessageForMaxLevel", 5.5f);
			} else {
				EncryptedPlayerPrefs.SetInt(saveTempString + "HeartStoneLevel", artifactLevel.HeartStoneLevel);
				if (artifactLevel.HeartStoneLevel > 1) {
					Invoke("DisplayArtifactMessageForUpgrade", 5.5f);
				}
			}
			break;

		case 3: 
			artifactLevel.RingStrengthLevel++;
			
			if (artifactLevel.RingStrengthLevel > 10) {
				artifactLevel.RingStrengthLevel = 10;
				Invoke("DisplayArtifactMessageForMaxLevel", 5.5f);
			} else {
				EncryptedPlayerPrefs.SetInt(saveTempString + "RingStrengthLevel", artifactLevel.RingStrengthLevel);
				if (artifactLevel.RingStrengthLevel > 1) {
					Invoke("DisplayArtifactMessageForUpgrade", 5.5f);
				}
			}
			break;

		case 4: 
			artifactLevel.MagicBookLevel++;
			
			if (artifactLevel.MagicBookLevel > 10) {
				artifactLevel.MagicBookLevel = 10;
				Invoke("DisplayArtifactMessageForMaxLevel", 5.5f);
			} else {
				EncryptedPlayerPrefs.SetInt(saveTempString + "MagicBookLevel", artifactLevel.MagicBookLevel);
				if (artifactLevel.MagicBookLevel > 1) {
					Invoke("DisplayArtifactMessageForUpgrade", 5.5f);
				}
			}
			break;

		case 5: 
			artifactLevel.NecklaceDefenceLevel++;
			
			if (artifactLevel.NecklaceDefenceLevel > 10) {
				artifactLevel.NecklaceDefenceLevel = 10;
				Invoke("DisplayArtifactMessageForMaxLevel", 5.5f);
			} else {
			EncryptedPlayerPrefs.SetInt(saveTempString + "NecklaceDefenceLevel", artifactLevel.NecklaceDefenceLevel);
			if (artifactLevel.NecklaceDefenceLevel > 1) {
				Invoke("DisplayArtifactMessageForUpgrade", 5.5f);
			}
			}
			break;

		case 6: 
			artifactLevel.MushroomLifeLevel++;
			
			if (artifactLevel.MushroomLifeLevel > 10) {
				artifactLevel.MushroomLifeLevel = 10;
				Invoke("DisplayArtifactMessageForMaxLevel", 5.5f);
			} else {
				EncryptedPlayerPrefs.SetInt(saveTempString + "MushroomLifeLevel", artifactLevel.MushroomLifeLevel);
				if (artifactLevel.MushroomLifeLevel > 1) {
					Invoke("DisplayArtifactMessageForUpgrade", 5.5f);
				}
			}
			break;

		case 7: 
			artifactLevel.EyeTreaureLevel++;
			
			if (artifactLevel.EyeTreaureLevel > 10) {
				artifactLevel.EyeTreaureLevel = 10;
				Invoke("DisplayArtifactMessageForMaxLevel", 5.5f);
			} else {
				EncryptedPlayerPrefs.SetInt(saveTempString + "EyeTreaureLevel", artifactLevel.EyeTreaureLevel);
				if (artifactLevel.EyeTreaureLevel > 1) {
					Invoke("DisplayArtifactMessageForUpgrade", 5.5f);
				}
			}
			break;

		case 8: 
			artifactLevel.SkullAccessoryLevel++;
			
			if (artifactLevel.SkullAccessoryLevel > 10) {
				artifactLevel.SkullAccessoryLevel = 10;
				Invoke("DisplayArtifactMessageForMaxLevel", 5.5f);
			} else {
				EncryptedPlayerPrefs.SetInt(saveTempString + "SkullAccessoryLevel", artifactLevel.SkullAccessoryLevel);
				if (artifactLevel.SkullAccessoryLevel > 1) {
					Invoke("DisplayArtifactMessageForUpgrade", 5.5f);
				}
			}
			break;

		case 9: 
			artifactLevel.ManaMarbleLevel++;
			
			if (artifactLevel.ManaMarbleLevel > 10) {
				artifactLevel.ManaMarbleLevel = 10;
				Invoke("DisplayArtifactMessageForMaxLevel", 5.5f);
			} else {
				EncryptedPlayerPrefs.SetInt(saveTempString + "ManaMarbleLevel", artifactLevel.ManaMarbleLevel);
				if (artifactLevel.ManaMarbleLevel > 1) {
					Invoke("DisplayArtifactMessageForUpgrade", 5.5f);
				}
			}
			break;

		case 10: 
			artifactLevel.MushroomManaLevel++;
			
			if (artifactLevel.MushroomManaLevel > 10) {
				artifactLevel.MushroomManaLevel = 10;
				Invoke("DisplayArtifactMessageForMaxLevel", 5.5f);
			} else {
				EncryptedPlayerPrefs.SetInt(saveTempString + "MushroomManaLevel", artifactLevel.MushroomManaLevel);
				if (artifactLevel.MushroomManaLevel > 1) {
					Invoke("DisplayArtifactMessageForUpgrade", 5.5f);
				}
			}
			break;

		case 11: 
			artifactLevel.NecklaceManaLevel++;
			
			if (artifactLevel.NecklaceManaLevel > 10) {
				artifactLevel.NecklaceManaLevel = 10;
				Invoke("DisplayArtifactMessageForMaxLevel", 5.5f);
			} else {
				EncryptedPlayerPrefs.SetInt(saveTempString + "NecklaceManaLevel", artifactLevel.NecklaceManaLevel);
				if (artifactLevel.NecklaceManaLevel > 1) {
					Invoke("DisplayArtifactMessageForUpgrade", 5.5f);
				}
			}
			break;

		case 12: 
			artifactLevel.NecklaceTreasureLevel++;
			
			if (artifactLevel.NecklaceTreasureLevel > 10) {
				artifactLevel.NecklaceTreasureLevel = 10;
				Invoke("DisplayArtifactMessageForMaxLevel", 5.5f);
			} else {
				EncryptedPlayerPrefs.SetInt(saveTempString + "NecklaceTreasureLevel", artifactLevel.NecklaceTreasureLevel);
				if (artifactLevel.NecklaceTreasureLevel > 1) {
					Invoke("DisplayArtifactMessageForUpgrade", 5.5f);
				}
			}
			break;

		case 13: 
			artifactLevel.JewelProtectectionLevel++;
			
			if (artifactLevel.JewelProtectectionLevel > 10) {
				artifactLevel.JewelProtectectionLevel = 10;
				Invoke("DisplayArtifactMessageForMaxLevel", 5.5f);
			} else {
				EncryptedPlayerPrefs.SetInt(saveTempString + "JewelProtectectionLevel", artifactLevel.JewelProtectectionLevel);
				if (artifactLevel.JewelProtectectionLevel > 1) {
					Invoke("DisplayArtifactMessageForUpgrade", 5.5f);
				}
			}
			break;

		case 14: 
			artifactLevel.SpellBookRecluseLevel++;
			
			if (artifactLevel.SpellBookRecluseLevel > 10) {
				artifactLevel.SpellBookRecluseLevel = 10;
				Invoke("DisplayArtifactMessageForMaxLevel", 5.5f);
			} else {
				EncryptedPlayerPrefs.SetInt(saveTempString + "SpellBookRecluseLevel", artifactLevel.SpellBookRecluseLevel);
				if (artifactLevel.SpellBookRecluseLevel > 1) {
					Invoke("DisplayArtifactMessageForUpgrade", 5.5f);
				}
			}
			break;

		case 15: 
			artifactLevel.SpellBookDestroyerLevel++;
			
			if (artifactLevel.SpellBookDestroyerLevel > 10) {
				artifactLevel.SpellBookDestroyerLevel = 10;
				Invoke("DisplayArtifactMessageForMaxLevel", 5.5f);
			} else {
				EncryptedPlayerPrefs.SetInt(saveTempString + "SpellBookDestroyerLevel", artifactLevel.SpellBookDestroyerLevel);
				if (artifactLevel.SpellBookDestroyerLevel > 1) {
					Invoke("DisplayArtifactMessageForUpgrade", 5.5f);
				}
			}
			break;

		case 16: 
			artifactLevel.RingHealthLevel++;
			
			if (artifactLevel.RingHealthLevel > 10) {
				artifactLevel.RingHealthLevel = 10;
				Invoke("DisplayArtifactMessageForMaxLevel", 5.5f);
			} else {
				EncryptedPlayerPrefs.SetInt(saveTempString + "RingHealthLevel", artifactLevel.RingHealthLevel);
				if (artifactLevel.RingHealthLevel > 1) {
					Invoke("DisplayArtifactMessageForUpgrade", 5.5f);
				}
			}
			break;

		case 17: 
			artifactLevel.RingManaLevel++;
			
			if (artifactLevel.RingManaLevel > 10) {
				artifactLevel.RingManaLevel = 10;
				Invoke("DisplayArtifactMessageForMaxLevel", 5.5f);
			} else {
				EncryptedPlayerPrefs.SetInt(saveTempString + "RingManaLevel", artifactLevel.RingManaLevel);
				if (artifactLevel.RingManaLevel > 1) {
					Invoke("DisplayArtifactMessageForUpgrade", 5.5f);
				}
			}
			break;

		case 18: 
			artifactLevel.FeatherGriffonLevel++;
			
			if (artifactLevel.FeatherGriffonLevel > 10) {
				artifactLevel.FeatherGriffonLevel = 10;
				Invoke("DisplayArtifactMessageForMaxLevel", 5.5f);
			} else {
				EncryptedPlayerPrefs.SetInt(saveTempString + "FeatherGriffonLevel", artifactLevel.FeatherGriffonLevel);
				if (artifactLevel.FeatherGriffonLevel > 1) {
					Invoke("DisplayArtifactMessageForUpgrade", 5.5f);
				}
			}
			break;

		case 19: 
			artifactLevel.CandlestickLuckLevel++;
			
			if (artifactLevel.CandlestickLuckLevel > 10) {
				artifactLevel.CandlestickLuckLevel = 10;
				Invoke("DisplayArtifactMessageForMaxLevel", 5.5f);
			} else {
				EncryptedPlayerPrefs.SetInt(saveTempString + "CandlestickLuckLevel", artifactLevel.CandlestickLuckLevel);
				if (artifactLevel.CandlestickLuckLevel > 1) {
					Invoke("DisplayArtifactMessageForUpgrade", 5.5f);
				}
			}
			break;

		case 20: 
			artifactLevel.LampMagicLevel++;
			
			if (artifactLevel.LampMagicLevel > 10) {
				artifactLevel.LampMagicLevel = 10;
				Invoke("DisplayArtifactMessageForMaxLevel", 5.5f);
			} else {
				EncryptedPlayerPrefs.SetInt(saveTempString + "LampMagicLevel", artifactLevel.LampMagicLevel);
				if (artifactLevel.LampMagicLevel > 1) {
					Invoke("DisplayArtifactMessageForUpgrade", 5f);
				}
			}
			break;
		}

		// Runs for every num, even one outside 1–20 that matched no case. The three equipped slots
		// are applied again so that a new level takes effect, and then CharacterManager is
		// refreshed.
		ApplyArtfact(charArtifact[0]);
		ApplyArtfact(charArtifact[1]);
		ApplyArtfact(charArtifact[2]);

		CharacterManager.Instance.ApplyData(1);

		SocialManager.Instance.UnlockProgressArtifactMasterAchievement();
	}

	/// <summary>
	/// Returns true only when the level is exactly 10. A num outside 1–20 falls through to false.
	/// </summary>
	private bool IsArftifactMaxLevel (int num) {
		switch (num) {
			case 1: 
				if (artifactLevel.SkullRingLevel == 10) {
					return true;
				}
				break;
			case 2: 
				if (artifactLevel.HeartStoneLevel == 10) {
					return true;
				}
				break;
			case 3: 
				if (artifactLevel.RingStrengthLevel == 10) {
					return true;
				}
				break;
			case 4: 
				if (artifactLevel.MagicBookLevel == 10) {
					return true;
				}
				break;
			case 5: 
				if (artifactLevel.NecklaceDefenceLevel == 10) {
					return true;
				}
				break;
			case 6: 
				if (artifactLevel.MushroomLifeLevel == 10) {
					return true;
				}
				break;
			case 7: 
				if (artifactLevel.EyeTreaureLevel == 10) {
					return true;
				}
				break;
			case 8: 
				if (artifactLevel.SkullAccessoryLevel == 10) {
					return true;
				}
				break;
			case 9: 
				if (artifactLevel.ManaMarbleLevel == 10) {
					return true;
				}
				break;
			case 10: 
				if (artifactLevel.MushroomManaLevel == 10) {
					return true;
				}
				break;
			case 11: 
				if (artifactLevel.NecklaceManaLevel == 10) {
					return true;
				}
				break;
			case 12: 
				if (artifactLevel.NecklaceTreasureLevel == 10) {
					return true;
				}
				break;
			case 13: 
				if (artifactLevel.JewelProtectectionLevel == 10) {
					return true;
				}
				break;
			case 14: 
				if (artifactLevel.SpellBookRecluseLevel == 10) {
					return true;
				}
				break;
			case 15: 
				if (artifactLevel.SpellBookDestroyerLevel == 10) {
					return true;
				}
				break;
			case 16: 
				if (artifactLevel.RingHealthLevel == 10) {
					return true;
				}
				break;
			case 17: 
				if (artifactLevel.RingManaLevel == 10) {
					return true;
				}
				break;
			case 18: 
				if (artifactLevel.FeatherGriffonLevel == 10) {
					return true;
				}
				break;
			case 19: 
				if (artifactLevel.CandlestickLuckLevel == 10) {
					return true;
				}
				break;
			case 20: 
				if (artifactLevel.LampMagicLevel == 10) {
					return true;
				}
				break;
		}
		
		return false;
	}

	public bool IsAllArifactMaxLevel() {
		// Sums all twenty levels. UpgradeArtifact never raises a level above 10, and as long as no
		// level is above 10, a total of 200 (20 × 10) means every artifact is at 10.
		int TotalLevel = artifactLevel.SkullRingLevel + artifactLevel.HeartStoneLevel + artifactLevel.RingStrengthLevel + 
			             artifactLevel.MagicBookLevel + artifactLevel.NecklaceDefenceLevel + artifactLevel.MushroomLifeLevel + 
						  artifactLevel.EyeTreaureLevel + artifactLevel.SkullAccessoryLevel + artifactLevel.ManaMarbleLevel + 
						  artifactLevel.MushroomManaLevel + artifactLevel.CandlestickLuckLevel + artifactLevel.FeatherGriffonLevel + 
						  artifactLevel.JewelProtectectionLevel + artifactLevel.LampMagicLevel + artifactLevel.NecklaceManaLevel + 
						  artifactLevel.NecklaceTreasureLevel + artifactLevel.RingHealthLevel + artifactLevel.RingManaLevel + 
						  artifactLevel.SpellBookDestroyerLevel + artifactLevel.SpellBookRecluseLevel;

		if (TotalLevel == 200) { return true; } else { return false; }
	}

	private void DisplayArtifactMessageForUpgrade () {
		// Called through Invoke by name from UpgradeArtifact, so the notice shows 5.5 seconds
		// after the upgrade.
		DisplayError (Localization.Get("UpgradeArtifactMsg"), 2.0f, 0);
	}

	private void DisplayArtifactMessageForMaxLevel () {
		DisplayError (Localization.Get("NoMoreUpgradeArtifact"), 2.0f, 0);
	}

	/// <summary>
	/// Shows the boss button and the first end message. The second message follows three seconds
	/// later, after the first one's 3.0-second display time.
	/// </summary>
	private void ReadyCallBoss() {
		objBossButton.SetActive(true);

		PickupMessage(Vector3.zero, Localization.Get("End1"), 0, 3.0f);

		Invoke ("SecondMessage", 3.0f);
	}

	private void SecondMessage () {
		PickupMessage(Vector3.zero, Localization.Get("End2"), 0, 3.0f);
	}

	/// <summary>
	/// A num of 0 selects the current stage as posStage + 1. The boss data comes from
	/// monsterArray[num * 10 - 1], so num 3 uses index 29. A pooled monster is reset in position,
	/// rotation, velocity and scale before it is activated, because pooled objects keep the values
	/// from their last use.
	/// </summary>
	public void ClickCallBoss(int num = 1) {
		if (num == 0) {
			num = posStage + 1;
		}
		Debug.Log ("ClickCallBoss : " + num);
		
		isBossStage = true;

		objBossButton.SetActive(false);

		objTempMonster = monsterPool.pop();
		
		monPos = objTempMonster.transform.localPosition; 
		monPos.x = 500.0f;
		monPos.y = -90.0f;
		monPos.z = -2.0f;
		objTempMonster.transform.localPosition = monPos;
		
		monRotation = objTempMonster.transform.localEulerAngles;
		monRotation.z = -180.0f;
		objTempMonster.transform.localEulerAngles = monRotation;
		
		objTempMonster.GetComponent<Rigidbody>().velocity = Vector3.zero;
		// The data must be set before UpdateSpeed, which runs next.
		objTempMonster.GetComponent<MonsterManager>().SetData(monsterArray[(num * 10) - 1], 2);
		
		
		Debug.Log(num);
		objTempMonster.GetComponent<MonsterManager>().UpdateSpeed();
		objTempMonster.transform.localScale = DoubleSize;
		objTempMonster.SetActive(true);
		
		// The effect is moved to z = -5 at the boss position and returned to its pool after 1.1
		// seconds.
		GameObject Boss_Smoke = FxManager.Instance.Play_Fx("FX_Heal", objTempMonster.transform.localPosition);
		Vector3 smokePos = objTempMonster.transform.localPosition;
		smokePos.z = -5.0f;
		Boss_Smoke.transform.localPosition = smokePos;
		StartCoroutine(FxManager.Instance.PushGO("FX_Heal", Boss_Smoke, 1.1f));
		SoundManager.Instance.Play_Effect_Sound("sfx_se_boss_appearance_effect_01", false, 0.65f);
		
		//Shake 0.2 0.005
		Shake(0.2f, 0.005f);
	}

	/// <summary>
	/// Only stores the two values. A second call replaces them rather than adding to them.
	/// </summary>
	public void Shake(float intensity = 0.2f, float decay = 0.02f) {
		shake_intensity = intensity;
		shake_decay = decay;
	}

	/// <summary>
	/// Shows data as a pickup message at the origin. temp is a shared field that is overwritten on
	/// every call.
	/// </summary>
	public void DisplayError (string data, float time = 1.0f, int type = 0) {
		temp.Set(0.0f, 0.0f, 0.0f);
		
		PickupMessage(temp, data, type, time);
	}

	/// <summary>
	/// A request is ignored while the running slow-down is longer than the new time, so a short
	/// slow-down cannot cut off a long one. An equal time restarts the timer. At timeScale 0.2,
	/// game time runs at one fifth of normal speed. Start time is taken from realtimeSinceStartup
	/// because that clock is not scaled by timeScale.
	/// </summary>
	public void TimeSlow(float time) {
		if(timeTerm > time) {
			return;
		}
		
		isTimeSlow = true;
		
		Time.timeScale = 0.2f;
		timeTerm = time;
		timeCheck = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Coroutine run when a stage ends. WaitForSeconds uses scaled time, so an active TimeSlow
	/// stretches these waits. It clears the stage's boss-call flag, awards an artifact, plays the
	/// clear sound, takes a snapshot and shares it, and then branches to either the ending or the
	/// next stage.
	/// </summary>
	public IEnumerator EndGame(float waitSecond) {
		float messageWait = 8.0f;

		yield return new WaitForSeconds (waitSecond);

		EncryptedPlayerPrefs.SetInt (saveTempString + posStage.ToString() + "bCallBoss", 0);
		// The first clear of a stage always gives an artifact. A repeat clear gives one only when
		// IsChance(10, 0) passes. When no artifact is given, the 8-second wait for the artifact
		// message is skipped.
		if (IsClearedStage() == false) { // 깬 스테이지가 아닌 때 아티펙트
			GetArtifactForEndless();
		} else if (IsChance(10, 0)) {
			GetArtifactForEndless();
		} else {
			messageWait = 0.0f;
		}


		SoundManager.Instance.StopBGM ();
		SoundManager.Instance.Play_Effect_Sound("sfx_se_stage_clear_01", false, 0.65f);
		
		yield return new WaitForSeconds (messageWait);

		yield return StartCoroutine (TakeSnapshot ());
		ActiveShare ();

		// From posStage 11 onward the ending plays. Owning all 20 artifacts forces the good
		// ending, whatever isBadEnding held.
		if (posStage >= 11) { // All Stage Clear, Ending
			if (GetArtifactCount () >= 20) {
				isBadEnding = false;
			}

			if (isBadEnding == false) {
				objBadEnding.SetActive(false);
				objRealEnding.SetActive(true);

				objPrincess.SetActive(true);

				SoundManager.Instance.StopBGM();
				SoundManager.Instance.PlayBGM("sfx_bgm_good_ending", 0.35f);

				SocialManager.Instance.UnlockProgressPrincessAchievement();
			} else {
				SoundManager.Instance.StopBGM();
				SoundManager.Instance.PlayBGM("sfx_bgm_bad_ending", 0.35f);
				objEnding.SetActive(true);
				objEnding.GetComponent<Animation>().Play();

				// Touch input on the ending is ignored until one second has passed. OnClick checks
				// isCanEndingTouch for this.
				Invoke("EnableEndingTouch", 1.0f);

				// The integer Random.Range excludes its upper bound, so it gives 1–7. A value of 7
				// leaves the label's existing text in place.
				int hintNumber = Random.Range(1, 8);
				if (hintNumber != 7) {
					objBadEnding.transform.Find("Label").GetComponent<UILabel>().text = Localization.Get("Hint" + hintNumber.ToString());
				}
			}
				SocialManager.Instance.UnlockProgressWelldoneAchievement();

			// 게임 자동 저장
			Autosave();
			EndingSetData();
			objMainUI.SetActive(false);
		} else { // Each Stg Clear
			if (posStage == 0) {
				SocialManager.Instance.UnlockProgressNewbiegAchievement();
			}

			SoundManager.Instance.StopBGM();
			SoundManager.Instance.PlayBGM("sfx_bgm_bad_ending", 0.35f);

			ClearStage();
		}
	}

	private void EnableEndingTouch() {
		isCanEndingTouch = true;
	}

	public void AddGradeCount() {
	}

	public int GetGradeCount() {
		return GradeCount;
	}

	private void LoadGradeCount() {
		// Unlike the other keys here, this one has no saveTempString prefix, so it is read the
		// same whatever that prefix holds.
		GradeCount = EncryptedPlayerPrefs.GetInt("gradeCount", GradeCount);
	}

	/// <summary>
	/// Maps GradeCount to a localized grade name. For example, 50 falls in 45–59 and gives Grade5.
	/// Anything below 10, including negative values, stays at Grade1, and 103 or more gives Grade8.
	/// </summary>
	private string GetGrade() {
		string grade = Localization.Get("Grade1");
		if (GradeCount >= 10 && GradeCount < 20) {
			grade = Localization.Get("Grade2");
		} else if (GradeCount >= 20 && GradeCount < 30) {
			grade = Localization.Get("Grade3");
		} else if (GradeCount >= 30 && GradeCount < 45) {
			grade = Localization.Get("Grade4");
		} else if (GradeCount >= 45 && GradeCount < 60) {
			grade = Localization.Get("Grade5");
		} else if (GradeCount >= 60 && GradeCount < 80) {
			grade = Localization.Get("Grade6");
		} else if (GradeCount >= 80 && GradeCount < 103) {
			grade = Localization.Get("Grade7");
		} else if (GradeCount >= 103) {
			grade = Localization.Get("Grade8");
		}

		return grade;
	}

	private void UpdateGrade() {
	}

	private void DisplayGrade() {
	}

	private void GradeChangedMessage() {
	}

	/// <summary>
	/// The high score is updated and saved as soon as the running score passes it, so no separate
	/// end-of-stage step is needed. The current score itself is saved only by SaveScore.
	/// </summary>
	public void AddScore(int score, Vector3 pos) {
		SetCurScore(GetCurScore() + score);
		if (GetCurScore() > GetHighscore()) {
			SetHighscore(GetCurScore());
			SaveHighscore();
		}
		
		UpdateScore();
		
		PickupMessage(pos, score.ToString(), 3, 1.0f);
	}

	private void SaveScore() {
		EncryptedPlayerPrefs.SetInt(saveTempString + "curscore", GetCurScore());
	}

	private void SaveHighscore() {
		// The key is per stage and uses posStage + 1. For example, posStage 2 writes to
		// "<prefix>3highscore". LoadHighscore builds the same string, so posStage must already be
		// set before either call.
		EncryptedPlayerPrefs.SetInt (saveTempString + (posStage + 1).ToString() + "highscore", GetHighscore());
	}

	private void UpdateScore() {
		labelScore.text = GetCurScore().ToString();
	}

	// 저장된 하이스코어 불러오기
	private void LoadHighscore() {
		SetHighscore(EncryptedPlayerPrefs.GetInt(saveTempString + (posStage + 1) + "highscore", highScore));
	}

	private void LoadCurScore() {
		// The label is refreshed right after loading so that it matches the restored value.
		SetCurScore(EncryptedPlayerPrefs.GetInt(saveTempString + "curscore", curScore));
		UpdateScore();
	}

	/// <summary>
	/// Hides and shows the renderer every term seconds until waitTime has passed. The end time is
	/// checked only at the start of each hide/show cycle, so the effect always finishes visible and
	/// can run up to 2 × term past waitTime. For example, waitTime 1 with term 0.1 gives about five
	/// blinks.
	/// </summary>
	public IEnumerator BlinkEffect(GameObject obj, float waitTime, float term) {
		float endTime = Time.time + waitTime;

		while (Time.time < endTime) {
			obj.GetComponent<Renderer>().enabled = false;
			yield return new WaitForSeconds(term);
			obj.GetComponent<Renderer>().enabled = true;
			yield return new WaitForSeconds(term);
		}
	}

	/// <summary>
	/// Order matters: the ending goes to credits only after EnableEndingTouch has run, and the
	/// result screen also goes to credits. A click on the credits loads MenuScene.
	/// </summary>
	public void OnClick() {
		if (objEnding.activeSelf && isCanEndingTouch) {
			objEnding.SetActive(false);
			objCredit.SetActive(true);
		} else if (objResult.activeSelf) {
			objResult.SetActive(false);
			objCredit.SetActive(true);
		} else if (objCredit.activeSelf) {
			Application.LoadLevel("MenuScene");
		}
	}

	// ---------------- Result
	public void UpdateResult() {
		// GameObject.Find matches only active objects by name, so each label must be active when
		// this runs, or GetComponent is called on null.
		GameObject.Find("Acquired Gold").GetComponent<UILabel>().text = Localization.Get("AcquiredGold") + " " + resultData.goldAmount.ToString();
		GameObject.Find("Clear Time").GetComponent<UILabel>().text = Localization.Get("ClearTime") + " " + GetSringClearTime (resultData.playTime);
		GameObject.Find("Save Kingdom").GetComponent<UILabel>().text = Localization.Get("SaveKingdom") + " " + resultData.saveKingdom.ToString();
		GameObject.Find("Death").GetComponent<UILabel>().text = Localization.Get("Death") + " " + resultData.deathCount.ToString();
		GameObject.Find("Kill Monster").GetComponent<UILabel>().text = Localization.Get("KillMonster") + " " + resultData.killTotal.ToString();
		GameObject.Find("Max Kill").GetComponent<UILabel>().text = Localization.Get("MaxKill") + " " + resultData.maxKill.ToString();

		// The clear time is posted and saved as whole milliseconds. For example, 3725.5 seconds
		// shows as "01:02:05" and is stored as 3725500.
		clearTime = GetIntClearTime(resultData.playTime);
		SocialManager.Instance.PostToLeaderboardCleartime(clearTime);
		EncryptedPlayerPrefs.SetInt (saveTempString + "clearTime", clearTime);
	}

	private string GetSringClearTime(float seconds) {
		System.TimeSpan t = System.TimeSpan.FromSeconds(seconds);
		return string.Format("{0:D2}:{1:D2}:{2:D2}",
		                     t.Hours, t.Minutes, t.Seconds);
	}

	private int GetIntClearTime(float seconds) {
		System.TimeSpan t = System.TimeSpan.FromSeconds(seconds);
		return (int)(t.TotalMilliseconds);
	}

	/// <summary>
	/// Each achievement is reported once per session, at 1,000,000,000 and 10,000,000,000 gold, and
	/// the isRich and isMillion flags stop repeats. The total is not saved here; SaveAcquiredGold
	/// writes it.
	/// </summary>
	public void AddAcquiredGold(long gold) {
		resultData.goldAmount += gold;

		if (resultData.goldAmount >= 1000000000 && isRich == false) {
			SocialManager.Instance.UnlockProgressRichAchievement();
			isRich = true;
		}

		if (resultData.goldAmount >= 10000000000 && isMillion == false) {
			SocialManager.Instance.UnlockProgressMilionAchievement();
			isMillion = true;
		}
	}

	private void SaveAcquiredGold() {
		EncryptedPlayerPrefs.SetLong (saveTempString + "goldAmount", resultData.goldAmount);
	}

	public void AddSaveKingdom() {
		resultData.saveKingdom++;
		EncryptedPlayerPrefs.SetInt (saveTempString + "saveKingdom", resultData.saveKingdom);

		SocialManager.Instance.UnlockProgressBeginningAchievement();
	}

	public void AddDeath() {
		resultData.deathCount++;
		EncryptedPlayerPrefs.SetInt (saveTempString + "deathCount", resultData.deathCount);

		if (resultData.deathCount >= 100) {
			SocialManager.Instance.UnlockProgressNotAfraidAchievement();
		}
	}

	public void AddKillMonster() {
		resultData.killTotal++;
		Debug.Log("Kill = " + resultData.killTotal);
		// Progress is reported with the running total on every kill, so the achievement side has
		// to handle repeated values.
		SocialManager.Instance.UnlockProgressMonsterKillAchievements(resultData.killTotal);
		
		EncryptedPlayerPrefs.SetInt (saveTempString + "killTotal", resultData.killTotal);
	}

	public void SetMaxKill (int count) {
		resultData.maxKill = count;
		EncryptedPlayerPrefs.SetInt (saveTempString + "maxKill", resultData.maxKill);
	}

	public int GetMaxKill() {
		return resultData.maxKill;
	}

	private void CheckReadyBoss() {
		// Matches only the exact value 30. A jump past 30 without landing on it never sets the
		// flag.
		if (MonsterLevel == 30) {
			isBossReady = true;
		}
	}

	#region [Hidden Artifact]Display Decorater Destroy Artifact
	/// <summary>
	/// The grant is tried only when the counter reaches exactly 10. If no artifact is owned at that
	/// moment, later increments pass 10 and never try again until InitDestroyDeco resets the
	/// counter.
	/// </summary>
	public void IncreaseDestroyDeco() {
		countDestoryDeco++;
		if (countDestoryDeco == 10) {
			if (GetArtifactCount() == 0) {
				return;
			}

			bHaveDecoArtifact = true;
			EncryptedPlayerPrefs.SetInt (saveTempString + "HaveDecoArtifact", 1);
		}
	}

	public void InitDestroyDeco() {
		countDestoryDeco = 0;
	}

	public bool HaveDecoArtifact() {
		return bHaveDecoArtifact;
	}
	#endregion

	#region [Hidden Artifact]Get Death Artifact
	public void SetDeathArtifact() {
		if (GetArtifactCount() == 0) {
			return;
		}
		
		bHaveDeathArtifact = true;
		EncryptedPlayerPrefs.SetInt (saveTempString + "HaveDeathArtifact", 1);
	}

	public bool HaveDeathArtifact() {
		return bHaveDeathArtifact;
	}
	#endregion

	#region [Hidden Artifact]Chest Open x11_KEY
	public void CheckChestArtifact() {
		// Needs exactly 11 chest appearances while bFirstOpenChest is still true.
		// DisableFirstOpenChest turns this path off.
		if (countAppearChest == 11 && bFirstOpenChest == true) {
			if (GetArtifactCount() == 0) {
				return;
			}

			bHaveChestArtifact = true;
			EncryptedPlayerPrefs.SetInt (saveTempString + "HaveChestArtifact", 1);
		}
	}

	public void DisableFirstOpenChest() {
		bFirstOpenChest = false;
	}

	public bool HaveChestArtifact() {
		return bHaveChestArtifact;
	}
	#endregion

	#region [Hidden Artifact]Unbelievable Potion
	/// <summary>
	/// Like the other hidden-artifact setters, it does nothing while no ordinary artifact is owned.
	/// Once granted, the flag is saved as 1.
	/// </summary>
	public void CheckPotionArtifact() {
		if (GetArtifactCount() == 0) {
			return;
		}

		bHavePotionArtifact = true;
		EncryptedPlayerPrefs.SetInt (saveTempString + "HavePotionArtifact", 1);
	}

	public bool HavePotionArtifact() {
		return bHavePotionArtifact;
	}
	#endregion

	#region [Hidden Artifact]Divine Technique, His Holiness Transcendent Technique
	public void SetTechicArtifact() {
		if (GetArtifactCount() == 0) {
			return;
		}

		bHaveTechnicArtifact = true;
		EncryptedPlayerPrefs.SetInt (saveTempString + "HaveTechnicArtifact", 1);
	}
	
	public bool HaveTechnicArtifact() {
		return bHaveTechnicArtifact;
	}
	#endregion

	/// <summary>
	/// The set is tried only when the artifact is not already held, which avoids rewriting the
	/// saved flag.
	/// </summary>
	public void ClickSecretSpot() {		
		if (!HaveSkyArtifact()) { 
			SetSkyArtifact();
		}
	}

	#region [Hidden Artifact]Meteor Artifact
	public void SetSkyArtifact() {
		if (GetArtifactCount() == 0) {
			return;
		}

		bHaveSkyArtifact = true;
		EncryptedPlayerPrefs.SetInt (saveTempString + "HaveSkyArtifact", 1);
	}
	
	public bool HaveSkyArtifact() {
		return bHaveSkyArtifact;
	}
	#endregion

	/// <summary>
	/// With 10 or more owned, it only reports achievements. Otherwise it draws 1–10 (the upper
	/// bound is exclusive) until it finds a position that reads 0, then sets it, shows the message
	/// and applies its effect.
	/// </summary>
	public void GetArtifact() {
		if (GetArtifactCount () >= 10) {
			Debug.Log("Full Normal Artifact!!");
			SocialManager.Instance.UnlockProgressArtifactAchievements(GetArtifactCount());
			return;
		}

		while (true) {
			int rand = Random.Range(1, 11);
			
			if (GetArtifactState(rand) == 0) {
				SetArtifact(rand);
				FindArtifactMessage();
				GetArtifactEffect(rand);
				break;
			}
		}
	}

	/// <summary>
	/// Draws 1–20. With type 0, any draw below 13 becomes posStage + 1, so 12 of the 20 draws give
	/// the current stage's artifact. With posStage 4, a draw of 7 gives 5, while a draw of 15 stays
	/// 15.
	/// </summary>
	public void GetArtifactForEndless(int type = 0) {
		int artifactNum = Random.Range (1, 21);
		
		if (artifactNum < 13 && type == 0) {
			artifactNum = posStage + 1;
		}
		
		// A maxed pick is swapped for the result of GetArtfactNotMaxNum. A result of 0 ends the
		// award before any message or change.
		if (IsArftifactMaxLevel(artifactNum)) {
			artifactNum = GetArtfactNotMaxNum();
		} // 해당 아티팩트가 맥스 레벨일 경우 일반 아티팩트를 드랍시킴

		if (artifactNum == 0) { return; }

		FindArtifactMessage();
		
		// Marks ownership only for a new artifact, then raises its level in both cases. Every
		// award therefore also goes through UpgradeArtifact's save and notices.
		if (GetArtifactState(artifactNum) == 0) {
			SetArtifact(artifactNum);
		}
		
		UpgradeArtifact(artifactNum);
		GetArtifactEffect(artifactNum);
		SocialManager.Instance.UnlockProgressArtifactAchievements(GetArtifactCount());
		
	}
	
}
