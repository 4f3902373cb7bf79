/*
 * Spawns pooled drop objects (keys, potions, special items, floating messages) at a position and
 * pushes them with a random force, and keeps the gold, gem and key balances. It also applies
 * equipped artifact bonuses, saves and loads progress through EncryptedPlayerPrefs, and handles
 * shop, menu, retry and resume changes. Target queries scan the active children of StagePool and
 * pick out objects by clone names such as "Monster(Clone)". The scratch fields temp, dropForce and
 * the obj* references are shared by every drop method. The List returned by the target queries is
 * the shared field objList, which the next query clears and refills.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using System;

public partial class GameManager : MonoBehaviour
{
	#region Drop
	
	/// <summary>
	/// Places a pooled key at pos on z = -3 and throws it with a random force: x between -100 and
	/// 100, y between 100 and 250. Nothing here returns the key to keyPool.
	/// </summary>
	public void PickupKey(Vector3 pos)
	{
		objTempKey = keyPool.pop();

		temp = pos;
		temp.z = -3f;
		objTempKey.transform.localPosition = temp;

		// A pooled Rigidbody can keep its velocity from its last use, so it is zeroed before the
		// new force is added.
		objTempKey.GetComponent<Rigidbody>().velocity = Vector3.zero;

		objTempKey.GetComponent<Rigidbody>().useGravity = true;
		objTempKey.SetActive(true);

		dropForce.x = UnityEngine.Random.Range(-100f, 100f);
		dropForce.y = UnityEngine.Random.Range(100f, 250f);

		objTempKey.GetComponent<Rigidbody>().AddForce(dropForce);
	}


	/// <summary>
	/// Returns without dropping anything once the stage is cleared. Init() resets the pooled
	/// potion's own state before it is activated.
	/// </summary>
	public void PickupPotion(Vector3 pos)
	{
		if (IsClearedStage()) {
			return;
		}
		
		
		objTempPotion = potionPool.pop();

		temp = pos;
		temp.z = -3f;
		objTempPotion.transform.localPosition = temp;

		objTempPotion.GetComponent<Rigidbody>().velocity = Vector3.zero;

		objTempPotion.GetComponent<Rigidbody>().useGravity = true;
		objTempPotion.GetComponent<PotionManager>().Init();
		objTempPotion.SetActive(true);
		
		dropForce.x = UnityEngine.Random.Range(-100f, 100f);
		dropForce.y = UnityEngine.Random.Range(100f, 250f);
		
		objTempPotion.GetComponent<Rigidbody>().AddForce(dropForce);
	}

	/// <summary>
	/// Works the same way as PickupPotion but uses the mana pool and ManaPotionManager.
	/// </summary>
	public void PickupManaPotion(Vector3 pos)
	{
		
		if (IsClearedStage()) {
			return;
		}
		
		
		objTempManaPotion = manaPotionPool.pop();

		temp = pos;
		temp.z = -3f;
		objTempManaPotion.transform.localPosition = temp;

		objTempManaPotion.GetComponent<Rigidbody>().velocity = Vector3.zero;

		objTempManaPotion.GetComponent<Rigidbody>().useGravity = true;
		objTempManaPotion.GetComponent<ManaPotionManager>().Init();
		objTempManaPotion.SetActive(true);
		
		dropForce.x = UnityEngine.Random.Range(-100f, 100f);
		dropForce.y = UnityEngine.Random.Range(100f, 250f);
		
		objTempManaPotion.GetComponent<Rigidbody>().AddForce(dropForce);
	}
	
	/// <summary>
	/// Shows a short upward hop of a spent key and returns it to usedKeyPool after 0.5 seconds.
	/// useGravity is not set here.
	/// </summary>
	public void PickupUsedKey(Vector3 pos)
	{
		objTempUsedKey = usedKeyPool.pop();

		temp = pos;
		temp.z = -3f;
		objTempUsedKey.transform.localPosition = temp;

		objTempUsedKey.GetComponent<Rigidbody>().velocity = Vector3.zero;

		objTempUsedKey.SetActive(true);
		
		// Only y is assigned, so dropForce.x keeps the value from the last drop method that set
		// it.
		dropForce.y = 30f;
		
		objTempUsedKey.GetComponent<Rigidbody>().AddForce(dropForce);
		
		StartCoroutine( PushGO(usedKeyPool, objTempUsedKey, 0.5f) ); // x sec later
	}
	
	#endregion

	/// <summary>
	/// chance is a percentage passed to IsChance. The int Range(0, 6) gives a type from 0 to 5, so
	/// specialTexture needs at least six entries.
	/// </summary>
	public void DropSpecialItem(int chance, Vector3 pos)
	{
		if (IsChance(chance)) {
			int specialType = UnityEngine.Random.Range(0, 6);

			PickupSpecailItem(specialType, pos);
		}
	}
	/// <summary>
	/// type indexes specialTexture for the item's look. The x force is always 50 to 100, so these
	/// items always drift toward +x.
	/// </summary>
	public void PickupSpecailItem(int type ,Vector3 pos)
	{
		objTempSpecial = specialPool.pop();
		
		temp = pos;
		temp.z = -3f;
		objTempSpecial.transform.localPosition = temp;

		objTempSpecial.GetComponent<Renderer>().material.mainTexture = specialTexture[type] as Texture;
		objTempSpecial.GetComponent<Rigidbody>().velocity = Vector3.zero;
		
		objTempSpecial.GetComponent<Rigidbody>().useGravity = true;
		objTempSpecial.SetActive(true);
		
		dropForce.x = UnityEngine.Random.Range(50f, 100f);
		dropForce.y = UnityEngine.Random.Range(200f, 250f);
		
		objTempSpecial.GetComponent<Rigidbody>().AddForce(dropForce);
	}

	/// <summary>
	/// type picks the style. 0 is white with a background, 4 is green with a background and a fixed
	/// y of 75, 1 is orange, 2 is red at size 40, and 3 is a coin amount. Any other type keeps the
	/// default size 30 and the colour, font and background left from the pooled object's last use.
	/// </summary>
	public void PickupMessage(Vector3 pos, string data, int type = 0, float duration = 1f)
	{
		objTempMessage = messagePool.pop();
		temp = pos;
		temp.z = -3f;

		if (type == 4) {
			temp.y = 75f;
		}

		objTempMessage.transform.localPosition = temp;

		objTempMessage.GetComponent<Rigidbody>().velocity = Vector3.zero;
		
		objTempMessage.SetActive(true);

		UILabel label = objTempMessage.transform.FindChild("Label").GetComponent<UILabel>();
		label.text = data;

		// Size and panel depth are reset on every call because pooled labels keep the settings
		// from their previous message.
		label.fontSize = 30;
		objTempMessage.GetComponent<UIPanel>().depth = 7;

		if (type == 0 || type == 4) {

			if (Localization.language == "Korean") {
				label.trueTypeFont = krFont;
			} else {
				label.trueTypeFont = pickupFont;
			}

			if (type == 0) {
				label.color = whiteColor;	
			} else {
				label.color = greenColor;
			}
			objTempMessage.transform.FindChild("background").gameObject.SetActive(true);

		} else if (type == 1) {	// orange

			label.color = orangeColor;
			label.trueTypeFont = enFont;
			objTempMessage.transform.FindChild("background").gameObject.SetActive(false);
		} else if (type == 2) {	// red

			
			label.color = redColor;
			label.fontSize = 40;
			label.trueTypeFont = enFont;
			objTempMessage.transform.FindChild("background").gameObject.SetActive(false);
		} else if (type == 3) {	// coin

			// For coins, data must parse as an int or Int32.Parse throws. Larger amounts get a
			// bigger label and a stronger lift: "12000" gives size 50 and force 30, "1500" gives
			// 40 and 20, and "300" gives 30 and 10.
			int heightPower = 10;

			label.depth = 4;
			label.trueTypeFont = enFont;
			objTempMessage.transform.localPosition = temp;

			if (Int32.Parse(data) >= 10000) {
				label.fontSize = 50;
				heightPower = 30;
			} else if (Int32.Parse(data) >= 1000) {
				label.fontSize = 40;
				heightPower = 20;
			}

			


			label.color = greenColor;
			objTempMessage.transform.FindChild("background").gameObject.SetActive(false);
			objTempMessage.GetComponent<Rigidbody>().AddForce(Vector3.up * heightPower);

		} 
		
		// The message goes back to messagePool after duration seconds.
		StartCoroutine(PushGO(messagePool, objTempMessage, duration));


	}
	
	/// <summary>
	/// amount can be negative because SpendMoney passes -money, but only gains count toward
	/// acquired gold.
	/// </summary>
	public void AddGold(long amount)
	{
		SetHaveGold ( GetHaveGold () + amount);

		if (amount > 0) {
			AddAcquiredGold(amount);
		}
		
		// The "#,###" format turns zero into an empty string, so zero is written out explicitly.
		// 1234567 shows as "1,234,567 G".
		if( GetHaveGold() == 0 )
		{
			coinLabel.text = "0 G";
		}
		else
		{
			coinLabel.text = string.Format("{0:#,###} G", GetHaveGold());
		}
		
		// Gold is saved right away only while the shop is open. In other states it is saved by
		// SaveData.
		if (GetState() == GameState.SHOP)
		{
			SaveGold();
		}
		
	}
	
	/// <summary>
	/// Succeeds only when money is nonzero and the balance stays at zero or above. Example: with
	/// 100 held, spending 100 succeeds and leaves 0, while 101 shows the NoGold error. A zero
	/// amount fails without any message.
	/// </summary>
	public bool SpendMoney(long money)
	{
		if ( GetHaveGold() - money >= 0 && money != 0)
		{
			//현재보유 돈 - 빼고 싶은 돈
			AddGold( -money );
			
			return true; //돈 빼기 성공
		}
		else
		{
			if (money != 0) {
				DisplayError(Localization.Get("NoGold"), 1f);
				return false; //돈 빼기 실패
			} else {
				return false;
			}
		}
	}
	
	/// <summary>
	/// Runs the same test as SpendMoney but changes nothing and shows no message.
	/// </summary>
	public bool CheckMoney(int money)
	{
		if ( GetHaveGold() - money >= 0 && money != 0)
		{
			//현재보유 돈 - 빼고 싶은 돈			
			return true;
		}
		else
		{
			
			if (money != 0) {
				
				return false;
			} else {
				
				return false;
			}
		}
	}

	/// <summary>
	/// Unlike SpendMoney, an amount of zero succeeds here.
	/// </summary>
	public bool SpendGem(int amount)
	{
		if (CharacterManager.Instance.GetGem() - amount >= 0)
		{
			CharacterManager.Instance.AddGem(-amount);
			
			return true; //돈 빼기 성공
		}
		else
		{
			DisplayError( Localization.Get("NoGem"), 1f );
			return false; //돈 빼기 실패
		}
	}

	/// <summary>
	/// Fails silently, with no error message, when there are not enough keys.
	/// </summary>
	public bool SpendKey(int amount)
	{
		if (CharacterManager.Instance.GetKey() - amount >= 0)
		{
			CharacterManager.Instance.AddKey(-amount);
			
			return true; //돈 빼기 성공
		}
		
		return false; //돈 빼기 실패
	}
	
	#region save and load

	/// <summary>
	/// One character per artifact id from 1 to 20. SetArtifact turns position id - 1 into '1'.
	/// </summary>
	public void InitArtifact()
	{
		artifact = "00000000000000000000";
		
	}

	public void InitCharArtifact()
	{
		charArtifact[0] = 0;
		charArtifact[1] = 0;
		charArtifact[2] = 0;
	}

	/// <summary>
	/// Reads the three equipped artifact ids, where 0 means an empty slot, and applies each bonus
	/// before CharacterManager.ApplyData. The UI slots are then packed left so the non-empty ids
	/// fill slot 1 upward. Example: ids [0, 5, 7] put texture 4 in slot 1 and texture 6 in slot 2.
	/// Texture index is always id - 1.
	/// </summary>
	void LoadCharArtifact(int type = 0)
	{
		charArtifact[0] = EncryptedPlayerPrefs.GetInt(saveTempString + "charArtifact1",0);
		charArtifact[1] = EncryptedPlayerPrefs.GetInt(saveTempString + "charArtifact2",0);
		charArtifact[2] = EncryptedPlayerPrefs.GetInt(saveTempString + "charArtifact3",0);

		ApplyArtfact(charArtifact[0]);
		ApplyArtfact(charArtifact[1]);
		ApplyArtfact(charArtifact[2]);

		CharacterManager.Instance.ApplyData(type);

		GameObject objArtifactSlots = GameObject.Find("Artifact");

		objArtifactSlots.transform.FindChild("1").GetComponent<UITexture>().mainTexture = null;
		objArtifactSlots.transform.FindChild("2").GetComponent<UITexture>().mainTexture = null;
		objArtifactSlots.transform.FindChild("3").GetComponent<UITexture>().mainTexture = null;

		// The slot label is shown only when at least one artifact is equipped.
		if (charArtifact[0] == 0 && charArtifact[1] == 0 && charArtifact[2] == 0) {
			objArtifactSlots.transform.FindChild("Label").gameObject.SetActive(false);
		} else {
			objArtifactSlots.transform.FindChild("Label").gameObject.SetActive(true);
		}
		
		if (charArtifact[0] != 0) {
			objArtifactSlots.transform.FindChild("1").GetComponent<UITexture>().mainTexture = artifactTexture[charArtifact[0]-1] as Texture;
		}
		
		if (charArtifact[0] == 0 && charArtifact[1] != 0) {
			objArtifactSlots.transform.FindChild("1").GetComponent<UITexture>().mainTexture = artifactTexture[charArtifact[1]-1] as Texture;
		}
		
		if (charArtifact[0] != 0 && charArtifact[1] != 0) {
			objArtifactSlots.transform.FindChild("2").GetComponent<UITexture>().mainTexture = artifactTexture[charArtifact[1]-1] as Texture;
		}

		if (charArtifact[0] == 0 && charArtifact[1] == 0 && charArtifact[2] != 0) {
			objArtifactSlots.transform.FindChild("1").GetComponent<UITexture>().mainTexture = artifactTexture[charArtifact[2]-1] as Texture;
		}

		if (charArtifact[0] != 0 && charArtifact[1] == 0 && charArtifact[2] != 0) {
			objArtifactSlots.transform.FindChild("2").GetComponent<UITexture>().mainTexture = artifactTexture[charArtifact[2]-1] as Texture;
		}
		
		if (charArtifact[0] != 0 && charArtifact[1] != 0 && charArtifact[2] != 0) {
			objArtifactSlots.transform.FindChild("2").GetComponent<UITexture>().mainTexture = artifactTexture[charArtifact[1]-1] as Texture;
			objArtifactSlots.transform.FindChild("3").GetComponent<UITexture>().mainTexture = artifactTexture[charArtifact[2]-1] as Texture;
		}

		if (charArtifact[0] == 0 && charArtifact[1] != 0 && charArtifact[2] != 0) {
			objArtifactSlots.transform.FindChild("1").GetComponent<UITexture>().mainTexture = artifactTexture[charArtifact[1]-1] as Texture;
			objArtifactSlots.transform.FindChild("2").GetComponent<UITexture>().mainTexture = artifactTexture[charArtifact[2]-1] as Texture;
		}
	}

	/// <summary>
	/// Sets a single artifact bonus from its upgrade level, mostly as base + (level - 1) * step.
	/// Example: SkullRing at level 3 gives 5 + 2 * 2 = 9. Ids outside 1 to 20, including 0, change
	/// nothing. Fields are not cleared here, so LoadData calls InitArtifactAbility first.
	/// </summary>
	void ApplyArtfact(int index)
	{
		switch (index) {
		case 1:
		{

			artifactAbility.criticalRate = 5 + (artifactLevel.SkullRingLevel - 1) * 2;

			break;
		}
			
		case 2:
		{

			artifactAbility.chanceHPPotionRecover = 10 + (artifactLevel.HeartStoneLevel - 1) * 3;

			break;
		}

		case 3:
		{

			artifactAbility.meleeAttackRate = 10 + (artifactLevel.RingStrengthLevel - 1) * 2;

			break;
		}
			
		case 4:
		{
			
			artifactAbility.skillAttackRate = 10 + (artifactLevel.MagicBookLevel - 1) * 2;

			break;
		}
			
		case 5:
		{
			artifactAbility.defenceRate = 10 + (artifactLevel.NecklaceDefenceLevel - 1) * 2;
			
			break;
		}

		case 6:
		{
			
			artifactAbility.hpMaxRate = 10 + (artifactLevel.MushroomLifeLevel - 1) * 2;

			break;
		}

		case 7: // gold
		{
			artifactAbility.getGoldRate = 10 + (artifactLevel.EyeTreaureLevel - 1) * 2;

			break;
		}

		case 8:  // knockback
		{
			artifactAbility.kockbackRate = 10 + (artifactLevel.SkullAccessoryLevel - 1) * 2;
			
			break;
		}

		case 9: // mana recover
		{
			
			artifactAbility.manaRecoverRate = 10 + (artifactLevel.ManaMarbleLevel - 1) * 2;

			break;
		}

		case 10: // mana max
		{
			artifactAbility.manaMaxRate = 10 + (artifactLevel.MushroomManaLevel - 1) * 2;

			break;
		}

		case 11: // mp recover
		{
			
			artifactAbility.chanceManaRecover = 5 + (artifactLevel.NecklaceManaLevel - 1) * 2;
			artifactAbility.rateManaRecover = 10 + (artifactLevel.NecklaceManaLevel - 1) * 2;
			break;
		}

		case 12://gem
		{
			artifactAbility.chanceDropGem = 10 + (artifactLevel.NecklaceTreasureLevel - 1) * 3;
			break;
		}

		case 13: // protection
		{
			artifactAbility.chanceProtect = 5 + (artifactLevel.JewelProtectectionLevel - 1) * 2;

			Debug.Log("JewelProtectectionLevel: " + artifactLevel.JewelProtectectionLevel);
			Debug.Log("chanceProtect: " + artifactAbility.chanceProtect);

			break;
		}

		case 14:  // air attack chance
		{

			artifactAbility.chanceAirSkill = 10 + (artifactLevel.SpellBookRecluseLevel - 1) * 2;
			break;
		}

		case 15:
		{
			// This case uses the level itself rather than level - 1. Level 2 gives a chance of 14
			// and ceil(2) = 2 extra skills, and level 3 gives 16 and ceil(2.5) = 3.
			artifactAbility.chanceAddSkill = 10 + artifactLevel.SpellBookDestroyerLevel * 2;
			artifactAbility.numAddSkill = Mathf.CeilToInt(artifactLevel.SpellBookDestroyerLevel * 0.5f + 1);
			break;
		}

		case 16:
		{
			artifactAbility.chanceHPRecover = 5 + (artifactLevel.RingHealthLevel - 1) * 2;
			artifactAbility.rateHPRecover = 10 + (artifactLevel.RingHealthLevel - 1) * 2;
			break;
		}

		case 17:
		{
			artifactAbility.chanceManaPotionRecover = 10 + (artifactLevel.RingManaLevel - 1) * 3;

			break;
		}

		case 18:
		{
			artifactAbility.chanceCriticalKnockback = 20 + (artifactLevel.FeatherGriffonLevel - 1) * 4;
			
			break;
		}

		case 19:
		{
			artifactAbility.rateTreasureReward = 20 + (artifactLevel.CandlestickLuckLevel - 1) * 4;
			
			break;
		}

		case 20:
		{
			artifactAbility.chanceExplosion = 5 + (artifactLevel.LampMagicLevel - 1) * 2;
			break;
		}

		}
	}

	/// <summary>
	/// num is 1-based. Remove followed by Insert replaces exactly one character, so num 3 on
	/// "000..." gives "001..." with the length unchanged. A num outside 1 to 20 throws. The result
	/// is saved at once.
	/// </summary>
	public void SetArtifact(int num)
	{
		string tmp1 = artifact.Remove(num - 1, 1); // num 번째 1 제거
		
		tmp1 = tmp1.Insert(num-1, "1"); //num 위치에 1 삽입
		
		artifact = tmp1;

		EncryptedPlayerPrefs.SetString (saveTempString + "artifact", artifact);
	}
	
	/// <summary>
	/// A saved GameState of "new" starts a fresh run, and any other value continues one. Abilities
	/// are reset before LoadCharArtifact so that its bonuses are applied to clean values.
	/// </summary>
	void LoadData()
	{
		
		string curState = EncryptedPlayerPrefs.GetString(saveTempString + "GameState", "new");

		LoadResultData();

		InitArtifactAbility();

		LoadCharArtifact();
		
		// In a fresh run, progress, results, items and characters are reset and saved. Endless
		// mode gets 3 of each potion and normal mode gets 1. CharacterManager.LoadData comes after
		// all of these writes.
		if (curState == "new") {
			
			varDistance = 0;
			
			DistanceProceed(0);
			
			
			InitResultData();
			SaveResultData();
			
			SaveMonsterLv();
			
			if (isEndlessMode) {
				CharacterManager.Instance.InitEndlessMode();
			} else {
				CharacterManager.Instance.ItemInit();
			}
			
			CharacterManager.Instance.SaveItemAll();
			
			CharacterManager.Instance.SaveCharacterAll();
			
			if (isEndlessMode) {
				CharacterManager.Instance.SetHPPotion(3);
				CharacterManager.Instance.SetManaPotion(3);
			} else {
				CharacterManager.Instance.SetHPPotion(1);
				CharacterManager.Instance.SetManaPotion(1);
			}
			
			CharacterManager.Instance.LoadData();
			
		} else {
			
			if( isEndlessMode )
			{
				ShopManager.Instance.ChangePanelForEndless();
				
				// In endless mode the bonfire counter starts at a random value from 2000 to 7000,
				// and its max is recorded to match.
				bonfireUpdateCount = UnityEngine.Random.Range(2000f, 7000f);
				bonfireMaxCount = bonfireUpdateCount;
			}
			
			LoadGradeCount();
			GameContinueGetData();
			
		}
		
		LoadHighscore();
		
	}
	
	private void SaveMonsterLv()
	{
		EncryptedPlayerPrefs.SetInt( saveTempString + "monLv", GetMonsterLevel());
	}
	
	private void SaveGold()
	{
		EncryptedPlayerPrefs.SetLong ( saveTempString + "gold", GetHaveGold() );
	}
	
	/// <summary>
	/// Saves gold and monster level before the character data.
	/// </summary>
	void SaveData()
	{
		
		SaveGold();
		
		SaveMonsterLv();
		
		CharacterManager.Instance.SaveCharacterAll();
	}

	#endregion

	public void SetState(GameState state)
	{
		gameState = state;
	}

	public GameState GetState()
	{
		return gameState;
	}
	
	#region upgrade
	
	/// <summary>
	/// Monster ids start at 1000, so id 1003 costs monsterArray[3].up_money. On success it unlocks
	/// 1004 if that index exists, raises the monster level by one and saves it. A failed purchase
	/// changes nothing.
	/// </summary>
	public bool UpMonster(int id)
	{
		if ( SpendMoney(monsterArray[id - 1000].up_money ))
		{
			ShopManager.Instance.EnableMonster(id.ToString()); // 몬스터 세팅
			
			ShopManager.Instance.DisableUpButton(id.ToString());
			
			if (id - 1000 + 1 < monsterArray.Length)
			{
				ShopManager.Instance.UnlockMonster( (id + 1).ToString() );
			}
			
			SetMonsterLevel(GetMonsterLevel() + 1);
			
			SaveMonsterLv();
			
			return true;
		}
		else
		{
			return false;
		}
	}
	
	#endregion
	
	#region update method
	
	/// <summary>
	/// Does nothing while an artifact is being received, the game-over animation is playing, or the
	/// shop tip or rebirth panel is open.
	/// </summary>
	public void OpenShop()
	{
		if (GetState() == GameState.GETARTIFACT) {
			return;
		}

		if (objGameover.GetComponent<Animation>().isPlaying) {
			return;
		}

		if (objTipShop.activeSelf) {
			return;
		}

		if (objRebirth.activeSelf) {
			return;
		}

		objShop.SetActive(true);
		
		ShopManager.Instance.CharacterUpdate();
		
		SetState(GameState.SHOP);

		if (isAdmob == true) {
			AdmobManager.Instance.bannerView.Show();
		}
	}
	
	/// <summary>
	/// Returns the state to BREAKTIME in endless mode or to GAMEOVER otherwise. Any pending grade
	/// message is shown after the shop closes.
	/// </summary>
	public void CloseShop()
	{
		objShop.SetActive(false);
		
		if (isEndlessMode)
		{
			SetState(GameState.BREAKTIME);
		}
		else
		{
			SetState(GameState.GAMEOVER);
		}
		
		if (isChangedGrade)
		{
			isChangedGrade = false;

			GradeChangedMessage();
		}
		
		if (objPause.activeSelf == true)
		{
			objPause.SetActive(false);
		}
		
		SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_menu_01", false, 0.65f);
		
		if (isAdmob == true) {
			AdmobManager.Instance.bannerView.Hide();
		}
	}

	/// <summary>
	/// Linear search by id. When no id matches it returns a fresh default ITEM instead of null.
	/// </summary>
	public ITEM FindItem(int id)
	{
		for (int i = 0; i < itemArray.Length; i++)
		{
			if (id == itemArray[i].id)
			{
				return itemArray[i];
			}
		}
		
		return new ITEM ();
	}

	/// <summary>
	/// Only active children are collected, and each is matched by its exact clone name so the
	/// matching manager can update its speed. updateUnit then takes the current land speed.
	/// </summary>
	public void UpdateSpeed()
	{
		Transform[] stage = GameObject.Find("StagePool").GetComponentsInChildren<Transform>();
		
		foreach (Transform go in stage)
		{
			if (go.name == "Monster(Clone)")
			{
				go.GetComponent<MonsterManager>().UpdateSpeed();
			}
			
			if (go.name == "Deco(Clone)")
			{
				go.GetComponent<DecoManager>().UpdateSpeed();
			}

			if (go.name == "Treasure(Clone)")
			{
				go.GetComponent<TreasureManager>().UpdateSpeed();
			}
			
			if (go.name == "Food(Clone)")
			{
				go.GetComponent<FoodManager>().UpdateSpeed();
			}
			
			
		}
		
		updateUnit = GameObject.Find("LandManager").GetComponent<LandManager>().GetSpeed();
		
		
	}
	
	void DeactiveAll()
	{
		Transform[] stage = GameObject.Find("StagePool").GetComponentsInChildren<Transform>();
		
		foreach (Transform go in stage)
		{
			if (go.name == "Monster(Clone)")
			{
				go.GetComponent<MonsterManager>().DeactiveMonster();
			}

			if (go.name == "Deco(Clone)")
			{
				go.GetComponent<DecoManager>().DeactiveDeco();
			}

		}
	}


	/// <summary>
	/// Picks the leftmost monster as the target, even a dead one, then gathers objects within 100
	/// units of it. Living monsters count below x 630. Between 630 and 700 only living bosses
	/// count. Deco objects in range are always added.
	/// </summary>
	public List<GameObject> GetSkillTargetMonster()
	{
		GameObject objTarget = null;
		Transform[] stage = GameObject.Find("StagePool").GetComponentsInChildren<Transform>();
		
		//위치 알아냄
		foreach (Transform go in stage)
		{
			if (go.name == "Monster(Clone)")
			{
				objTarget = go.gameObject;
				break;
			}
		}
		
		foreach (Transform go in stage)
		{
			if (go.name == "Monster(Clone)")
			{
				
				
				if (go.localPosition.x < objTarget.transform.localPosition.x)
				{
					objTarget = go.gameObject;
				}
			}
		}
		
		//타겟몬스터 + 스킬범위 = monstlist
		objList.Clear();
		
		foreach (Transform go in stage)
		{				
			if (go.name == "Monster(Clone)" &&
				(Vector3.Distance( go.localPosition, objTarget.transform.localPosition ) < 100 ))
			{
				if (go.localPosition.x < 630)
				{
					if ( go.gameObject.GetComponent<MonsterManager>().GetState() != MonsterManager.MonState.DEAD )
						objList.Add(go.gameObject);
				}
				else if (go.localPosition.x < 700)
				{
					if ( go.gameObject.GetComponent<MonsterManager>().BossType > 0 )
					{
						if ( go.gameObject.GetComponent<MonsterManager>().GetState() != MonsterManager.MonState.DEAD )
							objList.Add(go.gameObject);
					}
				}
			}
			
			// With no monster on stage objTarget stays null, so the loop stops at the first
			// non-monster and the list comes back empty.
			if (objTarget == null)
			{
				break;
			}
			
			if (go.name == "Deco(Clone)" && 
				(Vector3.Distance(go.localPosition, objTarget.transform.localPosition) < 100)
			    )
			{
				
				objList.Add( go.gameObject );
			}
		}
		
		return objList;
	}


	/// <summary>
	/// Collects living monsters below x 630 within 100 units of objCenter, plus Deco objects in
	/// range. A distance of 0 skips objCenter itself.
	/// </summary>
	public List<GameObject> GetExplosionTargetMonster(GameObject objCenter)
	{
		Transform[] stage = GameObject.Find("StagePool").GetComponentsInChildren<Transform>();
		
		objList.Clear();
		
		foreach (Transform go in stage)
		{				
			if (go.name == "Monster(Clone)" &&
			    (Vector3.Distance( go.localPosition, objCenter.transform.localPosition ) < 100 ))
			{
				if (go.localPosition.x < 630)
				{
					if ( go.gameObject.GetComponent<MonsterManager>().GetState() != MonsterManager.MonState.DEAD &&
					    Vector3.Distance( go.localPosition, objCenter.transform.localPosition ) != 0
					     )
						objList.Add(go.gameObject);
				}
			}
			
			if (objCenter == null)
			{
				break;
			}
			
			if (go.name == "Deco(Clone)" && 
			    (Vector3.Distance(go.localPosition, objCenter.transform.localPosition) < 100)
			    )
			{
				
				objList.Add( go.gameObject );
			}
		}
		
		return objList;
	}

	/// <summary>
	/// Returns a list holding at most one monster: the leftmost monster in the AIR state below x
	/// 630. The list is empty when there is none.
	/// </summary>
	public List<GameObject> GetAirTargetMonster()
	{
		GameObject objTarget = null;
		Transform[] stage = GameObject.Find("StagePool").GetComponentsInChildren<Transform>();

		objList.Clear();

		foreach (Transform go in stage)
		{
			if (go.name == "Monster(Clone)" )
			{
				if ( go.gameObject.GetComponent<MonsterManager>().GetState() == MonsterManager.MonState.AIR)
				{


						if (go.localPosition.x < 630)
						{
					
								objList.Add(go.gameObject);
						}

				}
			}
		}

		// Every entry is already a monster, so this just seeds objTarget with the first one before
		// the leftmost search.
		foreach (GameObject objMon in objList)
		{
			if (objMon.name == "Monster(Clone)")
			{
				objTarget = objMon;
				break;
			}
		}
		
		foreach (GameObject objMon in objList)
		{
			if (objMon.transform.localPosition.x < objTarget.transform.localPosition.x)
			{
				objTarget = objMon;
			}

		}

		objList.Clear();

		//자기 바로 앞에 몬스터 중 가장 첫번째 몬스터
		if (objTarget != null)
		{
			objList.Add(objTarget);
		}

		return objList;
	}

	/// <summary>
	/// True when any monster that is not dead has lv of 60 or more.
	/// </summary>
	public bool IsThereDragon()
	{
		Transform[] stage = GameObject.Find("StagePool").GetComponentsInChildren<Transform>();
		
		//위치 알아냄
		foreach (Transform go in stage)
		{
			if (go.name == "Monster(Clone)")
			{
				if ( go.GetComponent<MonsterManager>().GetState() != MonsterManager.MonState.DEAD )
				{
					if ( go.GetComponent<MonsterManager>().lv >= 60 )
					{
						return true;
					}
				}
			}
		}
		
		return false;
	}
	#endregion
	
	#region drop
	
	public void DropTreasure(Vector3 pos)
	{
		// Shows the spent key popping out before the rewards drop.
		PickupUsedKey(pos);

		// monsterArray is indexed by level - 1. Random.Range with ints excludes the upper bound,
		// so coin falls in [minCoin, 2 * minCoin]. Example: drop_money 10 gives minCoin 16 and coin
		// 16..32.
		int minCoin = (int)(monsterArray[GetMonsterLevel() - 1].drop_money * 1.5f) + 1;
		
		int coin = UnityEngine.Random.Range(minCoin, minCoin * 2 + 1);
		
		// 100.0f forces float division, so the bonus is truncated only once. Example: coin 30 with
		// rateTreasureReward 20 gives 30 + 6 = 36.
		coin += (int)(coin * artifactAbility.rateTreasureReward / 100.0f);
		
		// Above 999, everything after the two leading digits is zeroed. Example: 12345 has 5
		// digits, roundingUnit = 10^3, so coin = 12000; 1234 becomes 1200.
		if (coin > 999) {
			int roundingUnit = (int)Mathf.Pow(10f, coin.ToString().Length - 2);
			
			coin = (coin / roundingUnit) * roundingUnit; //계산해서 치환하는 방식으로 바꿈
		}

		

		DropCoin(coin, pos);

		// Each reward is rolled on its own. There is a 40% chance of gems, stage / 3 + 1 of them
		// (stage 7 gives 3), and a 10% chance of each potion.
		if (IsChance(40)) {
			DropGem(Instance.GetStage()/3 + 1, pos);
		}
		
		if (IsChance(10)) {
			PickupPotion(pos);
		}
		
		if (IsChance(10)) {
			PickupManaPotion(pos);
		}
	}
	

	
	/// <summary>
	/// lottery is an int from 0 to 99, so rate 40 is true for 40 of the 100 values. A rate of 0 or
	/// less is never true and 100 or more is always true.
	/// </summary>
	public bool IsChance(int rate, int type = 0)
	{
		int lottery = UnityEngine.Random.Range(0, 100);
		
		
		
		
		if (lottery < rate)
		{
			return true;
		}
		
		
		return false;
	}
	#endregion

	public Texture GetTreasureTexure(int t)
	{
		return treasureTexture[t] as Texture;
	}

	/// <summary>
	/// Counts calls that arrive less than 0.5 s after the previous call. Calls at t = 0, 0.3 and
	/// 0.6 return 1, 2 and 3, and a call at 1.5 returns 1 again.
	/// </summary>
	public int GetDecoDropRate()
	{
		if (Time.time - timeDrop < 0.5f) {
			countDecoDrop++;
		} else {
			countDecoDrop = 1;
		}

		timeDrop = Time.time;

		return countDecoDrop;
	}

	/// <summary>
	/// Same chaining as GetDecoDropRate, but with a 1 second gap between kills.
	/// </summary>
	public int GetMonsterKillCount()
	{
		if (Time.time - timeKill < 1f) {
			killCount++;
		} else {
			killCount = 1;
		}

		timeKill = Time.time;

		return killCount;
	}

	/// <summary>
	/// Same chaining again, with a 1 second gap between hits.
	/// </summary>
	public int GetMonsterHitCount()
	{
		if (Time.time - timeHit < 1f) {
			hitCount++;
		} else {
			hitCount = 1;
		}

		timeHit = Time.time;

		return hitCount;
	}

	/// <summary>
	/// Blocked while the shop is open or a game-over, tip or rebirth panel is busy. Progress is
	/// autosaved before MenuScene loads.
	/// </summary>
	public void GotoMainMenu()
	{
		if (GetState() == GameState.SHOP) {
			return;
		}

		if (objGameover.GetComponent<Animation>().isPlaying) {
			return;
		}

		if (objTipShop.activeSelf) {
			return;
		}

		if (objRebirth.activeSelf) {
			return;
		}
		
		GC.Collect();
		Destroy(FindObjectOfType<Sdkbox.IAP>().gameObject);

		Autosave();
		
		DisablePause();
		
		SoundManager.Instance.StopAmbient();
		
		if (isAdmob == true)
		{
			ShowFullBanner();
		}

		Application.LoadLevel("MenuScene");
	}

	/// <summary>
	/// Shows the loaded interstitial and then requests the next one, so one is ready for the
	/// following call.
	/// </summary>
	public void ShowFullBanner()
	{
		AdmobManager.Instance.interstitial.Show ();
		AdmobManager.Instance.RequestInterstitial ();
	}
	
	public void CancelMainMenu()
	{
		objGotoMenu.SetActive(false);
		
		SetState(GameState.PLAY);
	}
	
	/// <summary>
	/// type 2 skips the interstitial. curHp is saved as the max HP before MainScene reloads.
	/// </summary>
	public void Retry(int type = 1)
	{
		if (objGameover.GetComponent<Animation>().isPlaying) {
			return;
		}

		if (objTipShop.activeSelf) {
			return;
		}

		if (objRebirth.activeSelf) {
			return;
		}
		
		GC.Collect();
		Destroy(FindObjectOfType<Sdkbox.IAP>().gameObject);

		if (isAdmob == true && type != 2) {
			ShowFullBanner();
		}
		
		
		DisablePause ();
		
		SoundManager.Instance.StopAmbient();
		
		SetCurScore(0);
		
		CharacterManager.Instance.SaveCharacter(saveTempString + "curHp", CharacterManager.Instance.GetHPMax() );

		if (isAdmob == true) {
			AdmobManager.Instance.bannerView.Hide();
		}


		Application.LoadLevel("MainScene");
	}
	
	/// <summary>
	/// Ignored while the break animation plays or the shop is open. It resumes play and, when ads
	/// are on, has a 50% chance of showing an interstitial.
	/// </summary>
	public void Keepon()
	{
		if (objBreaktime.GetComponent<Animation>().isPlaying) {
			return;
		}

		if (GetState() == GameState.SHOP) {
			return;
		}
		
		objBreaktime.SetActive(false);
			
		SetState(GameState.PLAY);
		
		CharacterManager.Instance.OnPressGo();
		
		SoundManager.Instance.PlayBGM("sfx_bgm_stage_01", 0.35f);


		if (isAdmob && IsChance(50)) {
			ShowFullBanner();
		}
	}
}
