/*
 * Part of GameManager that runs popups and one-time tutorial tips, resets saved progress on game
 * over, ending and rebirth, and handles the pause and option menus, artifact pickup display,
 * weather, button layout and hit-combo scoring. Most popups follow one pattern. An Active method
 * shows a panel, sets its tutorial flag to 1 and stores it in EncryptedPlayerPrefs, then sets
 * PAUSE and sets Time.timeScale to 0. The matching Deactive method hides the panel and restores
 * PLAY and a time scale of 1. Accept and Cancel handlers call the Deactive method first and then
 * grant a reward or open the shop. Timed follow-ups are scheduled with Invoke, which runs on
 * scaled time.
 */
using UnityEngine;
using System.Text;
using System;
using UnityEngine.SocialPlatforms;
using UnityEngine.Advertisements;

public partial class GameManager : MonoBehaviour {
    /// <summary>
    /// Returns the 1-based position, in the fixed order below, of the first artifact whose level is
    /// not 10, or 0 when all twenty are at 10. For example, if the first three are at 10 and
    /// MagicBookLevel is 7, the result is 4. Any value other than 10, including values above it,
    /// counts as not maxed.
    /// </summary>
    private int GetArtfactNotMaxNum()
    {
        if(artifactLevel.SkullRingLevel != 10)
            return 1;
        if(artifactLevel.HeartStoneLevel != 10)
            return 2;
        if(artifactLevel.RingStrengthLevel != 10)
            return 3;
        if(artifactLevel.MagicBookLevel != 10)
            return 4;
        if(artifactLevel.NecklaceDefenceLevel != 10)
            return 5;
        if(artifactLevel.MushroomLifeLevel != 10)
            return 6;
        if(artifactLevel.EyeTreaureLevel != 10)
            return 7;
        if(artifactLevel.SkullAccessoryLevel != 10)
            return 8;
        if(artifactLevel.ManaMarbleLevel != 10)
            return 9;
        if(artifactLevel.MushroomManaLevel != 10)
            return 10;
        if(artifactLevel.NecklaceManaLevel != 10)
            return 11;
        if(artifactLevel.NecklaceTreasureLevel != 10)
            return 12;
        if(artifactLevel.JewelProtectectionLevel != 10)
            return 13;
        if(artifactLevel.SpellBookRecluseLevel != 10)
            return 14;
        if(artifactLevel.SpellBookDestroyerLevel != 10)
            return 15;
        if(artifactLevel.RingHealthLevel != 10)
            return 16;
        if(artifactLevel.RingManaLevel != 10)
            return 17;
        if(artifactLevel.FeatherGriffonLevel != 10)
            return 18;
        if(artifactLevel.CandlestickLuckLevel != 10)
            return 19;
        if(artifactLevel.LampMagicLevel != 10)
            return 20;
        return 0;
    }
    
    /// <summary>
    /// Restores the six found-artifact flags from the current save slot. Only a stored 1 sets a
    /// flag to true. A missing key or any other value leaves the field as it was and never clears
    /// it, so this should run before anything else sets these flags.
    /// </summary>
    void LoadFindArtifactState()
    {
        int tempState = EncryptedPlayerPrefs.GetInt(saveTempString + "HaveDecoArtifact");
        
        if (tempState == 1)
        {
            bHaveDecoArtifact = true;
        }

        tempState = EncryptedPlayerPrefs.GetInt(saveTempString + "HaveDeathArtifact");

        if (tempState == 1)
        {
            bHaveDeathArtifact = true;
        }

        tempState = EncryptedPlayerPrefs.GetInt(saveTempString + "HaveChestArtifact");

        if (tempState == 1)
        {
            bHaveChestArtifact = true;
        }

        tempState = EncryptedPlayerPrefs.GetInt(saveTempString + "HavePotionArtifact");

        if (tempState == 1)
        {
            bHavePotionArtifact = true;
        }

        tempState = EncryptedPlayerPrefs.GetInt(saveTempString + "HaveTechnicArtifact");

        if (tempState == 1)
        {
            bHaveTechnicArtifact = true;
        }
        
        tempState = EncryptedPlayerPrefs.GetInt(saveTempString + "HaveSkyArtifact");

        if (tempState == 1)
        {
            bHaveSkyArtifact = true;
        }
    }

    /// <summary>
    /// Shows the localized artifact pickup message, anchored at the origin through the shared temp
    /// vector.
    /// </summary>
    void FindArtifactMessage() {
        temp.Set(0f,0f,0f);
        PickupMessage(temp,Localization.Get("GetArtifact"),0,3f);
    }

    /// <summary>
    /// num is 1-based and picks artifactTexture[num - 1], so it must be at least 1. The pooled
    /// effect is pushed back after 3.4 s, and MoveArtifact shows objArtifact at 3.3 s, just before
    /// the effect is recycled. isGetArtifact stays true until DisableArtifact, which keeps
    /// ActivePause from opening in the meantime.
    /// </summary>
    void GetArtifactEffect(int num) {
        isGetArtifact = true;
        objArtifact.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = artifactTexture[num - 1] as Texture;
        temp.Set(0f,0f,-3f);
        GameObject effectObj = FxManager.Instance.Play_Fx("FX_Artifact", temp);
        // The effect is spawned near the origin and then moved to a local offset of 100 up and 5
        // toward the camera.
        temp.Set(0,100,-5);
        effectObj.transform.localPosition = temp;
        StartCoroutine(FxManager.Instance.PushGO("FX_Artifact", effectObj, 3.4f));
        Invoke("MoveArtifact",3.3f);
        SoundManager.Instance.Play_Effect_Sound("sfx_se_get_artifact_event_01", false, 0.65f);
    }
        
    void MoveArtifact() {
        objArtifact.SetActive(true);
    }

    /// <summary>
    /// Ends the artifact pickup. PLAY is restored only when the game has not ended, so dismissing
    /// the artifact on the game-over screen does not restart play.
    /// </summary>
    public void DisableArtifact() {
        isGetArtifact = false;
        Vibrate(1f,0.1f,true);
        if (GetState () != GameState.GAMEOVER) SetState (GameState.PLAY);
        objArtifact.SetActive(false);
        SoundManager.Instance.Play_Effect_Sound("sfx_se_get_artifact_01", false, 0.65f);
    }

	/// <summary>
	/// Autosave runs before the state becomes GAMEOVER. Autosave skips saving gold while in
	/// GAMEOVER, so reversing these two lines would lose any unsaved gold.
	/// </summary>
	public void GameOverSetData() {

		Autosave();
		SetState( GameState.GAMEOVER );
		objGameover.SetActive (true);

		// The watch-ad buttons appear only when either ad source has an ad ready. gameOverGold
		// records the gold held at that moment, and the second button's label shows the reward,
		// for example "+150 G".
		if( Advertisement.IsReady() || AppLovin.HasPreloadedInterstitial() ) {
			gameOverGold = GetHaveGold();
			objGameover.transform.FindChild("WatchButton").gameObject.SetActive(true);
			objGameover.transform.FindChild("WatchButton2").gameObject.SetActive(true);
			objGameover.transform.FindChild("WatchButton2").FindChild("Label").GetComponent<UILabel>().text = "+" + GetRewardGold() + " G";
		} else {
			objGameover.transform.FindChild("WatchButton").gameObject.SetActive(false);
			objGameover.transform.FindChild("WatchButton2").gameObject.SetActive(false);
		}
		
		// Endless runs mark the saved run as "new" with zero distance. Other runs clear the score
		// and keys, and reset both potions to 1 in memory and in the save before the shop display
		// is refreshed.
		if (instance.isEndlessMode) {
			EncryptedPlayerPrefs.SetString(saveTempString + "GameState", "new");
			EncryptedPlayerPrefs.SetFloat(saveTempString + "distance" , 0);
		} else {
			EncryptedPlayerPrefs.SetInt(saveTempString + "curscore" , 0);
			EncryptedPlayerPrefs.SetInt(saveTempString + "key" , 0);
			CharacterManager.Instance.SetHPPotion(1);
			EncryptedPlayerPrefs.SetInt(saveTempString + "hpPotion" , CharacterManager.Instance.GetHPPotion());
			CharacterManager.Instance.SetManaPotion(1);
			EncryptedPlayerPrefs.SetInt(saveTempString + "manaPotion" , CharacterManager.Instance.GetManaPotion());
			ShopManager.Instance.PotionUpdate();
		}
		// Level-up mode drops the monster level by 2 with a mode-specific floor. In endless mode,
		// level 32 gives 30, which is raised to 31. In normal mode, level 2 gives 0, which is
		// raised to 1.
		if( Instance.isLevelupMode ) {
            SetMonsterLevel(GetMonsterLevel() - 2);
            if (isEndlessMode)
            {
                if (GetMonsterLevel() < 31)
                    SetMonsterLevel(31);
            }
            else
            {
                if (GetMonsterLevel() < 1)
                    SetMonsterLevel(1);
            }
			
 		EncryptedPlayerPrefs.SetInt(saveTempString + "monLv" , GetMonsterLevel() );
		}
	}

	/// <summary>
	/// Clears the run-specific save after the ending: score, keys and gold go to 0, both potions to
	/// 1, items are reset and saved, and the monster level returns to 1. Stats, gems and stage
	/// progress are left as saved.
	/// </summary>
	void EndingSetData() {
		EncryptedPlayerPrefs.SetInt(saveTempString + "curscore" , 0);
		EncryptedPlayerPrefs.SetInt(saveTempString + "key" , 0);
		EncryptedPlayerPrefs.SetInt(saveTempString + "hpPotion" , 1);
		EncryptedPlayerPrefs.SetInt(saveTempString + "manaPotion" , 1);
		EncryptedPlayerPrefs.SetInt(saveTempString + "gold" , 0);
		
		CharacterManager.Instance.ItemInit();
		CharacterManager.Instance.SaveItemAll();
		EncryptedPlayerPrefs.SetInt(saveTempString + "monLv" , 1 );
	}

	/// <summary>
	/// Performs a full rebirth reset. It does everything EndingSetData does and also zeroes the
	/// four stats and rewrites stage progress. One specific bundle identifier gets 5 gems first,
	/// and the gem count is saved after that grant so the bonus persists.
	/// </summary>
	void RebirthSetData() {
        if (Application.bundleIdentifier == ("com.dravitix.bka")) {
            CharacterManager.Instance.AddGem(5);
        }
		EncryptedPlayerPrefs.SetInt(saveTempString + "str" , 0);
		EncryptedPlayerPrefs.SetInt(saveTempString + "dex" , 0);
		EncryptedPlayerPrefs.SetInt(saveTempString + "int" , 0);
		EncryptedPlayerPrefs.SetInt(saveTempString + "end" , 0);
		EncryptedPlayerPrefs.SetInt(saveTempString + "key" , 0);
		EncryptedPlayerPrefs.SetInt(saveTempString + "hpPotion" , 1);
		EncryptedPlayerPrefs.SetInt(saveTempString + "manaPotion" , 1);
		EncryptedPlayerPrefs.SetInt(saveTempString + "gold" , 0);
		EncryptedPlayerPrefs.SetInt(saveTempString + "gem" , CharacterManager.Instance.gemCount);
		
		CharacterManager.Instance.ItemInit();
		CharacterManager.Instance.SaveItemAll();
		EncryptedPlayerPrefs.SetInt(saveTempString + "monLv" , 1 );
		

		// "StagePos" has no saveTempString prefix, unlike the other keys here.
		EncryptedPlayerPrefs.SetString(saveTempString + "StateStage","100000000000");	
		EncryptedPlayerPrefs.SetInt("StagePos" , 0 );
	}

	/// <summary>
	/// The stored gold falls back to coinAmount when nothing has been saved for this slot.
	/// Character data is then reloaded from the save.
	/// </summary>
	void GameContinueGetData() {
		SetHaveGold( EncryptedPlayerPrefs.GetLong (saveTempString + "gold", coinAmount) );
      	CharacterManager.Instance.LoadData();
	}

	/// <summary>
	/// Only the exact string "Endless" enables endless mode, and it always turns elite mode on with
	/// it. A missing key or any other value clears both flags. The key has no slot prefix.
	/// </summary>
	void LoadMode() {
		string gameMode = EncryptedPlayerPrefs.GetString("GameMode");
		
		if (gameMode == "Endless") {
			isEndlessMode = true;
			isEliteMode = true;
		}
		else {
			isEndlessMode = false;
			isEliteMode = false;
		}
	}

    /// <summary>
    /// Each flag passes its current in-memory value as the default, so a key that was never written
    /// keeps the field's initial value instead of forcing 0. These keys have no saveTempString
    /// prefix, so they read the same whatever saveTempString holds.
    /// </summary>
    void LoadTutorialState() {
        tutorialStart = EncryptedPlayerPrefs.GetInt("tutorialStart", tutorialStart);
        tutorialCharacter = EncryptedPlayerPrefs.GetInt("tutorialCharacter", tutorialCharacter);
        tutorialItem = EncryptedPlayerPrefs.GetInt("tutorialItem", tutorialItem);
        tutorialTipAbility = EncryptedPlayerPrefs.GetInt("tutorialTipAbility", tutorialTipAbility);
        tutorialTipPotion = EncryptedPlayerPrefs.GetInt("tutorialTipPotion", tutorialTipPotion);
        tutorialTipAngel = EncryptedPlayerPrefs.GetInt("tutorialTipAngel", tutorialTipAngel);
        tutorialTipAir = EncryptedPlayerPrefs.GetInt("tutorialTipAir", tutorialTipAir);
        tutorialTipChest = EncryptedPlayerPrefs.GetInt("tutorialTipChest", tutorialTipChest);
        tutorialTipTooltip = EncryptedPlayerPrefs.GetInt("tutorialTipTooltip", tutorialTipTooltip);
        tutorialTipShop = EncryptedPlayerPrefs.GetInt("tutorialTipShop", tutorialTipShop);
        tutorialTipDeco = EncryptedPlayerPrefs.GetInt("tutorialTipDeco", tutorialTipDeco);
        tutorialViral1 = EncryptedPlayerPrefs.GetInt("tutorialViral1", tutorialViral1);
        tutorialViral2 = EncryptedPlayerPrefs.GetInt("tutorialViral2", tutorialViral2);
        tutorialViral3 = EncryptedPlayerPrefs.GetInt("tutorialViral3", tutorialViral3);
        tutorialViral4 = EncryptedPlayerPrefs.GetInt("tutorialViral4", tutorialViral4);
        tutorialTipCharge = EncryptedPlayerPrefs.GetInt("tutorialTipCharge", tutorialTipCharge);
        tutorialTipSpecial = EncryptedPlayerPrefs.GetInt("tutorialTipSpecial", tutorialTipSpecial);
    }

    /// <summary>
    /// Shown without a state guard, unlike most tips. The flag is saved before play resumes, so the
    /// tutorial is not repeated even if the app closes while it is open. CancelVibration is called
    /// before time is frozen.
    /// </summary>
    public void ActiveTutorialStart() {
        objTutorial.SetActive( true );
        tutorialStart = 1;
        EncryptedPlayerPrefs.SetInt("tutorialStart", 1);
        SetState( GameManager.GameState.PAUSE );
        CancelVibration();
        Time.timeScale = 0f;
    }

    public void ActiveTutorialCharacter() {
        // Skipped while paused, on game over or in break time, so a tip never stacks on another
        // popup or end screen. The flag is not set in that case, so the tip can still fire later.
        if (GetState() == GameState.PAUSE || GetState() == GameState.GAMEOVER || GetState() == GameState.BREAKTIME) return;
        objCharacterUp.SetActive( true );
        tutorialCharacter = 1;
        EncryptedPlayerPrefs.SetInt("tutorialCharacter",1);
        SetState( GameManager.GameState.PAUSE );
        CancelVibration();
        Time.timeScale = 0f;
    }

    public void ActiveTutorialItem() {
        if (GetState() == GameState.PAUSE || GetState() == GameState.GAMEOVER || GetState() == GameState.BREAKTIME) return;
        objItemUp.SetActive( true );
        tutorialItem = 1;
        EncryptedPlayerPrefs.SetInt("tutorialItem",1);
        SetState( GameManager.GameState.PAUSE );
        CancelVibration();
        Time.timeScale = 0f;
    }

    public void ActiveTutorialTipAbility() {
        if (GetState() == GameState.PAUSE || GetState() == GameState.GAMEOVER || GetState() == GameState.BREAKTIME) return;
        objTipAbility.SetActive( true );
        tutorialTipAbility = 1;
        EncryptedPlayerPrefs.SetInt("tutorialTipAbility",1);
        SetState( GameManager.GameState.PAUSE );
        CancelVibration();
        Time.timeScale = 0f;
    }

    public void ActiveTutorialTipPotion() {
        if (GetState() == GameState.PAUSE || GetState() == GameState.GAMEOVER || GetState() == GameState.BREAKTIME) return;
        objTipPotion.SetActive( true );
        tutorialTipPotion = 1;
        EncryptedPlayerPrefs.SetInt("tutorialTipPotion",1);
        SetState( GameManager.GameState.PAUSE );
        CancelVibration();
        Time.timeScale = 0f;
    }

    public void ActiveTutorialTipAngel() {
        
        // Same guard as the other in-play tips. DeactiveTutorialTipAngel is the matching close
        // handler, and it also adjusts the Angel's speed.
        if (GetState() == GameState.PAUSE || GetState() == GameState.GAMEOVER || GetState() == GameState.BREAKTIME) return;
        objTipAngel.SetActive( true );
        tutorialTipAngel = 1;
        EncryptedPlayerPrefs.SetInt("tutorialTipAngel",1);
        SetState( GameManager.GameState.PAUSE );
        CancelVibration();
        Time.timeScale = 0f;
    }

    public void ActiveTutorialTipAir() {
        if (GetState() == GameState.PAUSE || GetState() == GameState.GAMEOVER || GetState() == GameState.BREAKTIME) return;
        objTipAir.SetActive( true );
        tutorialTipAir = 1;
        EncryptedPlayerPrefs.SetInt("tutorialTipAir",1);
        SetState( GameManager.GameState.PAUSE );
        CancelVibration();
        Time.timeScale = 0f;
    }

    public void ActiveTutorialTipChest() {
        if (GetState() == GameState.PAUSE || GetState() == GameState.GAMEOVER || GetState() == GameState.BREAKTIME) return;
        objTipChest.SetActive( true );
        tutorialTipChest = 1;
        EncryptedPlayerPrefs.SetInt("tutorialTipChest",1);
        SetState( GameManager.GameState.PAUSE );
        CancelVibration();
        Time.timeScale = 0f;
    }

    /// <summary>
    /// The tooltip tip neither pauses nor freezes time. It only shows the panel and records that it
    /// was seen.
    /// </summary>
    public void ActiveTutorialTipTooltip() {
        objTipTooltip.SetActive( true );
        tutorialTipTooltip = 1;
        EncryptedPlayerPrefs.SetInt("tutorialTipTooltip",1);
    }

    /// <summary>
    /// Has no state guard, so it can open from game over or shop states. Its close handler returns
    /// to GAMEOVER rather than PLAY.
    /// </summary>
    public void ActiveTutorialTipShop() {
        objTipShop.SetActive( true );
        tutorialTipShop = 1;
        EncryptedPlayerPrefs.SetInt("tutorialTipShop",1);
        SetState( GameManager.GameState.PAUSE );
        CancelVibration();
        Time.timeScale = 0f;
    }

    public void ActiveTutorialTipDeco() {
        if (GetState() == GameState.PAUSE || GetState() == GameState.GAMEOVER || GetState() == GameState.BREAKTIME) return;
        objTipDeco.SetActive( true );
        tutorialTipDeco = 1;
        EncryptedPlayerPrefs.SetInt("tutorialTipDeco",1);
        SetState( GameManager.GameState.PAUSE );
        CancelVibration();
        Time.timeScale = 0f;
    }

    public void ActiveTutorialTipCharge() {
        if (GetState() == GameState.PAUSE || GetState() == GameState.GAMEOVER || GetState() == GameState.BREAKTIME) return;
        objTipCharge.SetActive( true );
        tutorialTipCharge = 1;
        EncryptedPlayerPrefs.SetInt("tutorialTipCharge", 1);
        SetState(GameManager.GameState.PAUSE);
        CancelVibration();
        Time.timeScale = 0f;
    }

    public void ActiveTutorialTipSpecial() {
        if (GetState() == GameState.PAUSE || GetState() == GameState.GAMEOVER || GetState() == GameState.BREAKTIME) return;
        objTipSpecial.SetActive(true);
        tutorialTipSpecial = 1;
        EncryptedPlayerPrefs.SetInt("tutorialTipSpecial", 1);
        SetState(GameManager.GameState.PAUSE);
        CancelVibration();
        Time.timeScale = 0f;
    }

    /// <summary>
    /// The first two viral popups pause and freeze time without a guard and without cancelling
    /// vibration. CheckTutorialViral calls them during game over.
    /// </summary>
    public void ActiveTutorialViral1() {
        objViral1.SetActive( true );
        tutorialViral1 = 1;
        EncryptedPlayerPrefs.SetInt("tutorialViral1",1);
        SetState( GameManager.GameState.PAUSE );
        Time.timeScale = 0f;
    }

    public void ActiveTutorialViral2() {
        objViral2.SetActive( true );
        tutorialViral2 = 1;
        EncryptedPlayerPrefs.SetInt("tutorialViral2",1);
        SetState( GameManager.GameState.PAUSE );
        Time.timeScale = 0f;
    }

    /// <summary>
    /// Shows the store-link popup without changing state or time scale.
    /// </summary>
    public void ActiveTutorialViral3() {
        objViral3.SetActive( true );
        tutorialViral3 = 1;
        EncryptedPlayerPrefs.SetInt("tutorialViral3",1);
    }

    public void ActiveTutorialViral4() {
        // Only shown when isAdmob is set. Otherwise the flag stays 0 and the popup can be tried
        // again later.
        if(!isAdmob)
            return;
        objViral4.SetActive( true );
        tutorialViral4 = 1;
        EncryptedPlayerPrefs.SetInt("tutorialViral4",1);
        SetState( GameManager.GameState.PAUSE );
        Time.timeScale = 0f;
    }

    public void ActiveTutorialViral5() {
        if(!isAdmob)
            return;
        objViral5.SetActive( true );
        tutorialViral5 = 1;
        EncryptedPlayerPrefs.SetInt("tutorialViral5",1);
        SetState( GameManager.GameState.PAUSE );
        Time.timeScale = 0f;
    }

    /// <summary>
    /// The state is set to PLAY before the charge tip is checked, because ActiveTutorialTipCharge
    /// returns early while paused. Reversing the order would make the chained tip never appear.
    /// </summary>
    public void DeactiveTutorialStart() {
        objTutorial.SetActive( false );
        SetState( GameManager.GameState.PLAY );
        Time.timeScale = 1f;
        if (Instance.tutorialTipCharge == 0)
            Instance.ActiveTutorialTipCharge();
    }

    public void DeactiveTutorialCharacter() {
        objCharacterUp.SetActive( false );
        SetState( GameManager.GameState.PLAY );
        Time.timeScale = 1f;
    }

    public void DeactiveTutorialItem() {
        objItemUp.SetActive( false );
        SetState( GameManager.GameState.PLAY );
        Time.timeScale = 1f;
    }

    public void DeactiveTutorialTipAbility() {
        objTipAbility.SetActive( false );
        SetState( GameManager.GameState.PLAY );
        Time.timeScale = 1f;
    }

    public void DeactiveTutorialTipPotion() {
        objTipPotion.SetActive( false );
        SetState( GameManager.GameState.PLAY );
        Time.timeScale = 1f;

    }

    /// <summary>
    /// Besides resuming play, finds the object named "Angel" and calls ActiveSpeed(0.5f) on its
    /// AngelManager. The object and component must exist when the tip closes.
    /// </summary>
    public void DeactiveTutorialTipAngel() {
        objTipAngel.SetActive( false );
        SetState( GameManager.GameState.PLAY );
        Time.timeScale = 1f;
        GameObject.Find("Angel").GetComponent<AngelManager>().ActiveSpeed( 0.5f );
    }

    public void DeactiveTutorialTipAir() {
        objTipAir.SetActive( false );
        SetState( GameManager.GameState.PLAY );
        Time.timeScale = 1f;
    }

    public void DeactiveTutorialTipChest() {
        objTipChest.SetActive( false );
        SetState( GameManager.GameState.PLAY );
        Time.timeScale = 1f;
    }

    public void DeactiveTutorialTipTooltip() {
        objTipTooltip.SetActive( false );
    }
    
    /// <summary>
    /// Returns to GAMEOVER instead of PLAY and then opens the shop, matching the game-over flow
    /// this tip can appear from.
    /// </summary>
    public void DeactiveTutorialShop() {
        objTipShop.SetActive( false );
        SetState( GameManager.GameState.GAMEOVER );
        Time.timeScale = 1f;
        OpenShop();
    }
    public void DeactiveTutorialDeco() {
        objTipDeco.SetActive( false );
        SetState( GameManager.GameState.PLAY );
        Time.timeScale = 1f;
    }

    public void DeactiveTutorialTipCharge() {
        objTipCharge.SetActive(false);
        SetState(GameManager.GameState.PLAY);
        Time.timeScale = 1f;
    }

    public void DeactiveTutorialTipSpecial() {
        objTipSpecial.SetActive(false);
        SetState(GameManager.GameState.PLAY);
        Time.timeScale = 1f;
    }

    public void DeactiveTutorialViral1() {
        objViral1.SetActive( false );
        SetState( GameManager.GameState.PLAY );
        Time.timeScale = 1f;
    }

    public void DeactiveTutorialViral2() {
        objViral2.SetActive( false );
        SetState( GameManager.GameState.PLAY );
        Time.timeScale = 1f;
    }

    public void DeactiveTutorialViral3() {
        objViral3.SetActive( false );
    }

    public void DeactiveTutorialViral4() {
        objViral4.SetActive( false );
        SetState( GameManager.GameState.PLAY );
        Time.timeScale = 1f;
    }

    public void DeactiveTutorialViral5() {
        objViral5.SetActive( false );
        SetState( GameManager.GameState.PLAY );
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Resumes play through DeactiveTutorialCharacter before opening the shop, then switches the
    /// shop to the character tab.
    /// </summary>
    public void AcceptTutorialCharacter() {
        DeactiveTutorialCharacter();
        OpenShop();
        ShopManager.Instance.ClickCharTab();
    }

    public void CancelTutorialCharacter() {
        DeactiveTutorialCharacter();
    }

    /// <summary>
    /// Opens the shop on the item tab and lets ItemTabManager pick an item automatically.
    /// </summary>
    public void AcceptTutorialItem() {
        DeactiveTutorialItem();
        OpenShop();
        ShopManager.Instance.ClickItemTab();
        ItemTabManager.Instance.AutoItemSelect();
    }

    public void CancelTutorialItem() {
        DeactiveTutorialItem();
    }

    /// <summary>
    /// Closes the potion tip and immediately uses an HP potion through CharacterManager.
    /// </summary>
    public void AcceptTutorialPotion() {
        DeactiveTutorialTipPotion();
        CharacterManager.Instance.ClickHPPotion();
    }

    /// <summary>
    /// Rewards accepting the first viral popup with 1 gem dropped at the origin. The second gives 3
    /// gems and the fourth 200 coins.
    /// </summary>
    public void AcceptTutorialViral1() {
        DeactiveTutorialViral1();
        temp.Set( 0,0,0 );
        DropGem( 1,temp );
    }
    
    public void AcceptTutorialViral2() {
        DeactiveTutorialViral2();
        temp.Set( 0,0,0 );
        DropGem( 3,temp );
    }

    /// <summary>
    /// Opens a store page, choosing between two app ids by isAdmob, and then hides the popup.
    /// </summary>
    public void AcceptTutorialViral3() {
        if(isAdmob)
            Application.OpenURL("market://details?id=com.dravitix.bkafree");
        else
            Application.OpenURL("market://details?id=com.dravitix.bka");
        DeactiveTutorialViral3();
    }

    public void AcceptTutorialViral4() {
        DeactiveTutorialViral4();
        temp.Set(0,0,0);
        DropCoin(200, temp);
    }

    public void AcceptTutorialViral5() {
        DeactiveTutorialViral5();
    }

    public void DisableAngel() {

    }

    /// <summary>
    /// Runs only in GAMEOVER and shows at most one viral popup per call. At level 13 with neither
    /// seen, popup 1 appears first and popup 2 only on a later call. A level of 12 or more with
    /// popup 1 already seen shows popup 2.
    /// </summary>
    void CheckTutorialViral() {
        if( GetState() == GameState.GAMEOVER ) {
            if( GetMonsterLevel() >= 5  && tutorialViral1 == 0 ) {
                ActiveTutorialViral1();
            } else if( GetMonsterLevel() >= 12 && tutorialViral2 == 0 ) {
                ActiveTutorialViral2();
            }
        }
    }

	/// <summary>
	/// Gold is saved only when it has changed since the last save and play is not in game over or
	/// break time. prevGold is then updated, so a repeat call with the same gold skips the save.
	/// Play time and the high score are written on every call.
	/// </summary>
	void Autosave() {
        if (prevGold != GetHaveGold() && GetState() != GameState.GAMEOVER && GetState() != GameState.BREAKTIME) {
            SaveGold();
            SaveAcquiredGold();
            prevGold = GetHaveGold();
        }
        // prevScore follows the current score outside game over, break time and shop, but nothing
        // here saves the score itself.
        if (prevScore != GetCurScore() && GetState() != GameState.GAMEOVER && GetState() != GameState.BREAKTIME &&
                                          GetState() != GameState.SHOP ) {
            prevScore = GetCurScore();
        }
        EncryptedPlayerPrefs.SetFloat(saveTempString + "playTime" , resultData.playTime);
        EncryptedPlayerPrefs.SetInt(saveTempString + "highscore", GetHighscore());
    }

	/// <summary>
	/// Blocked on game over, in the shop and in break time. The main UI is hidden while the options
	/// panel is open, and CloseOption shows it again.
	/// </summary>
	public void OpenOption() {
		if( GetState() == GameState.GAMEOVER || GetState() == GameState.SHOP || GetState() == GameState.BREAKTIME )
			return;

		objMainUI.SetActive(false);
		OptionManager.Instance.OpenOption();

		if( isAdmob )
            AdmobManager.Instance.bannerView.Show();
	}

	public void CloseOption() {
		OptionManager.Instance.CloseOption();
		objMainUI.SetActive(true);
		SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_menu_01", false, 0.65f);
	}

	/// <summary>
	/// Freezes play while the gem potion offer is shown. Both the accept and cancel handlers
	/// restore PLAY and a time scale of 1.
	/// </summary>
	public void ActiveBuyPotion() {
		SetState( GameState.PAUSE );
		objBuyPotion.SetActive( true );
		Time.timeScale = 0f;
	}

	/// <summary>
	/// Costs 2 gems. The potion is only dropped when SpendGem reports success, and the popup closes
	/// either way. The state is reset before spending, so a failed purchase still resumes play.
	/// </summary>
	public void AcceptBuyPotion() {
		SetState( GameState.PLAY );
		objBuyPotion.SetActive( false );
		if( SpendGem(2) ) {
			temp.Set(0,0,0);
			PickupPotion( temp );
		}
		Time.timeScale = 1f;

		if( isAdmob )
			AdmobManager.Instance.bannerView.Hide();
	}

	public void CancelBuyPotion() {
		SetState( GameState.PLAY );
		objBuyPotion.SetActive( false );
		Time.timeScale = 1f;
	}

	public void EnablePlauButton () {
		objGoButton.SetActive( true );
	}

	public void DisablePlayButton () {
		objGoButton.SetActive( false );
	}

	public void EnableShopButton () {
        labelShop.transform.parent.gameObject.SetActive(true);
	}

	public void DisableShopButton () {
        labelShop.transform.parent.gameObject.SetActive(false);
	}

	/// <summary>
	/// Pause is refused in the listed states, during an artifact pickup, and while the stage label
	/// animation plays, so it cannot interrupt those sequences. A garbage collection is forced
	/// while the game goes into pause.
	/// </summary>
	public void ActivePause () {
		if( GetState() == GameState.GAMEOVER || GetState() == GameState.SHOP || GetState() == GameState.BREAKTIME ||
            GetState() == GameState.CLEAR || isGetArtifact  )
			return;

		if( labelStage.gameObject.GetComponent<Animation>().isPlaying ) {
			return;
		}

		CancelVibration();
        
		System.GC.Collect ();
		objPause.SetActive(true);
		SetState( GameManager.GameState.PAUSE );

		Time.timeScale = 0f;

		if( isAdmob )
			AdmobManager.Instance.bannerView.Show();
	}

	/// <summary>
	/// Reverses ActivePause: the panel is hidden, time and PLAY are restored, a menu sound plays
	/// and the banner is hidden.
	/// </summary>
	public void DisablePause () {
		objPause.SetActive (false);
		Time.timeScale = 1f;
		SetState( GameManager.GameState.PLAY );
		SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_menu_01", false, 0.65f);
		
		if( isAdmob )
			AdmobManager.Instance.bannerView.Hide();
	}

    void CheckEveryPlay() {
    }
                                   
    /// <summary>
    /// Plays both close animations and deactivates the buttons 0.5 s later so the animations can
    /// finish. Invoke runs on scaled time, so the delay does not elapse while timeScale is 0.
    /// </summary>
    public void CloseGoAndShop() {
        objGoButton.GetComponent<Animation>().Play("GoButton_Close");
        labelShop.transform.parent.gameObject.GetComponent<Animation>().Play("ShopButton_Close");
    
        Invoke( "DisablePlayButton", 0.5f );
        Invoke( "DisableShopButton", 0.5f );
    }
    
    /// <summary>
    /// weatherState 1 enables the rain effect and its ambient loop, and 2 enables snow without
    /// sound. Any other value does nothing. The panel is looked up by name on each call.
    /// </summary>
    public void OnWeather() {
        if(weatherState == 1) {
            GameObject.Find("WeatherPanel").transform.FindChild("Rainfall").gameObject.SetActive(true);
            SoundManager.Instance.PlayAmbient("sfx_se_ambient_rain", 0.35f);
        }
        else if(weatherState == 2) {
            GameObject.Find("WeatherPanel").transform.FindChild("Snowfall").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Mirrors OnWeather for the same weatherState, so the state must not change between the two
    /// calls or the wrong effect is left running.
    /// </summary>
    public void OffWeather() {
        if(weatherState == 1) {
            GameObject.Find("WeatherPanel").transform.FindChild("Rainfall").gameObject.SetActive(false);
            SoundManager.Instance.StopAmbient();
        }
        else if(weatherState == 2) {
            GameObject.Find("WeatherPanel").transform.FindChild("Snowfall").gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// buttonSlotPos1..buttonSlotPos4 hold the four button slot positions. TypeOne puts HP and mana on slots 1 and 2
    /// with the skills on slots 3 and 4, and TypeTwo swaps the pairs. The slots are read back after
    /// each move.
    /// </summary>
    public void TypeOne() {
        objMainUI.transform.FindChild("HPPotionButton").localPosition = buttonSlotPos1;
        objMainUI.transform.FindChild("ManaPotionButton").localPosition = buttonSlotPos2;
        objMainUI.transform.FindChild("WSkillButton").localPosition = buttonSlotPos3;
        objMainUI.transform.FindChild("SkillButton").localPosition = buttonSlotPos4;
        
        buttonSlotPos1 = objMainUI.transform.FindChild("HPPotionButton").localPosition;
        buttonSlotPos2 = objMainUI.transform.FindChild("ManaPotionButton").localPosition;
        buttonSlotPos3 = objMainUI.transform.FindChild("WSkillButton").localPosition;
        buttonSlotPos4 = objMainUI.transform.FindChild("SkillButton").localPosition;
    }
    
    /// <summary>
    /// TypeTwo moves HP and mana to slots 3 and 4 and the two skill buttons to slots 1 and 2. The
    /// read-back stores each button's new position under the same slot it was moved to, so the slot
    /// values keep matching the screen spots in either layout.
    /// </summary>
    public void TypeTwo() {
        objMainUI.transform.FindChild("HPPotionButton").localPosition = buttonSlotPos3;
        objMainUI.transform.FindChild("ManaPotionButton").localPosition = buttonSlotPos4;
        objMainUI.transform.FindChild("WSkillButton").localPosition = buttonSlotPos1;
        objMainUI.transform.FindChild("SkillButton").localPosition = buttonSlotPos2;
        
        buttonSlotPos1 = objMainUI.transform.FindChild("WSkillButton").localPosition;
        buttonSlotPos2 = objMainUI.transform.FindChild("SkillButton").localPosition;
        buttonSlotPos3 = objMainUI.transform.FindChild("HPPotionButton").localPosition;
        buttonSlotPos4 = objMainUI.transform.FindChild("ManaPotionButton").localPosition;
    }
    
    /// <summary>
    /// Toggles between running and frozen: 1 becomes 0 and 0 becomes 1. Any other value, such as
    /// 0.5, maps to 1 minus itself.
    /// </summary>
    public void ScreenshotPause() {
        Time.timeScale = 1f - Time.timeScale;
    }

    /// <summary>
    /// sb is reused by resetting its length, so a count of 7 renders as "7HIT" without a new
    /// builder. The label is placed at the hit object and then shifted 300 units right.
    /// </summary>
    public void DisplayHitCombo( Transform objTrans ) {
        sb.Length = 0;
        tempHitCount = GetMonsterHitCount();
        hitLabel.text = sb.AppendFormat("{0}HIT", tempHitCount.ToString() ).ToString();

		hitLabelPos = objTrans.transform.localPosition;
		hitLabel.gameObject.transform.localPosition = hitLabelPos;
		hitLabelPos.x += 300f;
		hitLabel.gameObject.transform.localPosition = hitLabelPos;

        // A new hit while the label is showing hides it and cancels the pending DisappearHitCount,
        // so the 1 s timer restarts from the latest hit.
        if( hitLabel.gameObject.activeSelf ) {
            hitLabel.gameObject.SetActive( false );
            CancelInvoke( "DisappearHitCount" );
        }
        hitLabel.gameObject.SetActive( true );

        Invoke( "DisappearHitCount", 1f );

        SocialManager.Instance.UnlockProgressAirAchievements( tempHitCount );
    }

    /// <summary>
    /// Turns the hitCount field into score. Below 10 hits each is worth 100, so 7 hits give 700.
    /// From 10 upward the count rounded down to tens is multiplied in: 23 hits give 100 × 20 × 23 =
    /// 46000. The counter is then cleared.
    /// </summary>
    void DisappearHitCount() {
        int score = 100 * hitCount;
        if( hitCount >= 10 ) {
            score = 100 * (hitCount/10*10) * hitCount;
        }

        // hitLabelPos was moved 300 right in DisplayHitCombo, so the score pops up 200 left of the hit
        // point.
        hitLabelPos.x -= 500f;
        AddScore( score, hitLabelPos );
        hitCount = 0;
        hitLabel.gameObject.SetActive( false );
    }

    /// <summary>
    /// Does nothing while paused. When the vibration option is 1 and bStroke is true, it schedules
    /// CancelVibration after time seconds on scaled time.
    /// </summary>
    public void Vibrate( float power = 1.0f, float time = 0.1f, bool bStroke = true ) {
        if( GetState() == GameState.PAUSE )
            return;

        if( OptionManager.Instance.GetVibrateOption() == 1 && bStroke) {
            Invoke( "CancelVibration", time );
        }
    }

    public void CancelVibration() {
    }
}
