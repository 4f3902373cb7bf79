/*
 * Part of GameManager covering endless-mode setup, the break time, artifact effect flashes, and
 * check-summed values that quit the game on a mismatch. It also handles pause and resume, ad
 * removal and rewarded videos, and pad menu navigation for the shop, game over, pause and artifact
 * panels. The rest covers stage progress and unlocking, special items, the charge attack and auto
 * attack. Most methods read shared fields such as posStage, posSlot, MonsterLevel and the game
 * state, and call the CharacterManager, ShopManager and ArtifactEquipManager singletons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Game 씬 전체 컨트롤
/// </summary>
public partial class GameManager : MonoBehaviour
{
    #region 데이터모드 셋팅
    /// <summary>
    /// Only endless mode changes anything: monsters start at level 31 with 63 as the maximum, and
    /// the saved distance is shown again; DistanceProceed(0) adds nothing and only redraws the
    /// label.
    /// </summary>
    private void SetDataMode()
    {
        if (isEndlessMode)
        {
            // 엔들리스모드 일때
            SetMonsterLevel(31);
            MonsterMaxLevel = 63;
            objDistance.SetActive(true);
            varDistance = EncryptedPlayerPrefs.GetFloat(saveTempString + "distance");
            DistanceProceed(0);
        }
    }
    #endregion

    #region 특정 단계 무적 레벨 셋팅
    /// <summary>
    /// Runs when an endless-mode bonfire reaches the character. The character and the scroll stop,
    /// the state becomes BREAKTIME and the break panel opens. HP and mana fill with the heal
    /// effect, and the break music starts; a garbage collection is forced at this point.
    /// </summary>
    public void ActiveBreakTime()
    {
        System.GC.Collect();
        CharacterManager.Instance.Stop();

        Instance.SetScroll(false);
        SetState(GameManager.GameState.BREAKTIME);
        objBreaktime.SetActive(true);

        CharacterManager.Instance.HealHP(100, true);
        CharacterManager.Instance.HealMana(100, true);
        
        SoundManager.Instance.PlayBGM("sfx_bgm_breaktime", 0.35f);
    }
    #endregion

    #region 엔에이터 효과 소거
    private void DisableSpeedLock()
    {
    }
    #endregion

    /// <summary>
    /// Lights the effect of each equipped place that holds artifact num for one second, through an
    /// Invoke of the matching Disable method; when no place holds num, nothing shows. The first
    /// time any artifact fires, the ability tip opens too.
    /// </summary>
    public void PlayEffectUseArtifact(int num)
    {
        for (int i = 0; i < 3; i++)
        {
            if (charArtifact[i] == num)
            {
                if (tutorialTipAbility == 0)
                    ActiveTutorialTipAbility();
                if (i == 0)
                {
                    objEffectArtifact1.SetActive(true);
                    Invoke("DisableEffectUseArtifact1", 1);

                }
                else if (i == 1)
                {
                    objEffectArtifact2.SetActive(true);
                    Invoke("DisableEffectUseArtifact2", 1);
                }
                else
                {
                    objEffectArtifact3.SetActive(true);
                    Invoke("DisableEffectUseArtifact3", 1);
                }
            }
        }
    }

    /// <summary>
    /// These three are called by name through Invoke from PlayEffectUseArtifact, so renaming one
    /// breaks the string lookup.
    /// </summary>
    private void DisableEffectUseArtifact1()
    {
        objEffectArtifact1.SetActive(false);
    }
    private void DisableEffectUseArtifact2()
    {
        objEffectArtifact2.SetActive(false);
    }
    private void DisableEffectUseArtifact3()
    {
        objEffectArtifact3.SetActive(false);
    }

    /// <summary>
    /// Shows the cheat message with the value's name and quits one second later.
    /// </summary>
    public void ProceedCheatUser(string valueName)
    {
        DisplayError("You are cheater!! " + valueName, 1.0f , 0);
        Invoke("Quit", 1.0f);
    }

    private void Quit()
    {
        Application.Quit();
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.endSession();
    }

    #region 글로벌 변수
    /// <summary>
    /// Gold is kept beside a check sum, gold plus a fixed offset, and GetHaveGold compares the two,
    /// so a change to coinAmount without the sum is caught. SetHaveGold(500) stores 500 and
    /// 9317502.
    /// </summary>
    public void SetHaveGold(long amount)
    {
        coinAmount = amount;
        coinAmountCheckSum = coinAmount + 9317002L;
    }


    public long GetHaveGold()
    {
        
        // A mismatch starts the cheat path and returns 0 instead of the stored gold.
        if ((coinAmount + 9317002L) != coinAmountCheckSum)
        {
            ProceedCheatUser("gold");
            return 0;
            
        }
        return coinAmount;
    }

    /// <summary>
    /// Same scheme with an int sum: SetCurScore(120) stores 9317122, and a curScore changed to 999
    /// on its own gives 9318001, which fails the check.
    /// </summary>
    public void SetCurScore(int score)
    {
        curScore = score;
        curScoreCheckSum = score + 9317002;
    }

    public int GetCurScore()
    {
        if ((curScore + 9317002) != curScoreCheckSum)
        {
            ProceedCheatUser("curScore");
            return 0;
        }
        return curScore;
    }

    /// <summary>
    /// 몬스터 레벨 셋팅
    /// </summary> 
    public void SetMonsterLevel(int lv)
    {
        MonsterLevel = lv;
        MonsterLevelCheckSum = MonsterLevel + 9317002;
    }

    /// <summary>
    /// 몬스터 레벨 오브젝트 가져오기
    /// </summary>
    public int GetMonsterLevel()
    {
        // A mismatch is reported as monLevel and returns 0 in place of the level.
        if (MonsterLevel + 9317002 != MonsterLevelCheckSum)
        {
            ProceedCheatUser("monLevel");
            return 0;
        }
        return MonsterLevel;
    }

    #region 최고 점수
    /// <summary>
    /// The high score uses the same checked scheme.
    /// </summary>
    public void SetHighscore(int data)
    {
        highScore = data;
        highScoreCheckSum = highScore + 9317002;
    }

    public int GetHighscore()
    {
        if (highScore + 9317002 != highScoreCheckSum)
        {
            ProceedCheatUser("highscore");
            return 0;
        }
        return highScore;
    }

    #endregion
    #endregion

    #region 처음 하는게 뭔지 확인 하는 로컬 변수 확인
    /// <summary>
    /// True once resultData.saveKingdom is above 0.
    /// </summary>
    public bool IsItBeginning()
    {
        if (resultData.saveKingdom > 0)

            return true;

        return false;
    }


    public bool IsGoldStone()
    {
        return bFirstOpenChest;
    }

    public bool IsAngelStone()
    {
        return bAngelStone;
    }

    /// <summary>
    /// Adds dist to the running total and shows it in whole meters at five units each: a total of
    /// 1237 shows 247m.
    /// </summary>
    private void DistanceProceed(float dist)
    {
        varDistance += dist;
        int meters = (int)(varDistance / 5.0f);
        objDistance.GetComponent<UILabel>().text = meters.ToString() + "m";
    }

    #endregion

    #region  엔젤스론 비활성화
    public void DisableAngelStone()
    {
        bAngelStone = false;
    }
    #endregion

    #region 에띄우기
    /// <summary>
    /// Going to the background ends the plugin session, opens the pause panel unless the game over
    /// panel is up, and lets the four button anchors run again. Coming back starts the session,
    /// queries points, rebuilds the button slots and locks the anchors again.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            // 홈버튼
            Debug.Log("go to Background");
            IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.endSession();
            if (!objGameover.activeSelf)
            {
                ActivePause();
            }

            // With runOnlyOnce false, these NGUI anchors keep running instead of disabling
            // themselves after one placement.
            objMainUI.transform.FindChild("HPPotionButton").GetComponent<UIAnchor>().runOnlyOnce = false;
            objMainUI.transform.FindChild("ManaPotionButton").GetComponent<UIAnchor>().runOnlyOnce = false;
            objMainUI.transform.FindChild("WSkillButton").GetComponent<UIAnchor>().runOnlyOnce = false;
            objMainUI.transform.FindChild("SkillButton").GetComponent<UIAnchor>().runOnlyOnce = false;
        }
        else {
            Debug.Log("go to Foreground");
            IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.startSession();
            TnkAd.Plugin.Instance.queryPoint("testhandler");

            // Button option 1 records the HP, mana, W-skill and skill positions as slots 1 to 4.
            // Any other option swaps the pairs, so the skills take slots 1 and 2 and the potions 3
            // and 4, before TypeTwo runs.
            if (OptionManager.Instance.GetButtonOption() == 1)
            {
                buttonSlotPos1 = objMainUI.transform.FindChild("HPPotionButton").localPosition;
                buttonSlotPos2 = objMainUI.transform.FindChild("ManaPotionButton").localPosition;
                buttonSlotPos3 = objMainUI.transform.FindChild("WSkillButton").localPosition;
                buttonSlotPos4 = objMainUI.transform.FindChild("SkillButton").localPosition;
                TypeOne();
            }
            else
            {
                buttonSlotPos3 = objMainUI.transform.FindChild("HPPotionButton").localPosition;
                buttonSlotPos4 = objMainUI.transform.FindChild("ManaPotionButton").localPosition;
                buttonSlotPos1 = objMainUI.transform.FindChild("WSkillButton").localPosition;
                buttonSlotPos2 = objMainUI.transform.FindChild("SkillButton").localPosition;
                TypeTwo();
            }
            
            // Set back only after the positions are read and the type method has run.
            objMainUI.transform.FindChild("HPPotionButton").GetComponent<UIAnchor>().runOnlyOnce = true;
            objMainUI.transform.FindChild("ManaPotionButton").GetComponent<UIAnchor>().runOnlyOnce = true;
            objMainUI.transform.FindChild("WSkillButton").GetComponent<UIAnchor>().runOnlyOnce = true;
            objMainUI.transform.FindChild("SkillButton").GetComponent<UIAnchor>().runOnlyOnce = true;

            // A banner hidden for the artifact panel stays hidden on resume while that panel is
            // open.
            if (objArtifactPanel.activeSelf)
            {
                if (isAdmob)
                {
                    AdmobManager.Instance.bannerView.Hide();
                }
            }
        }
    }
    #endregion

    #region 광고 삭제
    public void ClickRemoveAds()
    {
    }

    /// <summary>
    /// Hides the banner only while ads are on.
    /// </summary>
    public void DisableRemoveAds()
    {
        if (isAdmob)
        {
            AdmobManager.Instance.bannerView.Hide();
        }
    }

    /// <summary>
    /// The removal is stored as RemoveAds 1, a shared key outside any slot prefix that the cloud
    /// save also carries.
    /// </summary>
    public void SuccessRemoveAds()
    {
        DisableRemoveAds();
        isAdmob = false;
        EncryptedPlayerPrefs.SetInt("RemoveAds", 1);
    }
    #endregion

    #region 비디오 광고 열기
    /// <summary>
    /// 광고 열기
    /// </summary>
    public void ShowVideoAds(int type)
    {
        // No video is shown while the shop is open, while the game over or break animation plays,
        // or while the rebirth panel is up.
        if (GetState() == GameManager.GameState.SHOP)
            return;

        if (objGameover.GetComponent<Animation>().isPlaying)
            return;
        if (objBreaktime.GetComponent<Animation>().isPlaying)
            return;

        if (objRebirth.activeSelf)
            return;

        // Kept so that VideoFinish, called later from a network callback, knows which reward to
        // give.
        rewardType = type;

        // Outside Korean, simplified Chinese and Japanese systems, IsChance(50, 0) picks between
        // two orders: the interstitial, then Unity Ads; or AdColony, then Unity Ads. Those three
        // languages try Unity Ads first, then the interstitial, then AdColony.
        if (Application.systemLanguage.ToString() != "Korean" && Application.systemLanguage.ToString() != "ChineseSimplified" && Application.systemLanguage.ToString() != "Japanese")
        {
            if (IsChance(50, 0))
            {
                // The interstitial path gives its reward only when the interstitial is hidden,
                // through onAppLovinEventReceived.
                if (AppLovin.HasPreloadedInterstitial())
                {
                    AppLovin.ShowInterstitial();
                }
                else
                {
                    if (Advertisement.IsReady())
                        Advertisement.Show("rewardedVideoZone", new ShowOptions
                        {
                            resultCallback = result =>
                            {
                                // Only a finished Unity Ads video gives the reward; skipped or
                                // failed results are only logged.
                                if (result == ShowResult.Finished) VideoFinish();
                                Debug.Log(result.ToString());
                            }
                        });
                }
            }
            else {
                if (AdColony.IsVideoAvailable(adcolonyZoneId))
                {
                    Debug.Log("Play AdColony Video");
                    AdColony.ShowVideoAd(adcolonyZoneId);
                }
                else
                {
                    if (Advertisement.IsReady())
                        Advertisement.Show("rewardedVideoZone", new ShowOptions
                        {
                            resultCallback = result =>
                            {
                                if (result == ShowResult.Finished) VideoFinish();
                                Debug.Log(result.ToString());
                            }
                        });
                }
            }
        }
        else
        {
            if (Advertisement.IsReady())
                Advertisement.Show("rewardedVideoZone", new ShowOptions
                {
                    resultCallback = result =>
                    {
                        if (result == ShowResult.Finished) VideoFinish();
                        Debug.Log(result.ToString());
                    }
                });
            else
            {
                if (AppLovin.HasPreloadedInterstitial())
                {
                    AppLovin.ShowInterstitial();
                }
                else
                {
                    if (AdColony.IsVideoAvailable(adcolonyZoneId))
                    {
                        Debug.Log("Play AdColony Video");
                        AdColony.ShowVideoAd(adcolonyZoneId);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 비디오 시청 완료
    /// </summary>
    private void VideoFinish()
    {
        // rewardType 1 gives 3 gems and hides the first watch button; 2 gives the reward gold,
        // saves it and hides the second button; any other value gives nothing.
        if (rewardType == 1)
        {
            CharacterManager.Instance.AddGem(3);
            objGameover.transform.FindChild("WatchButton").gameObject.SetActive(false);
            Debug.Log("Add Gem");
            CharacterManager.Instance.SaveItem(saveTempString + "gem", CharacterManager.Instance.GetGem());
            DisplayError(Localization.Get("GetGems"), 2.0f, 0);
            Debug.Log("Get Gems");

        }
        else if (rewardType == 2)
        {
            AddGold(GetRewardGold());
            objGameover.transform.FindChild("WatchButton2").gameObject.SetActive(false);
            SaveGold();
            DisplayError(Localization.Get("GetGold"), 2.0f, 0);
            Debug.Log("Add Gold");
        }
        Debug.Log("Video Finish");

    }

    /// <summary>
    /// Gives 20 gems and a message only inside a fixed span of days in one month of one year, and
    /// on the first day of that span only from a set hour on.
    /// </summary>
    private void ProceedLunarNewYearEvent()
    {
        if (DateTime.Now.Year == 2015)
        {
            if (DateTime.Now.Month == 2)
            {
                if (DateTime.Now.Day >= 16)
                {
                    if (DateTime.Now.Day <= 23)
                    {
                        if (DateTime.Now.Day == 16)
                        {
                            if (DateTime.Now.Hour < 15)
                            {
                                return;
                            }
                        }

                        CharacterManager.Instance.AddGem(20);
                        DisplayError(Localization.Get("LunarEventReward"), 2.0f, 0);


                    }
                }
            }

        }

    }
    #endregion

    #region 레벨 바꾸기
    /// <summary>
    /// Up input goes first to the artifact panel when it is open, then by state. The shop moves
    /// within its current tab (0 character, 1 item, 2 potion), and game over and pause move their
    /// cursors, clamped to 0..2 and 0..3. In START, the key attacks air monsters. Nothing happens
    /// while the game over animation plays.
    /// </summary>
    private void ChangeUpMenu()
    {
        if (objGameover.GetComponent<Animation>().isPlaying)
            return;

        if (ArtifactEquipManager.Instance.IsOpened())
        {
            ArtifactEquipManager.Instance.UpMenu();
        }
        else
        if (GetState() == GameManager.GameState.SHOP)
        {
            switch (ShopManager.Instance.GetTabType())
            {
                case 0:
                    ShopManager.Instance.UpInCharacterTab();
                    break;
                case 1:
                    ShopManager.Instance.UpInItemTab();
                    break;
                case 2:
                    ShopManager.Instance.UpInPotionTab();
                    break;
            }

            SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_shop_tab_touch_01",false,0.65f);

        }
        else if (GetState() == GameManager.GameState.GAMEOVER)
        {
            // Stops at the top entry rather than wrapping: from 0 it stays at 0.
            posOverMenu--;
            if (posOverMenu < 0)
            {
                posOverMenu = 0;
            }

            ChangeOverMenu(posOverMenu);
            SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_menu_02", false, 0.65f);

        }
        else if (GetState() == GameManager.GameState.PAUSE)
        {
            posPauseMenu--;
            if (posPauseMenu < 0)
            {
                posPauseMenu = 0;
            }

            ChangePauseMenu(posPauseMenu);
            SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_menu_02", false, 0.65f);
        }
        else if (GetState() == GameManager.GameState.START)
        {
            CharacterManager.Instance.AttackMonsterAir();
        }
    }

    /// <summary>
    /// Mirror of ChangeUpMenu; the cursors stop at 2 for game over and at 3 for pause.
    /// </summary>
    private void ChangeDownMenu()
    {
        if (objGameover.GetComponent<Animation>().isPlaying)
            return;

        if (ArtifactEquipManager.Instance.IsOpened())
        {
            ArtifactEquipManager.Instance.DownMenu();
        }
        else
        if (GetState() == GameManager.GameState.SHOP)
        {
            switch (ShopManager.Instance.GetTabType())
            {
                case 0:
                    ShopManager.Instance.DownInCharacterTab();
                    break;
                case 1:
                    ShopManager.Instance.DownInItemTab();
                    break;
                case 2:
                    ShopManager.Instance.DownInPotionTab();
                    break;
            }
            SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_shop_tab_touch_01", false, 0.65f);


        }
        else if (GetState() == GameManager.GameState.GAMEOVER)
        {
            posOverMenu++;
            if (posOverMenu > 2)
            {
                posOverMenu = 2;
            }

            ChangeOverMenu(posOverMenu);
            SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_menu_02", false, 0.65f);
        }
        else if (GetState() == GameManager.GameState.PAUSE)
        {
            posPauseMenu++;
            if (posPauseMenu > 3)
            {
                posPauseMenu = 3;
            }

            ChangePauseMenu(posPauseMenu);
            SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_menu_02", false, 0.65f);
        }
        else if (GetState() == GameManager.GameState.START)
        {
            CharacterManager.Instance.AttackMonsterAir();
        }
    }

    /// <summary>
    /// Left and right check the shop first and act only in its item tab, then START air attacks,
    /// then the option window, and the artifact panel last.
    /// </summary>
    private void ChangeLeftMenu()
    {
        if (GetState() == GameManager.GameState.SHOP)
        {
            if (ShopManager.Instance.GetTabType() == 1)
            {
                ShopManager.Instance.LeftInItemTab();
                SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_shop_tab_touch_01", false, 0.65f);

            }
        }
        else if (GetState() == GameManager.GameState.START)
        {
            CharacterManager.Instance.AttackMonsterAir();
        }
        else if (OptionManager.Instance.IsOpend())
        {
            OptionManager.Instance.ChangeOption(0);
        }
        else if (ArtifactEquipManager.Instance.IsOpened())
        {
            ArtifactEquipManager.Instance.LeftMenu();
        }

    }

    private void ChangeRightMenu()
    {
        if (GetState() == GameManager.GameState.SHOP)
        {
            if (ShopManager.Instance.GetTabType() == 1)
            {
                ShopManager.Instance.RightInItemTab();
                SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_shop_tab_touch_01", false, 0.65f);
            }
        }
        else if (GetState() == GameManager.GameState.START)
        {
            CharacterManager.Instance.AttackMonsterAir();
        }
        else if (OptionManager.Instance.IsOpend())
        {
            OptionManager.Instance.ChangeOption(1);
        }
        else if (ArtifactEquipManager.Instance.IsOpened())
        {
            ArtifactEquipManager.Instance.RightMenu();
        }
    }

    /// <summary>
    /// RT uses the held special item, and only in START.
    /// </summary>
    private void PressedRT()
    {
        if (GetState() == GameManager.GameState.START)
        {
            UseSpecialItem();
        }

    }

    /// <summary>
    /// Highlights one game over button in activeColor and greys the others: 0 shop, 1 retry, 2 main
    /// menu; other values change nothing.
    /// </summary>
    private void ChangeOverMenu(int pos)
    {
        switch (pos)
        {
            case 0:

                objGameover.transform.FindChild("ShopButton").GetComponent<UISprite>().color = activeColor;

                objGameover.transform.FindChild("RetryButton").GetComponent<UISprite>().color = disableColor;
                objGameover.transform.FindChild("MainMenuButton").GetComponent<UISprite>().color = disableColor;
                break;

            case 1:
                objGameover.transform.FindChild("ShopButton").GetComponent<UISprite>().color = disableColor;

                objGameover.transform.FindChild("RetryButton").GetComponent<UISprite>().color = activeColor;
                objGameover.transform.FindChild("MainMenuButton").GetComponent<UISprite>().color = disableColor;
                break;

            case 2:

                objGameover.transform.FindChild("ShopButton").GetComponent<UISprite>().color = disableColor;

                objGameover.transform.FindChild("RetryButton").GetComponent<UISprite>().color = disableColor;
                objGameover.transform.FindChild("MainMenuButton").GetComponent<UISprite>().color = activeColor;

                break;


        }
    }
    /// <summary>
    /// Same for the pause panel: 0 resume, 1 artifact, 2 option, 3 quit.
    /// </summary>
    private void ChangePauseMenu(int pos)
    {
        switch (pos)
        {
            case 0:

                objPause.transform.FindChild("ResumeButton").GetComponent<UISprite>().color = activeColor;
                objPause.transform.FindChild("ArtifactButton").GetComponent<UISprite>().color = disableColor;
                objPause.transform.FindChild("OptionButton").GetComponent<UISprite>().color = disableColor;
                objPause.transform.FindChild("QuitButton").GetComponent<UISprite>().color = disableColor;

                break;

            case 1:
                objPause.transform.FindChild("ResumeButton").GetComponent<UISprite>().color = disableColor;
                objPause.transform.FindChild("ArtifactButton").GetComponent<UISprite>().color = activeColor;
                objPause.transform.FindChild("OptionButton").GetComponent<UISprite>().color = disableColor;
                objPause.transform.FindChild("QuitButton").GetComponent<UISprite>().color = disableColor;
                break;

            case 2:

                objPause.transform.FindChild("ResumeButton").GetComponent<UISprite>().color = disableColor;
                objPause.transform.FindChild("ArtifactButton").GetComponent<UISprite>().color = disableColor;
                objPause.transform.FindChild("OptionButton").GetComponent<UISprite>().color = activeColor;
                objPause.transform.FindChild("QuitButton").GetComponent<UISprite>().color = disableColor;
                break;

            case 3:

                objPause.transform.FindChild("ResumeButton").GetComponent<UISprite>().color = disableColor;
                objPause.transform.FindChild("ArtifactButton").GetComponent<UISprite>().color = disableColor;
                objPause.transform.FindChild("OptionButton").GetComponent<UISprite>().color = disableColor;
                objPause.transform.FindChild("QuitButton").GetComponent<UISprite>().color = activeColor;
                break;

        }
    }
    #endregion

    /// <summary>
    /// 인게임에서 팝업 확인 관련 뒤로가기 버튼
    /// </summary>
    private bool DeactivePopup()
    {
        // Closes only the first open popup in this order. True tells the back button that the
        // press was used; the chest tip is closed but still returns false, as does having no popup
        // open.
        if (objTutorial.activeSelf)
        {
            DeactiveTutorialStart();
            return true;
        }
        else if (objTipDeco.activeSelf)
        {
            DeactiveTutorialDeco();
            return true;
        }
        else if (objTipAngel.activeSelf)
        {
            DeactiveTutorialTipAngel();
            return true;
        }
        else if (objTipAir.activeSelf)
        {
            DeactiveTutorialTipAir();
            return true;
        }
        else if (objTipChest.activeSelf)
        {
            DeactiveTutorialTipChest();
            return false;
        }
        else if (objTipShop.activeSelf)
        {
            DeactiveTutorialShop();
            return true;
        }
        else if (objTipTooltip.activeSelf)
        {
            DeactiveTutorialTipTooltip();
            return true;
        }
        return false;
    }

    #region 조이패드
    /// <summary>
    /// Returns false here, so SetUIforJoyPad takes its key-pad branch.
    /// </summary>
    public bool CheckJoyPad()
    {
        return false;
    }

    /// <summary>
    /// Picks the skill icon by character (1 sword, else fire). It then either shows the pad button
    /// art and hides the key hints, or shows the no-pad close button and hides the pad buttons. The
    /// artifact panel's close icon follows through SetJoyPad or SetKeyPad.
    /// </summary>
    private void SetUIforJoyPad()
    {
        if (selectedChar == 1)
        {
            objFireballButton.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = Resources.Load("texture/sk_sword") as Texture;
        }
        else {
            objFireballButton.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = Resources.Load("texture/sk_fire") as Texture;
        }
        if (CheckJoyPad())
        {
            objShop.transform.FindChild("CloseButton").gameObject.SetActive(true);
            objShop.transform.FindChild("CloseButtonNoPad").gameObject.SetActive(false);
            objShop.transform.FindChild("Right").FindChild("Texture").GetComponent<UITexture>().mainTexture = Resources.Load("texture/pad_rb") as Texture;
            objShop.transform.FindChild("Left").FindChild("Texture").GetComponent<UITexture>().mainTexture = Resources.Load("texture/pad_lb") as Texture;

            objItemPanel.transform.FindChild("BuyButton").FindChild("Texture").GetComponent<UITexture>().mainTexture = Resources.Load("texture/xbox_a") as Texture;
            objItemPanel.transform.FindChild("EnchantButton").FindChild("Texture").GetComponent<UITexture>().mainTexture = Resources.Load("texture/xbox_y") as Texture;
            objClearPanel.transform.FindChild("Button").GetComponent<UITexture>().mainTexture = Resources.Load("texture/xbox_a") as Texture;

            objMainUI.transform.FindChild("HPPotionButton").FindChild("Button").gameObject.SetActive(true);
            objMainUI.transform.FindChild("HPPotionButton").FindChild("Key").gameObject.SetActive(false);


            objMainUI.transform.FindChild("ManaPotionButton").FindChild("Button").gameObject.SetActive(true);
            objMainUI.transform.FindChild("ManaPotionButton").FindChild("Key").gameObject.SetActive(false);

            objMainUI.transform.FindChild("WSkillButton").FindChild("Button").gameObject.SetActive(true);
            objMainUI.transform.FindChild("WSkillButton").FindChild("Key").gameObject.SetActive(false);

            objMainUI.transform.FindChild("SkillButton").FindChild("Button").gameObject.SetActive(true);
            objMainUI.transform.FindChild("SkillButton").FindChild("Key").gameObject.SetActive(false);

            objMainUI.transform.FindChild("SpecialButton").FindChild("Button").gameObject.SetActive(true);
            objMainUI.transform.FindChild("SpecialButton").FindChild("Key").gameObject.SetActive(false);


            objTutorial.transform.FindChild("Move").FindChild("Accept").FindChild("Texture").GetComponent<UITexture>().mainTexture = Resources.Load("texture/xbox_x") as Texture;

            objTipShop.transform.FindChild("Accept").FindChild("Texture").GetComponent<UITexture>().mainTexture = Resources.Load("texture/xbox_x") as Texture;

            objTipPotion.transform.Find("Yes").FindChild("Texture").GetComponent<UITexture>().mainTexture = Resources.Load("texture/xbox_x") as Texture;

            objTipPotion.transform.Find("No").FindChild("Texture").GetComponent<UITexture>().mainTexture = Resources.Load("texture/xbox_y") as Texture;
            objTipAir.transform.FindChild("Accept").FindChild("Texture").GetComponent<UITexture>().mainTexture = Resources.Load("texture/xbox_x") as Texture;

            ArtifactEquipManager.Instance.SetJoyPad();

        }
        else {
            objShop.transform.FindChild("CloseButton").gameObject.SetActive(false);
            objShop.transform.FindChild("CloseButtonNoPad").gameObject.SetActive(true);

            objMainUI.transform.FindChild("HPPotionButton").FindChild("Button").gameObject.SetActive(false);
            objMainUI.transform.FindChild("ManaPotionButton").FindChild("Button").gameObject.SetActive(false);
            objMainUI.transform.FindChild("WSkillButton").FindChild("Button").gameObject.SetActive(false);
            objMainUI.transform.FindChild("SkillButton").FindChild("Button").gameObject.SetActive(false);
            objMainUI.transform.FindChild("SpecialButton").FindChild("Button").gameObject.SetActive(false);
            objOptionWindow.transform.FindChild("CloseButton").FindChild("Texture").gameObject.SetActive(false);

            ArtifactEquipManager.Instance.SetKeyPad();

        }
    }
    #endregion
    #region 아티팩을 변경한다
    // 아티팩 인벤토리 상태를 변경한다.
    public void OpenArtifactInven()
    {
        // The banner is hidden while the panel is open and shown again by CloseArtifactInven.
        ArtifactEquipManager.Instance.Open();

        if (isAdmob)
        {
            AdmobManager.Instance.bannerView.Hide();
        }
    }
    public void CloseArtifactInven()
    {
        // The order matters: the places are written before InitArtifactAbility and
        // LoadCharArtifact run, otherwise the rebuild would use the old equipment.
        ArtifactEquipManager.Instance.Close();
        InitArtifactAbility();
        LoadCharArtifact(1);
        SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_menu_01", false, 0.65f);
        if (isAdmob)
        {
            AdmobManager.Instance.bannerView.Show();
        }
        
    }
    #endregion

    #region 업데이트 레벨
    /// <summary>
    /// 진행상황 업데이트
    /// </summary>
    public void UpdateProgress(bool isBoss = false)
    {
        Debug.Log("******** UpdateProgress");

        // Percent of the current stage's levels passed, truncated. With posStage 2 and a maximum
        // of 30, MonsterLevel 25 gives (25 - 1 - 20) / (30 - 20) = 40%. A boss shows 100% instead.
        int percent = (int)((float)(MonsterLevel - 1 - posStage * 10) / (MonsterMaxLevel - posStage * 10) * 100);
        if (isBoss)
        {
            labelProgress.text = Localization.Get("Progress") + " : 100%";
        }
        else
        {
            labelProgress.text = Localization.Get("Progress") + " : " + percent.ToString() + "%";

        }
    }
    #endregion
    #region 단계 잠금 해제
    /// <summary>
    /// 다음 단계 잠금 해제
    /// </summary>
    private void UnlockStage(int stageNumber)
    {
        // Each slot's stage states are a 12-character string of 0s and 1s, with the first stage
        // open by default. stageNumber is 1-based, so UnlockStage(2) turns "100000000000" into
        // "110000000000".
        string stageStates = EncryptedPlayerPrefs.GetString("Slot" + posSlot.ToString() + "_StateStage", "100000000000");
        stageStates = stageStates.Remove(stageNumber - 1, 1);
        stageStates = stageStates.Insert(stageNumber - 1, "1");
        EncryptedPlayerPrefs.SetString("Slot" + posSlot.ToString() + "_StateStage", stageStates);

    }
    #endregion

    #region 몬스터 최대 셋팅
    /// <summary>
    /// stage에 따른 몬스터 최대치 계산
    /// </summary>
    private void SetStageMonsterMaxLevel()
    {

        // Each stage spans ten monster levels: posStage 0 ends at 10, and posStage 3 at 40.
        MonsterMaxLevel = (posStage + 1) * 10;
    }
    #endregion

    #region 단계 클리어
    /// <summary>
    /// 단계 클리어
    /// </summary>
    private void ClearStage()
    {
        // Opens the clear panel and autosaves before the state turns CLEAR; the first clear of
        // stage 0 also unlocks the newbie achievement, once per bNewbie.
        objClearPanel.SetActive(true);
        Autosave();
        SetState(GameManager.GameState.CLEAR);

        if (!bNewbie && posStage == 0)
        {
            SocialManager.Instance.UnlockProgressNewbiegAchievement();
            bNewbie = true;
        }
    }
    #endregion

    #region 다음 단계
    /// <summary>
    /// 숫자 변경 다음단계
    /// </summary>
    public void NextStage()
    {
        // posStage is 0-based, so the next stage is saved as posStage + 1 and unlocked as the
        // 1-based number posStage + 2 before the call to Retry(2).
        EncryptedPlayerPrefs.SetInt("StagePos", posStage + 1);
        UnlockStage(posStage + 2);
        Retry(2);
    }
    #endregion

    #region 현재 단계 가져오기
    /// <summary>
    /// 선택한 스테이지 가져오기
    /// </summary>
    public int GetStage()
    {
        // Returns the 1-based stage number.
        return posStage + 1;
    }
    #endregion

    #region 스페셜 아이템 획등
    /// <summary>
    /// 특수스킬 설정
    /// </summary>
    public void SetSpecialItem(string name)
    {
        // The item's kind is the digit at index 4 of its object name, counted from 1: a name
        // "Item3(Clone)" gives texture index 2 and typeSpecial 3. A non-digit there makes
        // int.Parse throw.
        int pos = (int.Parse(name.Substring(4, 1)) - 1);
        textureSpecailItem.mainTexture = specialTexture[pos] as Texture;
        typeSpecial = pos + 1;

        // Until the special tip has been seen, the tip opens instead of DisplaySpecialItem.
        if (Instance.tutorialTipSpecial != 0)
        {
            DisplaySpecialItem(typeSpecial);
        }
        else
        {
            ActiveTutorialTipSpecial();
        }

        Debug.Log("Special Item : " + typeSpecial);
    }

    public void UseSpecialItem()
    {
        // Usable only in START with a living character; otherwise the item is kept.
        if (GetState() != GameManager.GameState.START)
            return;

        if (CharacterManager.Instance.GetState() == CharacterManager.CharState.DEAD)
            return;

        switch (typeSpecial)
        {
            case 1:
                // 용족의 분노!!
                CharacterManager.Instance.OnPowerEffect();
            break;
            case 2:
                // 유성우
                PickupMeteo();
        break;
            case 3:
                // 거인족의 걸음
        CharacterManager.Instance.OnRunEffect();
                break;
            case 4:
                // 속도향상
                CharacterManager.Instance.OnSpeedEffect();
                break;
            case 5:
                // 언데드 의 강림
                CharacterManager.Instance.UseSpecialItem5();
                break;
            case 6:
                // 마족의 습격
                PickupBomb();
                PickupBomb();
                PickupBomb();
                break;
        }
        // The slot is emptied after any use, including when typeSpecial was 0 and nothing
        // happened.
        textureSpecailItem.mainTexture = null;
        typeSpecial = 0;
    }

    #endregion

    #region 차지 버튼
    /// <summary>
    /// On release, a charged press (charge effect showing) becomes a power attack at three times
    /// the damage and clears bCharge; a short press only hides the bar. Auto attack resumes 0.6
    /// seconds later when it is enabled.
    /// </summary>
    public void LeftSkillButtonUp()
    {
        if (CharacterManager.Instance.objChargeEffect.activeSelf)
        {
            CharacterManager.Instance.OffChargeEffect();
            CharacterManager.Instance.PowerAttack(selectedChar);

            Debug.Log("PowerAttack!!");
            bCharge = false;
        }

        // 자동으로 전개 해야 할경우
        if (bAutoAttack)
        {
            Invoke("OnAutoAttack", 0.6f);
        }
        objChargeBar.SetActive(false);
    }

    /// <summary>
    /// Called by name through Invoke from LeftSkillButtonUp, so its name must stay in step with
    /// that string.
    /// </summary>
    private void OnAutoAttack()
    {
        CharacterManager.Instance.OnAutoAttack();
    }

    private void OffAutoAttack()
    {
        CharacterManager.Instance.OffAutoAttack();
    }

    /// <summary>
    /// In START a press attacks at once (the sword for character 1, a fireball otherwise), pauses
    /// auto attack, and starts timing the charge from now.
    /// </summary>
    public void LeftSkillButtonDown()
    {
        if (GetState() == GameManager.GameState.START)
        {
            if (selectedChar == 1)
            {
                CharacterManager.Instance.SkillAttack3();
            }
            else
            {
                CharacterManager.Instance.SkillAttack2();
            }

            CharacterManager.Instance.OffAutoAttack();
            chargeStartTime = Time.time;
            objChargeBar.SetActive(true);


            UpdateChargeBar();
        }
    }
    public void UpdateChargeBar()
    {
        // The fill is the elapsed seconds divided by GetChargeAttackSpeed: with 1, half a second
        // fills 0.5 and one second fills 1.
        sprChargeBar.fillAmount = (Time.time - chargeStartTime) * 100 * (0.01f / CharacterManager.Instance.GetChargeAttackSpeed());

        // bCharge makes the effect turn on only once per press.
        if (!bCharge && objChargeBar.activeSelf && sprChargeBar.fillAmount == 1)
        {
            bCharge = true;
            CharacterManager.Instance.OnChargeEffect();
        }
    }

    #endregion 

    /// <summary>
    /// Counts the 1s in the slot's stage string; an empty or all-zero string counts as only the
    /// first stage open, which gives 1.
    /// </summary>
    public int GetClearStageCount()
    {

        string stageStates = EncryptedPlayerPrefs.GetString("Slot" + posSlot.ToString() + "_StateStage", "100000000000");
        if (stageStates == "000000000000" || stageStates == string.Empty || stageStates == null)
        {
            stageStates = "100000000000";
        }

        int clearedCount = 0;
        for (int i = 0; i < 12; i++)
        {
            if (stageStates.Substring(i, 1) == "1")
            {
                clearedCount++;
            }
        }

        return clearedCount;
    }
    /// <summary>
    /// True when the stage after the current one is already open; the last stage, posStage 11,
    /// always gives false.
    /// </summary>
    private bool IsClearedStage()
    {
        string stageStates = EncryptedPlayerPrefs.GetString("Slot" + posSlot.ToString() + "_StateStage", "100000000000");


        if (posStage < 11 && stageStates.Substring(posStage + 1, 1) == "1")
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 오토 체크
    /// </summary>
    public void AutoCheck()
    {
        // Toggles auto attack, updates the check mark, and saves AutoAttack as a shared key with
        // the value 1 or 0.
        bAutoAttack = !bAutoAttack;

        if (bAutoAttack)
        {
            OnAutoAttack();
            objMainUI.transform.FindChild("AutoButton").FindChild("Check").gameObject.SetActive(true);
            EncryptedPlayerPrefs.SetInt("AutoAttack", 1);
        }
        else
        {
            OffAutoAttack();
            objMainUI.transform.FindChild("AutoButton").FindChild("Check").gameObject.SetActive(false);
            EncryptedPlayerPrefs.SetInt("AutoAttack", 0);
        }
    }





    /// <summary>
    /// Handles interstitial network events: when an interstitial is hidden, the next one is
    /// preloaded and VideoFinish gives the reward for the current rewardType. The events are
    /// matched by substring in this order, except the load failure, which must match exactly.
    /// </summary>
    private void onAppLovinEventReceived(string ev)
    {
        if (ev.Contains("DISPLAYEDINTER"))
        {
            // An ad was shown.
        }
        else if (ev.Contains("HIDDENINTER"))
        {
            AppLovin.PreloadInterstitial();
            VideoFinish();
        }
        else if (ev.Contains("LOADEDINTER"))
        {
            // An ad was loaded.
        }
        else if (ev.Equals("LOADINTERFAILED"))
        {
            // An ad failed to load.
        }
    }


}
