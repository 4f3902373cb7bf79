/*
 * Spawns and recycles the game's moving objects and persists progress values under keys prefixed
 * with saveTempString. Per-tick methods advance float counters by updateUnit and spawn pooled
 * objects when a counter crosses its threshold. PickupBonfire sets bonfireUpdateCount and
 * bonfireMaxCount, and PickupDeco and PickupMonster both read them to stay quiet near a bonfire.
 * Pooled objects are popped, given a position, velocity and data, then activated; short-lived ones
 * go back to their pool through the PushGO coroutine. The Load*Data methods fill the monster,
 * item, character and food tables that spawning and drops index into.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public partial class GameManager : MonoBehaviour {
    public void InitArtifactLevel_Cheat() {
        // Writes a fixed artifact string and sets every artifact level key to 10. The keys must
        // match the ones LoadArtifactLevel reads, spelling included, or the levels written here
        // are never loaded back.
        artifact = "11111111111111111111";
        EncryptedPlayerPrefs.SetString(saveTempString + "artifact", artifact);
        EncryptedPlayerPrefs.SetInt(saveTempString + "SkullRingLevel", 10);
        EncryptedPlayerPrefs.SetInt(saveTempString + "HeartStoneLevel", 10);
        EncryptedPlayerPrefs.SetInt(saveTempString + "RingStrengthLevel", 10);
        EncryptedPlayerPrefs.SetInt(saveTempString + "MagicBookLevel", 10);
        EncryptedPlayerPrefs.SetInt(saveTempString + "NecklaceDefenceLevel", 10);
        EncryptedPlayerPrefs.SetInt(saveTempString + "MushroomLifeLevel", 10);
        EncryptedPlayerPrefs.SetInt(saveTempString + "EyeTreaureLevel", 10);
        EncryptedPlayerPrefs.SetInt(saveTempString + "SkullAccessoryLevel", 10);
        EncryptedPlayerPrefs.SetInt(saveTempString + "ManaMarbleLevel", 10);
        EncryptedPlayerPrefs.SetInt(saveTempString + "MushroomManaLevel", 10);
        EncryptedPlayerPrefs.SetInt(saveTempString + "NecklaceManaLevel", 10);
        EncryptedPlayerPrefs.SetInt(saveTempString + "NecklaceTreasureLevel", 10);
        EncryptedPlayerPrefs.SetInt(saveTempString + "JewelProtectectionLevel", 10);
        EncryptedPlayerPrefs.SetInt(saveTempString + "SpellBookRecluseLevel", 10);
        EncryptedPlayerPrefs.SetInt(saveTempString + "SpellBookDestroyerLevel", 10);
        EncryptedPlayerPrefs.SetInt(saveTempString + "RingHealthLevel", 10);
        EncryptedPlayerPrefs.SetInt(saveTempString + "RingManaLevel", 10);
        EncryptedPlayerPrefs.SetInt(saveTempString + "FeatherGriffonLevel", 10);
        EncryptedPlayerPrefs.SetInt(saveTempString + "CandlestickLuckLevel", 10);
        EncryptedPlayerPrefs.SetInt(saveTempString + "LampMagicLevel", 10);
        // Pulls the values just stored into artifactLevel so the in-memory levels agree with the
        // save.
        LoadArtifactLevel();
    }
    private void SaveResultData() {
        // Each result field gets its own key, and LoadResultData reads the same key names back
        // with matching Int, Long and Float types.
        EncryptedPlayerPrefs.SetInt(saveTempString + "deathCount", resultData.deathCount);
        EncryptedPlayerPrefs.SetLong(saveTempString + "goldAmount", resultData.goldAmount);
        EncryptedPlayerPrefs.SetInt(saveTempString + "maxKill", resultData.maxKill);
        EncryptedPlayerPrefs.SetInt(saveTempString + "killTotal", resultData.killTotal);
        EncryptedPlayerPrefs.SetInt(saveTempString + "saveKingdom", resultData.saveKingdom);
        EncryptedPlayerPrefs.SetFloat(saveTempString + "playTime", resultData.playTime);
    }
    private void LoadResultData() {
        // The current field value is the default, so a key that was never saved leaves the
        // in-memory value as it is.
        resultData.deathCount = EncryptedPlayerPrefs.GetInt(saveTempString + "deathCount", resultData.deathCount);
        resultData.goldAmount = EncryptedPlayerPrefs.GetLong(saveTempString + "goldAmount", resultData.goldAmount);
        resultData.maxKill = EncryptedPlayerPrefs.GetInt(saveTempString + "maxKill", resultData.maxKill);
        resultData.killTotal = EncryptedPlayerPrefs.GetInt(saveTempString + "killTotal", resultData.killTotal);
        resultData.saveKingdom = EncryptedPlayerPrefs.GetInt(saveTempString + "saveKingdom", resultData.saveKingdom);
        resultData.playTime = EncryptedPlayerPrefs.GetFloat(saveTempString + "playTime", resultData.playTime);
    }
    private void LoadArtifactLevel() {
        // Each level falls back to its current value when its key is absent, so calling this on a
        // fresh save changes nothing.
        artifactLevel.SkullRingLevel = EncryptedPlayerPrefs.GetInt(saveTempString + "SkullRingLevel", artifactLevel.SkullRingLevel);
        artifactLevel.HeartStoneLevel = EncryptedPlayerPrefs.GetInt(saveTempString + "HeartStoneLevel", artifactLevel.HeartStoneLevel);
        artifactLevel.RingStrengthLevel = EncryptedPlayerPrefs.GetInt(saveTempString + "RingStrengthLevel", artifactLevel.RingStrengthLevel);
        artifactLevel.MagicBookLevel = EncryptedPlayerPrefs.GetInt(saveTempString + "MagicBookLevel", artifactLevel.MagicBookLevel);
        artifactLevel.NecklaceDefenceLevel = EncryptedPlayerPrefs.GetInt(saveTempString + "NecklaceDefenceLevel", artifactLevel.NecklaceDefenceLevel);
        artifactLevel.MushroomLifeLevel = EncryptedPlayerPrefs.GetInt(saveTempString + "MushroomLifeLevel", artifactLevel.MushroomLifeLevel);
        artifactLevel.EyeTreaureLevel = EncryptedPlayerPrefs.GetInt(saveTempString + "EyeTreaureLevel", artifactLevel.EyeTreaureLevel);
        artifactLevel.SkullAccessoryLevel = EncryptedPlayerPrefs.GetInt(saveTempString + "SkullAccessoryLevel", artifactLevel.SkullAccessoryLevel);
        artifactLevel.ManaMarbleLevel = EncryptedPlayerPrefs.GetInt(saveTempString + "ManaMarbleLevel", artifactLevel.ManaMarbleLevel);
        artifactLevel.MushroomManaLevel = EncryptedPlayerPrefs.GetInt(saveTempString + "MushroomManaLevel", artifactLevel.MushroomManaLevel);
        artifactLevel.NecklaceManaLevel = EncryptedPlayerPrefs.GetInt(saveTempString + "NecklaceManaLevel", artifactLevel.NecklaceManaLevel);
        artifactLevel.NecklaceTreasureLevel = EncryptedPlayerPrefs.GetInt(saveTempString + "NecklaceTreasureLevel", artifactLevel.NecklaceTreasureLevel);
        artifactLevel.JewelProtectectionLevel = EncryptedPlayerPrefs.GetInt(saveTempString + "JewelProtectectionLevel", artifactLevel.JewelProtectectionLevel);
        artifactLevel.SpellBookRecluseLevel = EncryptedPlayerPrefs.GetInt(saveTempString + "SpellBookRecluseLevel", artifactLevel.SpellBookRecluseLevel);
        artifactLevel.SpellBookDestroyerLevel = EncryptedPlayerPrefs.GetInt(saveTempString + "SpellBookDestroyerLevel", artifactLevel.SpellBookDestroyerLevel);
        artifactLevel.RingHealthLevel = EncryptedPlayerPrefs.GetInt(saveTempString + "RingHealthLevel", artifactLevel.RingHealthLevel);
        artifactLevel.RingManaLevel = EncryptedPlayerPrefs.GetInt(saveTempString + "RingManaLevel", artifactLevel.RingManaLevel);
        artifactLevel.FeatherGriffonLevel = EncryptedPlayerPrefs.GetInt(saveTempString + "FeatherGriffonLevel", artifactLevel.FeatherGriffonLevel);
        artifactLevel.CandlestickLuckLevel = EncryptedPlayerPrefs.GetInt(saveTempString + "CandlestickLuckLevel", artifactLevel.CandlestickLuckLevel);
        artifactLevel.LampMagicLevel = EncryptedPlayerPrefs.GetInt(saveTempString + "LampMagicLevel", artifactLevel.LampMagicLevel);
    }
    //background scroll
    public void SetScroll(bool scroll) {
        bScroll = scroll;
    }
    public bool IsScroll() {
        return bScroll;
    }
    private void PickupMap() {
        // posStage is zero-based while the texture names are not: posStage 0 loads
        // "texture/map/stage1".
        mapTexture = Resources.Load("texture/map/stage" + (posStage + 1), typeof(Texture));
        GameObject map1 = GameObject.Find("Map1");
        map1.GetComponent<Renderer>().material.mainTexture = mapTexture as Texture;
        GameObject map2 = GameObject.Find("Map2");
        // Map2 takes the same texture object as Map1, so both halves always show the same stage.
        map2.GetComponent<Renderer>().material.mainTexture = map1.GetComponent<Renderer>().material.mainTexture;
        // Only stage index 3 turns on the four waterfall children, and it does so on both map
        // objects. Each map must have children with these exact names.
        if (posStage == 3) {
            map1.transform.FindChild("Waterfall_1").gameObject.SetActive(true);
            map1.transform.FindChild("Waterfall_2").gameObject.SetActive(true);
            map1.transform.FindChild("Waterfall_3").gameObject.SetActive(true);
            map1.transform.FindChild("Waterfall_4").gameObject.SetActive(true);
            map2.transform.FindChild("Waterfall_1").gameObject.SetActive(true);
            map2.transform.FindChild("Waterfall_2").gameObject.SetActive(true);
            map2.transform.FindChild("Waterfall_3").gameObject.SetActive(true);
            map2.transform.FindChild("Waterfall_4").gameObject.SetActive(true);
        }
        PickupTile();
        // weatherState is set whenever the roll passes, even if the weather option is off. The
        // option only decides whether the rain or snow effect and the rain ambience start.
        if (IsChance(10, 0)) {
            if (IsChance(50, 0)) {
                weatherState = 1;
                if (OptionManager.Instance.GetWeatherOption() == 1) {
                    GameObject.Find("WeatherPanel").transform.FindChild("Rainfall").gameObject.SetActive(true);
                    SoundManager.Instance.PlayAmbient("sfx_se_ambient_rain", 0.35f);
                }
            }
            else {
                weatherState = 2;
                if (OptionManager.Instance.GetWeatherOption() == 1) {
                    GameObject.Find("WeatherPanel").transform.FindChild("Snowfall").gameObject.SetActive(true);
                }
            }
        }
    }
    private void PickupTile() {
        UISprite land1 = GameObject.Find("Land1").GetComponent<UISprite>();
        UISprite land2 = GameObject.Find("Land2").GetComponent<UISprite>();
        // The integer Range excludes its upper bound, so tiles "tile1" through "tile10" can be
        // picked. Both land sprites always get the same tile.
        int tileNumber = UnityEngine.Random.Range(1, 11);
        land1.spriteName = "tile" + tileNumber;
        land2.spriteName = "tile" + tileNumber;
    }
    private void PickupDeco() {
        // No decorations spawn in the first 100 units after the bonfire counter passes zero, nor
        // in the 100 units just after a new bonfire resets the counter to bonfireMaxCount.
        if ((bonfireUpdateCount >= 0f) && (bonfireUpdateCount < 100f)) {
            return;
        }
        if ((bonfireUpdateCount > (bonfireMaxCount - 100f)) && bonfireUpdateCount <= bonfireMaxCount) {
            return;
        }
        decoUpdateCount += updateUnit;
        // A spawn roll happens once the counter passes 20 units, and the counter resets whether or
        // not anything spawned.
        if (decoUpdateCount > 20f) {
            //create deco
            if (UnityEngine.Random.Range(0, 100) > 80) {
                if (UnityEngine.Random.Range(0, 100) > 90) {
                    objTempTreasure = treasurePool.pop();
                    decoPos = objTempTreasure.transform.localPosition;
                    // Objects enter at x 800 on the ground line y -155, the same entry point the
                    // bonfire uses.
                    decoPos.x = 800;
                    decoPos.y = -155;
                    decoPos.z = 0f;
                    objTempTreasure.transform.localPosition = decoPos;
                    objTempTreasure.GetComponent<Renderer>().material.mainTexture = treasureTexture[0] as Texture;
                    objTempTreasure.GetComponent<TreasureManager>().UpdateSpeed();
                    // A reused chest could still carry an opened state from its last use, so it is
                    // reset to closed.
                    objTempTreasure.GetComponent<TreasureManager>().SetIsOpend(false);
                    objTempTreasure.SetActive(true);
                    // countAppearChest grows only while the player lacks the chest artifact.
                    if (!HaveChestArtifact()) {
                        countAppearChest++;
                    }
                }
                else {
                    objTempDeco = decoPool.pop();
                    decoPos = objTempDeco.transform.localPosition;
                    decoPos.x = 800;
                    decoPos.y = -155;
                    decoPos.z = 0f;
                    objTempDeco.transform.localPosition = decoPos;
                    // The random index selects the texture and is also passed to SetDecoType,
                    // which keeps a decoration's look and type in step.
                    int decoIndex = UnityEngine.Random.Range(0, decoTexture.Length);
                    objTempDeco.GetComponent<Renderer>().material.mainTexture = decoTexture[decoIndex] as Texture;
                    objTempDeco.GetComponent<DecoManager>().UpdateSpeed();
                    objTempDeco.GetComponent<DecoManager>().DisableEnter();
                    objTempDeco.GetComponent<DecoManager>().SetDecoType(decoIndex);
                    objTempDeco.SetActive(true);
                }
            }
            decoUpdateCount = 0f;
        }
    }
    private void PickupMonster() {
        // Once a boss has spawned, isBossStage stops all further spawning here, including elites,
        // level-ups and angels.
        if (isBossStage) {
            return;
        }
        // Monsters use the same two quiet windows around a bonfire as decorations.
        if ((bonfireUpdateCount >= 0f) && (bonfireUpdateCount < 100f)) {
            return;
        }
        if ((bonfireUpdateCount > (bonfireMaxCount - 100)) && bonfireUpdateCount <= bonfireMaxCount) {
            return;
        }

        monsterUpdateCount -= updateUnit;
        angelUpdateCount -= updateUnit;
        if (isEliteMode) {
            monsterEliteCount -= updateUnit;
        }
        if (isLevelupMode) {
            monsterLevelupCount -= updateUnit;
        }
        // Each time the level-up counter runs down from 1000, the monster level rises by one. The
        // rise is skipped while isBossReady is set.
        if (monsterLevelupCount <= 0f && isLevelupMode) {
            if (!isBossReady) {
                SetMonsterLevel(GetMonsterLevel() + 1);
                UpdateProgress(false);
            }
            // When the level passes MonsterMaxLevel it is pulled back to the cap, saved, and
            // CheckReadyBoss is called.
            if (GetMonsterLevel() > MonsterMaxLevel) {
                SetMonsterLevel(MonsterMaxLevel);
                SaveMonsterLv();
                CheckReadyBoss();
            }
            monsterLevelupCount = 1000f;
        }
        // The elite counter resets to 1500 and fires at 500 or below, so after the first elite
        // there are about 1000 units between elites.
        if (monsterEliteCount <= 500f && isEliteMode) {
            int monsterIndex = 0;
            // Elites come from up to 7 levels below the current one, with a floor of 0, raised to
            // 30 in endless mode. For example, at level 20 the candidates are Range(13, 20), so
            // indices 13 to 19.
            int minMonsterLv = GetMonsterLevel() - 7;
            if (minMonsterLv < 0) {
                minMonsterLv = 0;
            }
            if (isEndlessMode && minMonsterLv < 30) {
                minMonsterLv = 30;
            }
            if (isEndlessMode) {
                monsterIndex = UnityEngine.Random.Range(minMonsterLv, GetMonsterLevel());
            }
            else {
                // At the level cap the upper bound drops by one, so an elite never uses the last
                // table entry, which is reserved for the boss.
                if (GetMonsterLevel() < MonsterMaxLevel) {
                    monsterIndex = UnityEngine.Random.Range(minMonsterLv, GetMonsterLevel());
                }
                else {
                    monsterIndex = UnityEngine.Random.Range(minMonsterLv, GetMonsterLevel() - 1);
                }
            }
            // The index is capped at 58 whatever the level-based range gave.
            if (monsterIndex >= 59) {
                monsterIndex = 58;
            }
            objTempMonster = monsterPool.pop();
            monPos = objTempMonster.transform.localPosition;
            // Elites enter a little higher, at y -125 instead of -155, at a random x between 750
            // and 950, at one and a half times normal size, with no HP bar.
            monPos.x = UnityEngine.Random.Range(750, 950);
            monPos.y = -125;
            monPos.z = -3;
            objTempMonster.transform.localPosition = monPos;
            monRotation = objTempMonster.transform.localEulerAngles;
            monRotation.z = -180f;
            objTempMonster.transform.localEulerAngles = monRotation;
            // Pooled monsters keep their Rigidbody velocity from their last use, so it is cleared
            // before they are reused.
            objTempMonster.GetComponent<Rigidbody>().velocity = Vector3.zero;
            objTempMonster.GetComponent<MonsterManager>().SetData(monsterArray[monsterIndex], 1);
            objTempMonster.GetComponent<MonsterManager>().UpdateSpeed();
            objTempMonster.transform.localScale = OneHalfSize;
            objTempMonster.SetActive(true);
            objTempMonster.GetComponent<MonsterManager>().DisableHpBar();

            monsterEliteCount = 1500f;
        }
        else {
            if (monsterUpdateCount <= 0f) {
                int monsterIndex = 0;
                // Normal monsters come from up to 4 levels below the current one. That floor is
                // raised to posStage * 10 and, in endless mode, to 30. At stage 2, level 22 gives
                // min 20 and indices 20 or 21.
                int minMonsterLv = GetMonsterLevel() - 4;
                if (minMonsterLv < (posStage * 10)) {
                    minMonsterLv = posStage * 10;
                }
                if (isEndlessMode && minMonsterLv < 30) {
                    minMonsterLv = 30;
                }
                monsterIndex = UnityEngine.Random.Range(minMonsterLv, GetMonsterLevel());
                // The pack size is bounded by how far the chosen monster is below the current
                // level, with a cap of 7. At level 20 with monsterIndex 15, 1 to 5 monsters come. When
                // monsterIndex equals the level, Range(1, 1) still gives one monster.
                int stackCount = GetMonsterLevel() - monsterIndex;
                if (stackCount > 7) {
                    stackCount = 7;
                }
                stackCount = UnityEngine.Random.Range(1, stackCount + 1);

                for (int i = 0; i < stackCount; i++) {
                    objTempMonster = monsterPool.pop();
                    monPos = objTempMonster.transform.localPosition;
                    // Pack members line up behind the first one, each 50 to 99 units further right
                    // than the slot before it.
                    monPos.x = 750 + (UnityEngine.Random.Range(50, 100) * i);
                    monPos.y = -155;
                    monPos.z = -3;
                    objTempMonster.transform.localPosition = monPos;
                    monRotation = objTempMonster.transform.localEulerAngles;
                    monRotation.z = -180f;
                    objTempMonster.transform.localEulerAngles = monRotation;
                    objTempMonster.transform.localScale = ObjectSize;
                    objTempMonster.GetComponent<Rigidbody>().velocity = Vector3.zero;

                    // Only the last table entry is spawned as the boss. Since monsterIndex stays below the
                    // level, this can happen only once the level reaches MonsterMaxLevel.
                    if (monsterIndex == MonsterMaxLevel - 1) {
                        Debug.Log("BOSS SETTING" + monsterArray[monsterIndex].name);
                        // The per-stage bCallBoss key records that this stage's boss has been
                        // called.
                        EncryptedPlayerPrefs.SetInt(saveTempString + posStage.ToString() + "bCallBoss", 1);
                        UpdateProgress(true);
                        objTempMonster.GetComponent<MonsterManager>().SetData(monsterArray[monsterIndex], 2);//Boss Setting
                        objTempMonster.GetComponent<MonsterManager>().UpdateSpeed();
                        objTempMonster.transform.localScale = DoubleSize;
                        // The boss is drawn at double size and placed higher, at y -90, so it is
                        // not positioned like the ground-level pack.
                        monPos.y = -90;
                        objTempMonster.transform.localPosition = monPos;
                        isBossStage = true;

                        objWarning.SetActive(true);
                        SoundManager.Instance.StopBGM();
                        SoundManager.Instance.Play_Effect_Sound("sfx_se_boss_appearance_effect_01", false, 0.65f);
                        // The monster named "Red Dragon" gets the final-boss music, and every
                        // other boss gets the standard boss music.
                        if (monsterArray[monsterIndex].name == "Red Dragon") {
                            SoundManager.Instance.PlayBGM("sfx_bgm_finalboss", 0.35f);
                        }
                        else {
                            SoundManager.Instance.PlayBGM("sfx_bgm_boss", 0.35f);
                        }
                    }
                    else {
                        objTempMonster.GetComponent<MonsterManager>().SetData(monsterArray[monsterIndex]);
                        objTempMonster.GetComponent<MonsterManager>().UpdateSpeed();
                    }
                    objTempMonster.SetActive(true);
                    objTempMonster.GetComponent<MonsterManager>().UpdateHpBar();
                }

                // The next pack delay is a float range. Ten percent of the time it is short, 41 to
                // 51 units, and otherwise 41 to 322 units.
                if (IsChance(10, 0)) {
                    monsterUpdateCount = UnityEngine.Random.Range(41f, 51f);
                }
                else {
                    monsterUpdateCount = UnityEngine.Random.Range(41f, 322f);
                }
            }
        }

        // Every 300 units there is one angel roll. It needs the chance roll, an angel animation
        // that is not already playing, and a level below the cap.
        if (angelUpdateCount <= 0f) {
            angelUpdateCount = 300f;
            if (IsChance(10, 0) && !objAngel.GetComponent<Animation>().isPlaying && GetMonsterLevel() < MonsterMaxLevel) {
                SoundManager.Instance.Play_Effect_Sound("sfx_se_angel_appear",false,0.65f);
                // Invoke finds the method by its name string, so renaming ActiveAngel would
                // silently stop angels. The 1.5 second delay lets the sound play before the angel
                // shows up.
                Invoke("ActiveAngel", 1.5f);
            }
        }
    }
    public void ActiveAngel() {
        objAngel.SetActive(true);
        // The integer Range gives 1 to 4, so one of the clips "angel_pattern_1" through
        // "angel_pattern_4" plays.
        objAngel.GetComponent<Animation>().Play("angel_pattern_" + UnityEngine.Random.Range(1, 5));
        // The angel tutorial tip shows while tutorialTipAngel is still 0.
        if (tutorialTipAngel == 0)
            ActiveTutorialTipAngel();
    }
    public void PickupFood(Vector3 pos, int type, int subType = 0) {
    }
    public void PickupBonfire() {
        bonfireUpdateCount -= updateUnit;
        // The counter always falls, but bonfires spawn only in endless mode.
        if (bonfireUpdateCount <= 0f && isEndlessMode) {
            objTempBonfire = bonfirePool.pop();
            bonfirePos = objTempBonfire.transform.localPosition;
            bonfirePos.x = 800;
            bonfirePos.y = -155;
            bonfirePos.z = 0f;
            objTempBonfire.transform.localPosition = bonfirePos;

            objTempBonfire.GetComponent<BonfireManager>().UpdateSpeed();
            objTempBonfire.GetComponent<BonfireManager>().isPass = false;
            objTempBonfire.SetActive(true);
            // GetMonsterLevel() / 30 is integer division. Level 45 gives 1, so the next bonfire is
            // 2000 to 7000 units away, and level 29 gives 2000 to 4000.
            bonfireUpdateCount = UnityEngine.Random.Range(2000f, 4000f + (GetMonsterLevel() / 30 * 3000));
            // From level 63 on, the range is replaced by 7000 to 20000 whatever the level formula
            // gave.
            if (GetMonsterLevel() >= 63) {
                bonfireUpdateCount = UnityEngine.Random.Range(7000f, 20000f);
            }
            // The spacing is stored so the spawners can tell when they are within 100 units of
            // this reset.
            bonfireMaxCount = bonfireUpdateCount; //For Appear Fireball Count
        }
    }
    public void PickupFireball() {
        objTempFireball = fireballPool.pop();
        fireballPos = objTempFireball.transform.localPosition;
        // Fireballs start from a fixed point at x -130, y -150. Unlike bombs and meteors, nothing
        // here schedules their return to the pool.
        fireballPos.x = -130;
        fireballPos.y = -150;
        fireballPos.z = -2f;
        objTempFireball.transform.localPosition = fireballPos;

        objTempFireball.GetComponent<FireballManager>().UpdateSpeed();
        objTempFireball.SetActive(true);
    }
    public void PickupBomb() {
        objTempBomb = bombPool.pop();
        bombPos = objTempBomb.transform.localPosition;
        bombPos.x = -130;
        bombPos.y = -150;
        bombPos.z = -5f;
        objTempBomb.transform.localPosition = bombPos;
        objTempBomb.SetActive(true);
        // Velocity is cleared after activation and before the random up-and-right push, so each
        // throw starts from rest.
        objTempBomb.GetComponent<Rigidbody>().velocity = Vector3.zero;
        objTempBomb.GetComponent<Rigidbody>().AddForce(UnityEngine.Random.Range(60, 150), UnityEngine.Random.Range(80, 150), 0);
        StartCoroutine(PushGO(bombPool, objTempBomb, 2.1f));	// back to the pool as the meteors go
    }
    public void PickupMeteo() {
        // Five meteors are scheduled with independent delays of 0 to 0.4 seconds, so they arrive
        // staggered rather than all at once.
        for (int i = 0; i < 5; i++) {
            Invoke("ShootMeteo", UnityEngine.Random.Range(0f, 0.4f));
        }
    }
    void ShootMeteo() {
        objTempMeteo = meteoPool.pop();
        meteoPos = objTempMeteo.transform.localPosition;
        // Each meteor starts above the screen at a random x between -620 and -230 and is pushed
        // right and down.
        meteoPos.x = UnityEngine.Random.Range(-620, -230);
        meteoPos.y = 500;
        meteoPos.z = -6f;
        objTempMeteo.transform.localPosition = meteoPos;

        objTempMeteo.SetActive(true);
        objTempMeteo.GetComponent<Rigidbody>().velocity = Vector3.zero;
        // The return coroutine starts before the force is applied, and the meteor goes back to its
        // pool 2.1 real seconds after launch.
        StartCoroutine(PushGO(meteoPool, objTempMeteo, 2.1f));
        objTempMeteo.GetComponent<Rigidbody>().AddForce(100f, -120f, 0);
    }
    public void PickupHornshot(Vector3 pos) {
        objTempHornshot = hornPool.pop();
        // The shot is placed at pos and then moved 0.1 lower, so it leaves slightly below the
        // given point.
        objTempHornshot.transform.position = pos;
        Vector3 shotPos = pos;
        shotPos.y = pos.y - 0.1f;
        objTempHornshot.transform.position = shotPos;
        objTempHornshot.SetActive(true);
        objTempHornshot.GetComponent<Rigidbody>().velocity = Vector3.zero;
        // The shot gets a sideways push toward negative x with no vertical part.
        objTempHornshot.GetComponent<Rigidbody>().AddForce(UnityEngine.Random.Range(-160, -200), 0, 0);
    }
    public void PickupBossFire(Vector3 pos) {
        objTempBossFire = BossfirePool.pop();
        // Boss fire follows the same steps as the horn shot but draws from BossfirePool.
        objTempBossFire.transform.position = pos;
        Vector3 shotPos = pos;
        shotPos.y = pos.y - 0.1f;
        objTempBossFire.transform.position = shotPos;

        objTempBossFire.SetActive(true);
        objTempBossFire.GetComponent<Rigidbody>().velocity = Vector3.zero;
        objTempBossFire.GetComponent<Rigidbody>().AddForce(UnityEngine.Random.Range(-160, -200), 0, 0);
    }

    private int GetFoodID(int type, int subType) {
        int min = 0;
        int max = 0;
        int result = 0;
        switch (type) {
            // Types 1 to 3 pick a random id from their own block of ten (3001 to 3010, 3011 to
            // 3020, 3021 to 3030). The integer Range needs max + 1 to include the top id.
            case 1: //Green
                min = 3001;
                max = 3010;
                result = UnityEngine.Random.Range(min, max + 1);
                break;
            case 2: //Red
                min = 3011;
                max = 3020;
                result = UnityEngine.Random.Range(min, max + 1);
                break;
            case 3: //Blue
                min = 3021;
                max = 3030;
                result = UnityEngine.Random.Range(min, max + 1);
                break;
            case 4: //Monster Meat
                // Monster meat subType is capped at 10, so ids 3031 to 3040 are possible. For
                // example, subType 12 becomes 3040, which is array index 39.
                if (subType > 10) {
                    subType = 10;
                }
                result = 3030 + subType;
                break;
            case 5: //Mananing
                // Type 5 adds subType with no cap, so subType 2 gives id 3042, which is index 41.
                result = 3040 + subType;
                break;
        }
        // Ids become zero-based indices by subtracting 3001. A type that matches no case leaves
        // result at 0 and returns -3001.
        return result - 3001; //Array id
    }
    public void PickupDamage(int dmg, GameObject target, bool bCritical = false, bool bReturn = false) {
        objTempDamage = damagePool.pop();
        // The critical label takes precedence: a hit flagged both critical and return shows as
        // critical.
        if (bCritical) {
            objTempDamage.GetComponent<UILabel>().text = "CRITICAL\n" + dmg;
            objTempDamage.GetComponent<UILabel>().color = cirticalColor;
        }
        else if (bReturn) {
            objTempDamage.GetComponent<UILabel>().text = dmg.ToString();
            objTempDamage.GetComponent<UILabel>().color = returnColor;
        }
        else {
            objTempDamage.GetComponent<UILabel>().text = dmg.ToString();
            objTempDamage.GetComponent<UILabel>().color = Color.white;
        }

        temp = target.transform.localPosition;
        // z -10 puts the number in front of the other objects, which spawn at z between 0 and -6.
        temp.z = -10;
        objTempDamage.GetComponent<Rigidbody>().velocity = Vector3.zero;
        objTempDamage.transform.localPosition = temp;
        objTempDamage.transform.localScale = Size1;
        objTempDamage.SetActive(true);
        // A target named exactly "Character" sends the number up and to the left, and any other
        // target sends it up and to the right.
        if (target.name == "Character") {
            objTempDamage.GetComponent<Rigidbody>().AddForce(UnityEngine.Random.Range(-10, -30), UnityEngine.Random.Range(80, 150), 0);
        }
        else {
            objTempDamage.GetComponent<Rigidbody>().AddForce(UnityEngine.Random.Range(20, 40), UnityEngine.Random.Range(80, 150), 0);
        }
        StartCoroutine(PushGO(damagePool, objTempDamage, 0.6f));
    }
    public IEnumerator PushGO(ObjectPool<GameObject> pool, GameObject obj, float waitSecond = 0) {
        // The outer loop runs once because of the break. The wait uses real time, so
        // Time.timeScale does not slow or stop it.
        while (true) {
            float pauseEndTime = Time.realtimeSinceStartup + waitSecond;
            while (Time.realtimeSinceStartup < pauseEndTime) {
                yield return 0;
            }
            // Deactivating before pushing means the next pop gets an inactive object that the
            // spawners set up before turning it back on.
            obj.SetActive(false);
            pool.push(obj);
            break;
        }
    }

    private void LoadMonsterData(string[,] grid) {
        // The first grid index is the field and the second is the record. Record i reads column i,
        // and the table has GetUpperBound(1) entries.
        monsterArray = new MonsterProperty[grid.GetUpperBound(1)];
        int j = 0;
        for (int i = 0; i < grid.GetUpperBound(1); i++) {
            j = 0;
            monsterArray[i].id = int.Parse(grid[j++, i]);
            monsterArray[i].name = grid[j++, i];
            monsterArray[i].level = int.Parse(grid[j++, i]);
            monsterArray[i].atk = int.Parse(grid[j++, i]);
            monsterArray[i].p_def = int.Parse(grid[j++, i]);
            monsterArray[i].m_def = int.Parse(grid[j++, i]);
            monsterArray[i].hp = int.Parse(grid[j++, i]);
            monsterArray[i].drop_money = int.Parse(grid[j++, i]);
            monsterArray[i].up_money = int.Parse(grid[j++, i]);
            // Each monster has two textures, named after it with "_1" and "_2". Only a missing
            // "_1" is logged, by monster name.
            monsterArray[i].texture1 = Resources.Load("texture/monster/" + monsterArray[i].name + "_1") as Texture;
            monsterArray[i].texture2 = Resources.Load("texture/monster/" + monsterArray[i].name + "_2") as Texture;
            if (monsterArray[i].texture1 == null) {
                Debug.Log(monsterArray[i].name);
            }
        }
    }
    private void LoadItemData(string[,] grid) {
        // Items use the same column-per-record layout, with eleven fields per record and the
        // texture loaded by item name.
        itemArray = new ITEM[grid.GetUpperBound(1)];
        int j = 0;
        for (int i = 0; i < grid.GetUpperBound(1); i++) {
            j = 0;
            itemArray[i].id = int.Parse(grid[j++, i]);
            itemArray[i].name = grid[j++, i];
            itemArray[i].type = int.Parse(grid[j++, i]);
            itemArray[i].subtype = int.Parse(grid[j++, i]);
            itemArray[i].data1 = int.Parse(grid[j++, i]);
            itemArray[i].data2 = int.Parse(grid[j++, i]);
            itemArray[i].data3 = int.Parse(grid[j++, i]);
            itemArray[i].data4 = int.Parse(grid[j++, i]);
            itemArray[i].data5 = int.Parse(grid[j++, i]);
            itemArray[i].data6 = int.Parse(grid[j++, i]);
            itemArray[i].price = int.Parse(grid[j++, i]);
            itemArray[i].itemTexture = Resources.Load("texture/item/" + itemArray[i].name) as Texture;
        }
    }
    private void LoadCharacterData(string[,] grid) {
        // Character rows hold nine numeric fields in a fixed order, and every one must parse as an
        // int or the load throws.
        charArray = new CharacterProperty[grid.GetUpperBound(1)];
        int j = 0;
        for (int i = 0; i < grid.GetUpperBound(1); i++) {
            j = 0;
            charArray[i].level = int.Parse(grid[j++, i]);
            charArray[i].p_atk = int.Parse(grid[j++, i]);
            charArray[i].strMoney = int.Parse(grid[j++, i]);
            charArray[i].speed = int.Parse(grid[j++, i]);
            charArray[i].dexMoney = int.Parse(grid[j++, i]);
            charArray[i].m_atk = int.Parse(grid[j++, i]);
            charArray[i].intMoney = int.Parse(grid[j++, i]);
            charArray[i].hp = int.Parse(grid[j++, i]);
            charArray[i].hpMoney = int.Parse(grid[j++, i]);
        }
    }
    private void LoadFoodData(string[,] grid) {
        // The food table is the one that GetFoodID's zero-based indices point into.
        foodArray = new FoodProperty[grid.GetUpperBound(1)];
        int j = 0;
        for (int i = 0; i < grid.GetUpperBound(1); i++) {
            j = 0;
            foodArray[i].id = int.Parse(grid[j++, i]);
            foodArray[i].name = grid[j++, i];
            foodArray[i].createType = int.Parse(grid[j++, i]);
            foodArray[i].dropType = int.Parse(grid[j++, i]);
            foodArray[i].score = int.Parse(grid[j++, i]);
            foodArray[i].foodTexture = Resources.Load("texture/food/" + foodArray[i].name) as Texture;
        }
    }
    //Dialogue
    public string PickupDialogue() {
        // The integer Range excludes 115, so the keys "Dialogue1" to "Dialogue114" can be
        // returned.
        return Localization.Get("Dialogue" + UnityEngine.Random.Range(1, 115));
    }
    private Texture GetMonsterTexture() {
        // Level n uses table row n - 1, so this needs a level of at least 1 that is within the
        // table.
        return monsterArray[GetMonsterLevel() - 1].texture1;
    }
    public void DropCoin(int amount, Vector3 pos) {
        // getGoldRate is a percentage bonus. A rate of 20 gives a factor of 1.2, and the product
        // is truncated to an int.
        float coinBonus = ((100 + artifactAbility.getGoldRate) * 0.01f);
        int bonusAmount = (int)(amount * coinBonus);
        // The amount is split into decimal digits, and each digit becomes that many coins of its
        // place value. For example, 250 with a rate of 20 gives 300, so "300" spawns three coins
        // of value 100 and none for the two zeros.
        string digits = bonusAmount.ToString();
        int digitCount = digits.Length;
        for (int i = 0; i < digitCount; i++) {
            // coin_count must have a slot for each digit. A character that is not a digit, such as
            // a leading minus sign, fails TryParse, which stores 0 there, so it spawns nothing and
            // only logs the values.
            bool isDigit = int.TryParse(digits.Substring(i, 1),out coin_count[i]);
            if (!isDigit) {
                Debug.Log(amount);
                Debug.Log(bonusAmount);
                Debug.Log(digits);
            }
            for (int k = 0; k < coin_count[i]; k++) {
                // The digit at position i has place value 10 to the power digitCount - 1 - i, so
                // the leftmost digit gives the largest coin type.
                PickupCoin(digitCount - 1 - i, pos);
            }
        }
    }
    public void PickupCoin(int type, Vector3 pos) {
        objTempCoin = coinPool.pop();
        temp = pos;
        temp.z = -3;
        objTempCoin.transform.localPosition = temp;
        // Coin type 0 uses sprite "coin_1" and is worth 1, type 1 uses "coin_2" and is worth 10,
        // and so on. The value is 10 to the power type, cast to int.
        objTempCoin.GetComponent<UISprite>().spriteName = "coin_" + (type + 1);
        objTempCoin.GetComponent<Rigidbody>().velocity = Vector3.zero;
        // Gravity is turned on in case a reused coin had it off. Each coin is then thrown with a
        // random sideways push of -100 to 100 and an upward push of 100 to 300.
        objTempCoin.GetComponent<Rigidbody>().useGravity = true;
        objTempCoin.GetComponent<CoinManager>().SetCoinAmount((int)(Mathf.Pow(10, type))); //Amount
        objTempCoin.SetActive(true);
        dropForce.x = UnityEngine.Random.Range(-100f, 100f);
        dropForce.y = UnityEngine.Random.Range(100f, 300f);

        objTempCoin.GetComponent<Rigidbody>().AddForce(dropForce);
    }

    public void DropGem(int amount, Vector3 pos) {
        // One gem is spawned per unit, so an amount of zero or less drops nothing.
        for (int i = 0; i < amount; i++) {
            PickupGem(pos);
        }
    }
    public void PickupGem(Vector3 pos) {
        objTempGem = gemPool.pop();
        temp = pos;
        temp.z = -3;
        objTempGem.transform.localPosition = temp;
        objTempGem.GetComponent<Rigidbody>().velocity = Vector3.zero;
        objTempGem.GetComponent<Rigidbody>().useGravity = true;
        objTempGem.SetActive(true);
        dropForce.x = UnityEngine.Random.Range(-100f, 100f);
        // Gems are thrown like coins but with a lower maximum upward push, 250 instead of 300.
        dropForce.y = UnityEngine.Random.Range(100f, 250f);

        objTempGem.GetComponent<Rigidbody>().AddForce(dropForce);
    }
}
