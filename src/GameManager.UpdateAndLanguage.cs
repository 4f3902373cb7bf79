/*
 * Handles per-frame timing and input for the game, chooses the display language and font, and
 * resets the per-run result and artifact records. Update adds non-paused time to resultData, ends
 * a real-time-limited slow-motion period, decays camera shake, and routes touch and key input.
 * Escape closes the topmost open layer, one per press. FixedUpdate advances the scrolling world
 * only while IsScroll() is true. SetLanguage and LanguageChange both set Localization.language and
 * pickupFont first and then call LocalizeProceed, which pushes pickupFont onto every listed UI
 * label, so pickupFont must be assigned before LocalizeProceed runs.
 */
using UnityEngine;
using System.Text;

public partial class GameManager : MonoBehaviour 
{
	#region public Define, Enum, Struct

	/// <summary>
	/// Statistics for one run. playTime is in seconds and is added to in Update on each frame whose
	/// state is not PAUSE. goldAmount is a long so large gold totals do not overflow an int.
	/// </summary>
	public struct ResultData
	{
		public float playTime;
		public int deathCount;
		public int maxKill;
		public int killTotal;
		public long goldAmount;
		public int saveKingdom;
	}

	/// <summary>
	/// Artifact bonuses as plain integers. InitArtifactAbility sets every one of these fields to
	/// zero, which gives the same values as a default-constructed struct.
	/// </summary>
	public struct ArtifactAbility
	{
		public int criticalRate;
		public int meleeAttackRate;
		public int skillAttackRate;
		public int defenceRate;
		public int chanceHPPotionRecover;
		public int hpMaxRate;
		public int getGoldRate;
		public int kockbackRate;
		public int manaRecoverRate;
		public int manaMaxRate;
		public int chanceManaRecover;
		public int rateManaRecover;
		public int chanceDropGem;
		public int chanceProtect;
		public int chanceAirSkill;
		public int chanceAddSkill;
		public int numAddSkill;
		public int chanceHPRecover;
		public int rateHPRecover;
		public int chanceManaPotionRecover;
		public int chanceCriticalKnockback;
		public int rateTreasureReward;
		public int chanceExplosion;
	}

	/// <summary>
	/// One integer level per artifact. Because this is a struct, reading the field into a local
	/// copies it, so changes must be written back to the field to take effect.
	/// </summary>
	public struct ArtifactLevel
	{
		public int SkullRingLevel;
		public int HeartStoneLevel;
		public int RingStrengthLevel;
		public int GauntletShadowLevel;
		public int MagicBookLevel;
		public int NecklaceDefenceLevel;
		public int MushroomLifeLevel;
		public int EyeTreaureLevel;
		public int SkullAccessoryLevel;
		public int ManaMarbleLevel;
		public int MushroomManaLevel;
		public int NecklaceManaLevel;
		public int NecklaceTreasureLevel;
		public int JewelProtectectionLevel;
		public int SpellBookRecluseLevel;
		public int SpellBookDestroyerLevel;
		public int RingHealthLevel;
		public int RingManaLevel;
		public int FeatherGriffonLevel;
		public int CandlestickLuckLevel;
		public int LampMagicLevel;
	}

	#endregion

	#region private Define, Enum

	private enum Condition
	{
		TREND_ON,
		TREND_OFF,
		BUILD_ON,
		BUILD_OFF,
		SCROLL,
		STOP,
		NONE,
	}

	private enum WallCondition
	{
		START_WALL,
		ENTER_WALL,
		SUBROAD,
		NONE,
	}

	private enum MonsterCondition			// 다음 몬스터 등장 조건
	{
		CLEAR_WAVE,
		CLEAR_KILL,
		CLEAR_TIME,
	}

	#endregion

	/// <summary>
	/// Runs once per rendered frame. The work is ordered: timers and camera first, then touch, then
	/// Escape, then gameplay keys. An Escape branch that returns also skips the V, S and arrow-key
	/// checks for that frame.
	/// </summary>
	private void Update()
	{
		// play time
		if(GetState() != GameState.PAUSE)
		{
			// Time.deltaTime is scaled by Time.timeScale, so while slow motion is active the
			// recorded play time grows more slowly than wall-clock time.
			resultData.playTime += Time.deltaTime;
		}

		CheckTutorialViral();

		UpdateChargeBar();

		// Slow motion is timed with Time.realtimeSinceStartup, which ignores timeScale, so the
		// slow period lasts timeTerm real seconds. For example, timeCheck 10.0 and timeTerm 0.5
		// end it on the first frame after real time passes 10.5.
		if(isTimeSlow == true)
		{
			//time slow 적용
			Debug.Log("timeTerm : " + (Time.realtimeSinceStartup - timeCheck));
			if(Time.realtimeSinceStartup - timeCheck > timeTerm)
			{
				// Clearing the flag and putting timeScale back to 1 ends the slow period. timeTerm
				// is zeroed so a stale duration is not reused by the next slow period.
				timeTerm = 0f;
				isTimeSlow = false;
				Time.timeScale = 1f;
			}
		}

		// 카메라 흔들기
		if(shake_intensity > 0)
		{
			// Each frame offsets the camera from originPosition by a random point inside a sphere
			// of radius shake_intensity, then lowers the intensity by a fixed step. The decay is
			// per frame, not per second. With intensity 0.3 and decay 0.05, the shake lasts about
			// six frames whatever the frame rate.
			mainCameraTransform.position = this.originPosition + Random.insideUnitSphere * shake_intensity;
			shake_intensity -= shake_decay;
		}
		else
		{
			// Once the shake has run out, the camera is set back to originPosition on every frame.
			// Any other change to mainCameraTransform.position is therefore overwritten unless
			// originPosition is changed too.
			mainCameraTransform.position = this.originPosition;
		}

		// 화면 터치, ESC 아무거나 감지
		if(Input.GetMouseButtonDown(0))
		{
			// 터치한 부분에 팁이 있다면 지우기
			if(objTipTooltip.activeSelf == true)
			{
				// A left click or touch anywhere closes the tip tooltip if it is showing. The
				// click position is not checked.
				DeactiveTutorialTipTooltip();
			}
		}

		// Escape closes one layer per press, in this priority: options, artifact inventory,
		// generic popup, pause panel. Each of these returns at once, so a lower layer is only
		// handled on a later press.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// 옵션 창이 켜져있으면 끄기
			if(OptionManager.Instance.IsOpend())
			{
				CloseOption();
				return;
			}
			// 아티팩트 창이 켜져있으면 끄기
			if(ArtifactEquipManager.Instance.IsOpened())
			{
				CloseArtifactInven();
				return;
			}
			// Popupdl 켜져있으면 끄기
			if(DeactivePopup())
			{
				return;
			}
			// 팝업이 켜져있으면 끄기
			if(objPause.activeSelf)
			{
				// Hiding the pause panel does not restore play by itself. SetState(GameState.PLAY)
				// has to follow it.
				DisablePause();
				SetState(GameState.PLAY);

				return;
			}
			// 상점이 켜져 있으면 끄기
			if(GetState() == GameState.SHOP)
			{
				CloseShop();
			}
			// 플레이 중이면 팝업 띄우기
			else if(GetState() == GameState.PLAY)
			{
				ActivePause();
			}
			
			// 메인으로 돌아가시겠습니까?
			else if(objGotoMenu.activeSelf)
			{
				CancelMainMenu();
			}
			// 부활하시겠습니까?
			else if(objRebirth.activeSelf)
			{
				CancelRebirth();
			}
			// 다시 하시겠습니까?
			else if(objGameover.activeSelf)
			{
				// On the game-over panel, Escape goes straight to the main menu instead of
				// cancelling a prompt.
				GotoMainMenu();
			}
		}
		// Skillball 슈팅
		if(Input.GetKeyDown(KeyCode.V))
		{
			// Skill shooting and the special item respond only in the PLAY state, so these keys do
			// nothing while paused or in the shop.
			if(GetState() == GameState.PLAY)
			{
				CharacterManager.Instance.SkillAttack(0);
			}
		}
		// 특수 아이템 
		if(Input.GetKeyDown(KeyCode.S))
		{
			if(GetState() == GameState.PLAY)
			{
				UseSpecialItem();
			}
		}
		// Arrow keys call the menu navigation methods in any game state. Whatever state gating
		// exists has to happen inside those methods.
		if(Input.GetKeyDown(KeyCode.UpArrow))
		{
			ChangeUpMenu();
		}
		if(Input.GetKeyDown(KeyCode.DownArrow))
		{
			ChangeDownMenu();
		}
		if(Input.GetKeyDown(KeyCode.LeftArrow))
		{
			ChangeLeftMenu();
		}
		if(Input.GetKeyDown(KeyCode.RightArrow))
		{
			ChangeRightMenu();
		}
	}

	/// <summary>
	/// Runs on Unity's fixed physics timestep, so distance advances by updateUnit per step and does
	/// not depend on frame rate. The three pickup calls run before DistanceProceed in each step
	/// where scrolling is active.
	/// </summary>
	private void FixedUpdate()
	{
		if(IsScroll())
		{
			PickupDeco();
			PickupMonster();
			PickupBonfire();

			DistanceProceed(updateUnit);
		}
	}

	/// <summary>
	/// Application.systemLanguage.ToString() yields the SystemLanguage enum name, such as "Korean".
	/// The lowercase labels are also accepted as alternatives. Each case sets the language key and
	/// font, then calls LocalizeProceed. Any unmatched language falls to English with enFont.
	/// </summary>
	private void SetLanguage()
	{
		string sysLanguage = Application.systemLanguage.ToString();

		switch(sysLanguage)
		{
		case "koreana":
		case "Korean":
			Localization.language = "Korean";
			// Traditional and simplified Chinese share chFont. Portuguese, German, Spanish and
			// Italian reuse enFont. Vietnamese and Turkish use commonFont.
			pickupFont = krFont;
			LocalizeProceed();
			break;
		case "japanese":
		case "Japanese":
			Localization.language = "Japanese";
			pickupFont = jaFont;
			LocalizeProceed();
			break;
		case "tchinese":
		case "ChineseTraditional":
			Localization.language = "ChineseTraditional";
			pickupFont = chFont;
			LocalizeProceed();
			break;
		case "schinese":
		case "ChineseSimplified":
			Localization.language = "ChineseSimplified";
			pickupFont = chFont;
			LocalizeProceed();
			break;

		// A plain "Chinese" system language is resolved from the stored "ChineseFont" preference.
		// Only the exact string "Traditional" picks traditional Chinese. A missing key returns the
		// empty default and so picks simplified.
		case "Chinese":
			string chineseString = EncryptedPlayerPrefs.GetString("ChineseFont", string.Empty);
			
			if(chineseString == "Traditional")
			{
				Localization.language = "ChineseTraditional";
				pickupFont = chFont;
				LocalizeProceed();
			}
			else
			{
				Localization.language = "ChineseSimplified";
				pickupFont = chFont;
				LocalizeProceed();
			}
			break;
		case "portuguese":
		case "Portuguese":
			Localization.language = "Portuguese";
			pickupFont = enFont;
			LocalizeProceed();
			break;
		case "german":
		case "German":
			Localization.language = "German";
			pickupFont = enFont;
			LocalizeProceed();
			break;
		case "russian":
		case "Russian":
			Localization.language = "Russian";
			pickupFont = ruFont;
			LocalizeProceed();
			break;
		case "vietnamese":
		case "Vietnamese":
			Localization.language = "Vietnamese";
			pickupFont = commonFont;
			LocalizeProceed();
			break;
		case "spanish":
		case "Spanish":
			Localization.language = "Spanish";
			pickupFont = enFont;
			LocalizeProceed();
			break;
		case "italian":
		case "Italian":
			Localization.language = "Italian";
			pickupFont = enFont;
			LocalizeProceed();
			break;
		case "turkish":
		case "Turkish":
			Localization.language = "Turkish";
			pickupFont = commonFont;
			LocalizeProceed();
			break;
		default:
			Localization.language = "English";
			pickupFont = enFont;
			LocalizeProceed();
			break;
		}
	}

	//실험용
	private void LanguageChange()
	{
		// Cycles through the twelve languages in the switch order. The counter is incremented
		// before it is used, so from 11 it becomes 12, wraps to 0, and selects Korean. Every value
		// 0 to 11 has a case, so a language is always applied.
		numLang++;
		
		if(numLang > 11)
		{
			numLang = 0;
		}

		switch(numLang)
		{
		case 0:
			Localization.language = "Korean";
			pickupFont = krFont;
			LocalizeProceed();
			break;
		case 1:
			Localization.language = "Japanese";
			pickupFont = jaFont;
			LocalizeProceed();
			break;
		case 2:
			Localization.language = "ChineseTraditional";
			pickupFont = chFont;
			LocalizeProceed();
			break;
		case 3:
			Localization.language = "ChineseSimplified";
			pickupFont = chFont;
			LocalizeProceed();
			break;
		case 4:
			Localization.language = "Portuguese";
			pickupFont = enFont;
			LocalizeProceed();
			break;
		case 5:
			Localization.language = "German";
			pickupFont = enFont;
			LocalizeProceed();
			break;
		case 6:
			Localization.language = "Russian";
			pickupFont = ruFont;
			LocalizeProceed();
			break;
		case 7:
			Localization.language = "Vietnamese";
			pickupFont = commonFont;
			LocalizeProceed();
			break;
		case 8:
			Localization.language = "Spanish";
			pickupFont = enFont;
			LocalizeProceed();
			break;
		case 9:
			Localization.language = "Italian";
			pickupFont = enFont;
			LocalizeProceed();
			break;
		case 10:
			Localization.language = "Turkish";
			pickupFont = commonFont;
			LocalizeProceed();
			break;
		case 11:
			Localization.language = "English";
			pickupFont = enFont;
			LocalizeProceed();
			break;
		}

		// The progress display is refreshed after the language switch so its text matches the new
		// language.
		UpdateProgress(false);
	}

	/// <summary>
	/// Applies pickupFont to the referenced labels and to child labels found by name. Each chained
	/// FindChild assumes the named child exists. A renamed or missing child makes the lookup return
	/// null, and the next call then throws a NullReferenceException partway through, leaving later
	/// labels on the old font.
	/// </summary>
	private void LocalizeProceed()
	{
		labelHp.trueTypeFont = pickupFont;
		labelMp.trueTypeFont = pickupFont;

		// Languages other than English get fixed, enlarged sizes for these labels. The English
		// path does not touch font sizes at all, so they keep whatever values they already hold.
		if (Localization.language != "English") {
			labelHp.fontSize = 30;
			labelMp.fontSize = 30;
			labelShop.fontSize = 40;
			labelBoss.fontSize = 40;
			labelTooltip.fontSize = 35;
			labelArtifact.fontSize = 30;
			objTutorial.transform.FindChild("Move").FindChild("Label").gameObject.GetComponent<UILabel>().fontSize = 35;
			objTutorial.transform.FindChild("Potion").FindChild("Label").gameObject.GetComponent<UILabel>().fontSize = 35;
			objTutorial.transform.FindChild("Shop").FindChild("Label").gameObject.GetComponent<UILabel>().fontSize = 35;
			objTutorial.transform.FindChild("Skill").FindChild("Label").gameObject.GetComponent<UILabel>().fontSize = 35;
			objTutorial.transform.FindChild("Key").FindChild("Label").gameObject.GetComponent<UILabel>().fontSize = 35;
			objTutorial.transform.FindChild("Record").FindChild("Label").gameObject.GetComponent<UILabel>().fontSize = 35;
		}

		//아티팩트 위치 조정
		labelArtifact.trueTypeFont = pickupFont;
		// Lays out the three slots to the right of the Artifact object's label, based on its
		// printed width. With a width of 120, slot 1 goes to x 140, slot 2 to 220 and slot 3 to
		// 300. All three take their y and z from slot 1's current position. GameObject.Find only
		// finds active objects, so "Artifact" must be active when this runs.
		GameObject obj = GameObject.Find("Artifact");
		Vector2 size = obj.transform.FindChild("Label").GetComponent<UILabel>().printedSize;
		Vector3 chagePos = obj.transform.FindChild("1").transform.localPosition;
		chagePos.x = size.x + 20f;
		obj.transform.FindChild("1").transform.localPosition = chagePos;
		chagePos.x += 80f;
		obj.transform.FindChild("2").transform.localPosition = chagePos;
		chagePos.x += 80f;
		obj.transform.FindChild("3").transform.localPosition = chagePos;

		labelShop.trueTypeFont = pickupFont;
		labelBoss.trueTypeFont = pickupFont;
		labelCharacter.trueTypeFont = pickupFont;
		labelItem.trueTypeFont = pickupFont;
		labelMonster.trueTypeFont = pickupFont;
		labelPotion.trueTypeFont = pickupFont;
		labelTooltip.trueTypeFont = pickupFont;

		labelArmor.trueTypeFont = pickupFont;
		labelHelmet.trueTypeFont = pickupFont;
		labelPatns.trueTypeFont = pickupFont;

		// In endless mode the label's localization key is switched to "glovesLabel". Nothing here
		// switches it back, so the change lasts for as long as that UILocalize component does.
		if(isEndlessMode == true)
		{
			//방무구 장갑 -> 글러브
			labelPatns.gameObject.GetComponent<UILocalize>().key = "glovesLabel";
		}
		
		labelShield.trueTypeFont = pickupFont;
		labelWeapon.trueTypeFont = pickupFont;
		labelShoes.trueTypeFont = pickupFont;

		labelStr.trueTypeFont = pickupFont;
		labelDex.trueTypeFont = pickupFont;
		labelInt.trueTypeFont = pickupFont;
		labelEnd.trueTypeFont = pickupFont;

		labelHPPotion.trueTypeFont = pickupFont;
		labelManaPotion.trueTypeFont = pickupFont;

		objItemPanel.transform.FindChild("UpgradeItemLabel").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objItemPanel.transform.FindChild("AddOptionLabel").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objItemPanel.transform.FindChild("BuyButton").FindChild("Label").gameObject.GetComponent<UILabel>().trueTypeFont = pickupFont;
		objItemPanel.transform.FindChild("EnchantButton").FindChild("Label").gameObject.GetComponent<UILabel>().trueTypeFont = pickupFont;

		objPotionPanel.transform.FindChild("hpLabel").FindChild("Button").FindChild("Label").gameObject.GetComponent<UILabel>().trueTypeFont = pickupFont;
		objPotionPanel.transform.FindChild("manaLabel").FindChild("Button").FindChild("Label").gameObject.GetComponent<UILabel>().trueTypeFont = pickupFont;

		objCharPanel.transform.FindChild("strLabel").transform.FindChild("Button").FindChild("Label").gameObject.GetComponent<UILabel>().trueTypeFont = pickupFont;
		objCharPanel.transform.FindChild("intLabel").transform.FindChild("Button").FindChild("Label").gameObject.GetComponent<UILabel>().trueTypeFont = pickupFont;
		objCharPanel.transform.FindChild("hpLabel").transform.FindChild("Button").FindChild("Label").gameObject.GetComponent<UILabel>().trueTypeFont = pickupFont;
		objCharPanel.transform.FindChild("dexLabel").transform.FindChild("Button").FindChild("Label").gameObject.GetComponent<UILabel>().trueTypeFont = pickupFont;

		objGemPanel.transform.FindChild("Inapp1").FindChild("Gem").FindChild("Bonus").gameObject.GetComponent<UILabel>().trueTypeFont = pickupFont;
		objGemPanel.transform.FindChild("Inapp1").FindChild("Button").FindChild("Label").gameObject.GetComponent<UILabel>().trueTypeFont = pickupFont;
		objGemPanel.transform.FindChild("Inapp2").FindChild("Gem").FindChild("Bonus").gameObject.GetComponent<UILabel>().trueTypeFont = pickupFont;
		objGemPanel.transform.FindChild("Inapp2").FindChild("Button").FindChild("Label").gameObject.GetComponent<UILabel>().trueTypeFont = pickupFont;
		objGemPanel.transform.FindChild("Inapp3").FindChild("Gem").FindChild("Bonus").gameObject.GetComponent<UILabel>().trueTypeFont = pickupFont;
		objGemPanel.transform.FindChild("Inapp3").FindChild("Button").FindChild("Label").gameObject.GetComponent<UILabel>().trueTypeFont = pickupFont;
		objGemPanel.transform.FindChild("Inapp4").FindChild("Gem").FindChild("Bonus").gameObject.GetComponent<UILabel>().trueTypeFont = pickupFont;
		objGemPanel.transform.FindChild("Inapp4").FindChild("Button").FindChild("Label").gameObject.GetComponent<UILabel>().trueTypeFont = pickupFont;
		objGemPanel.transform.FindChild("Inapp5").FindChild("Gem").FindChild("Bonus").gameObject.GetComponent<UILabel>().trueTypeFont = pickupFont;
		objGemPanel.transform.FindChild("Inapp5").FindChild("Button").FindChild("Label").gameObject.GetComponent<UILabel>().trueTypeFont = pickupFont;
		objGemPanel.transform.FindChild("Ment").gameObject.GetComponent<UILabel>().trueTypeFont = pickupFont;
		// The gem panel message is hidden when isAdmob is false. This method never reactivates it.
		if (!isAdmob) {
			objGemPanel.transform.FindChild("Ment").gameObject.SetActive (false);
		}

		objBadEnding.GetComponent<UILabel>().trueTypeFont = pickupFont;
		objBadEnding.transform.Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objRealEnding.GetComponent<UILabel>().trueTypeFont = pickupFont;
		
		// The Result child is looked up once and reused for all seven statistic labels below it.
		GameObject objResultResult = objResult.transform.FindChild("Result").gameObject;
		objResultResult.transform.FindChild("Title").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objResultResult.transform.FindChild("Save Kingdom").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objResultResult.transform.FindChild("Clear Time").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objResultResult.transform.FindChild("Kill Monster").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objResultResult.transform.FindChild("Acquired Gold").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objResultResult.transform.FindChild("Max Kill").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objResultResult.transform.FindChild("Death").GetComponent<UILabel>().trueTypeFont = pickupFont;

		objTutorial.transform.FindChild("Move").FindChild("Label").gameObject.GetComponent<UILabel>().trueTypeFont = pickupFont;
		objTutorial.transform.FindChild("Move").FindChild("Accept").FindChild("Label").gameObject.GetComponent<UILabel>().trueTypeFont = pickupFont;
		objTutorial.transform.FindChild("Potion").FindChild("Label").gameObject.GetComponent<UILabel>().trueTypeFont = pickupFont;
		objTutorial.transform.FindChild("Shop").FindChild("Label").gameObject.GetComponent<UILabel>().trueTypeFont = pickupFont;
		objTutorial.transform.FindChild("Skill").FindChild("Label").gameObject.GetComponent<UILabel>().trueTypeFont = pickupFont;
		objTutorial.transform.FindChild("Key").FindChild("Label").gameObject.GetComponent<UILabel>().trueTypeFont = pickupFont;
		objTutorial.transform.FindChild("Record").FindChild("Label").gameObject.GetComponent<UILabel>().trueTypeFont = pickupFont;

		objMainUI.transform.FindChild("GameOver").FindChild("MainMenuButton").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objMainUI.transform.FindChild("GameOver").FindChild("RetryButton").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objMainUI.transform.FindChild("GameOver").FindChild("ShopButton").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

		objMainUI.transform.FindChild("BreakTime").FindChild("MainMenuButton").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objMainUI.transform.FindChild("BreakTime").FindChild("ShopButton").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objMainUI.transform.FindChild("BreakTime").FindChild("KeeponButton").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		
		objMainUI.transform.FindChild("SpeedPanel").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objMainUI.transform.FindChild("AutoButton").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

		objGotoMenu.transform.FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objGotoMenu.transform.Find("Yes").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objGotoMenu.transform.Find("No").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

		objGoButton.transform.Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

		objPause.transform.Find("ResumeButton").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objPause.transform.Find("ArtifactButton").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objPause.transform.Find("OptionButton").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objPause.transform.Find("QuitButton").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		
		objShop.transform.Find("CloseButton").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objShop.transform.Find("CloseButtonNoPad").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objShop.transform.Find("FreeGems1").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objShop.transform.Find("FreeGems2").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

		objCharacterUp.transform.FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objCharacterUp.transform.Find("Accept").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objCharacterUp.transform.Find("Cancel").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		
		objItemUp.transform.FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objItemUp.transform.Find("Accept").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objItemUp.transform.Find("Cancel").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

		objTipAbility.transform.FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objTipAbility.transform.Find("Accept").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

		objTipPotion.transform.FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objTipPotion.transform.Find("Yes").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objTipPotion.transform.Find("No").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

		objTipAngel.transform.FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objTipAngel.transform.Find("Accept").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

		objTipAir.transform.FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objTipAir.transform.Find("Accept").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		
		objTipChest.transform.FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objTipChest.transform.Find("Accept").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

		objTipTooltip.transform.FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

		objTipShop.transform.FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objTipShop.transform.Find("Accept").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

		objTipDeco.transform.FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objTipDeco.transform.Find("Accept").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

		objTipCharge.transform.FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objTipCharge.transform.Find("Accept").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

		objTipSpecial.transform.FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objTipSpecial.transform.Find("Accept").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

		objViral1.transform.FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objViral1.transform.Find("Accept").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objViral1.transform.Find("Cancel").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objViral2.transform.FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objViral2.transform.Find("Accept").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objViral2.transform.Find("Cancel").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objViral3.transform.FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objViral3.transform.Find("Accept").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objViral3.transform.Find("Cancel").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objViral4.transform.FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objViral4.transform.Find("Accept").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objViral4.transform.Find("Cancel").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objViral5.transform.FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objViral5.transform.Find("Accept").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objViral5.transform.Find("Cancel").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

		objShare.transform.FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objShare.transform.Find("Cancel").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

		objBuyPotion.transform.FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objBuyPotion.transform.Find("Accept").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objBuyPotion.transform.Find("Cancel").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

		objOptionWindow.transform.FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objOptionWindow.transform.FindChild("labelWeather").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objOptionWindow.transform.FindChild("labelMusic").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objOptionWindow.transform.FindChild("labelSound").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objOptionWindow.transform.FindChild("labelVibrate").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objOptionWindow.transform.FindChild("labelButton").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objOptionWindow.transform.FindChild("CloseButton").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

		// The character dialogue text belongs to CharacterManager's object, so
		// CharacterManager.Instance must already exist when localization runs.
		CharacterManager.Instance.objCharacterDialogue.transform.FindChild("text").gameObject.GetComponent<UILabel>().trueTypeFont = pickupFont;

		objArtifactPanel.transform.FindChild("Title").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objArtifactPanel.transform.FindChild("Ment").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objArtifactPanel.transform.FindChild("InfoButton").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objArtifactPanel.transform.FindChild("CloseButton").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

		objMark.transform.FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

		objGameover.transform.Find("Rebirth").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objRebirth.transform.FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objRebirth.transform.Find("Yes").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objRebirth.transform.Find("No").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objRebirth.transform.Find("Gem").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

		// The progress label is set last. LanguageChange refreshes its content afterwards through
		// UpdateProgress.
		labelProgress.trueTypeFont = pickupFont;
	}
	
	/// <summary>
	/// Zeroes the run counters and play time so a new run starts its statistics from nothing.
	/// Update then adds to playTime again on each non-paused frame.
	/// </summary>
	private void InitResultData()
	{
		resultData.deathCount = 0;
		resultData.goldAmount = 0;
		resultData.maxKill = 0;
		resultData.killTotal = 0;
		resultData.playTime = 0f;
	}

	/// <summary>
	/// Assigns zero to each ability field, clearing all artifact bonuses so none carry over.
	/// </summary>
	private void InitArtifactAbility()
	{
		artifactAbility.chanceHPPotionRecover = 0;
		artifactAbility.criticalRate = 0;
		artifactAbility.meleeAttackRate = 0;
		artifactAbility.skillAttackRate = 0;
		artifactAbility.defenceRate = 0;
		artifactAbility.hpMaxRate = 0;
		artifactAbility.getGoldRate = 0;
		artifactAbility.kockbackRate = 0;
		artifactAbility.manaRecoverRate = 0;
		artifactAbility.manaMaxRate = 0;
		artifactAbility.chanceManaRecover = 0;
		artifactAbility.rateManaRecover = 0;
		artifactAbility.chanceDropGem = 0;
		artifactAbility.chanceProtect = 0;
		artifactAbility.chanceAirSkill = 0;
		artifactAbility.chanceAddSkill = 0;
		artifactAbility.numAddSkill = 0;
		artifactAbility.chanceHPRecover = 0;
		artifactAbility.rateHPRecover = 0;
		artifactAbility.chanceManaPotionRecover = 0;
		artifactAbility.chanceCriticalKnockback = 0;
		artifactAbility.rateTreasureReward = 0;
		artifactAbility.chanceExplosion = 0;
	}
	
	/// <summary>
	/// Assigns zero to the artifact level fields listed here, so any level value not assigned below
	/// keeps its current value.
	/// </summary>
	private void InitArtifactLevel()
	{
		artifactLevel.SkullRingLevel = 0;
		artifactLevel.HeartStoneLevel = 0;
		artifactLevel.RingStrengthLevel = 0;
		artifactLevel.MagicBookLevel = 0;
		artifactLevel.NecklaceDefenceLevel = 0;
		artifactLevel.MushroomLifeLevel = 0;
		artifactLevel.EyeTreaureLevel = 0;
		artifactLevel.SkullAccessoryLevel = 0;
		artifactLevel.ManaMarbleLevel = 0;
		artifactLevel.MushroomManaLevel = 0;
		artifactLevel.NecklaceManaLevel = 0;
		artifactLevel.NecklaceTreasureLevel = 0;
		artifactLevel.JewelProtectectionLevel = 0;
		artifactLevel.SpellBookRecluseLevel = 0;
		artifactLevel.SpellBookDestroyerLevel = 0;
		artifactLevel.RingHealthLevel = 0;
		artifactLevel.RingManaLevel = 0;
		artifactLevel.FeatherGriffonLevel = 0;
		artifactLevel.CandlestickLuckLevel = 0;
		artifactLevel.LampMagicLevel = 0;
	}
}
