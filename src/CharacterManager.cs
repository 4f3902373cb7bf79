/*
 * Holds the player character's stats, equipment, gems, keys and potions, and saves them under the
 * slot prefix through EncryptedPlayerPrefs. It derives attack, magic, defence, HP and mana from
 * stat levels, item data, enchant levels and artifact rates. Update refills mana each second and
 * runs auto attack. Attacks collect their targets from GameManager and route damage through
 * HitTargets. LoadData or ApplyData must run before play, because the derived stats and the labels
 * start at zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterManager : MonoBehaviour {

	private static CharacterManager instance;
	public static CharacterManager Instance { get { return instance; } }

	/// <summary>
	/// DEAD blocks Update, potions, skills and further hits until ReviveAnimation sets IDLE again.
	/// </summary>
	public enum CharState { IDLE, RUN, DEAD }

	public int strLevel;
	public int dexLevel;
	public int intLevel;
	public int endLevel;

	// item ids, 0 = none
	public int weapon;
	public int shield;
	public int armor;
	public int helmet;
	public int pants;
	public int shoes;

	// enchant levels bought in the shop, one an item kind, kept with the items
	public static readonly string[] itemKinds = { "weapon", "shield", "armor", "helmet", "pants", "shoes" };
	/// <summary>
	/// Parallel to itemKinds: enchant[i] is saved under "enchant_" plus itemKinds[i].
	/// </summary>
	public int[] enchant = new int[itemKinds.Length];

	public int gemCount;

	public GameObject objCharacterDialogue;
	public GameObject objChargeEffect;

	public UILabel hpLabel;
	public UILabel manaLabel;
	public UILabel gemLabel;
	public UILabel keyLabel;
	public UILabel hpPotionLabel;
	public UILabel manaPotionLabel;

	private CharState state = CharState.IDLE;
	private int keyCount;
	private int hpPotion;
	private int manaPotion;
	private int hp;
	private int hpMax;
	private int mana;
	private int manaMax;
	private int atk;
	private int magic;
	private int def;
	/// <summary>
	/// Seconds between auto attacks, set by ApplyData from the dex level's speed.
	/// </summary>
	private float attackTerm = 1f;
	private float timeAttack;
	private float timeMana;
	private bool bAutoAttack;
	/// <summary>
	/// Damage multiplier raised to 2 by the power effect; speedRate likewise divides the attack
	/// interval while the speed effect lasts.
	/// </summary>
	private int powerRate = 1;
	private float speedRate = 1f;

	void Awake() {
		instance = this;
	}

	void Update() {
		if (state == CharState.DEAD) {
			return;
		}
		// mana comes back slowly
		timeMana += Time.deltaTime;
		// Each full second adds 2 mana, scaled by the artifact recover rate in integer math: rate
		// 50 gives 2 * 150 / 100 = 3, and rate 40 gives 280 / 100 = 2. The artifact recover rolls
		// happen on the same tick.
		if (timeMana >= 1f) {
			timeMana = 0f;
			mana = Mathf.Min(manaMax, mana + 2 * (100 + GameManager.Instance.artifactAbility.manaRecoverRate) / 100);
			UpdateLabel();
			RecoverByArtifact();
		}
		// Auto attack needs the PLAY state, a target in reach, and the interval attackTerm /
		// speedRate to have passed: 0.8 seconds becomes 0.4 with the speed effect.
		if (bAutoAttack && GameManager.Instance.GetState() == GameManager.GameState.PLAY &&
			Time.time - timeAttack >= attackTerm / speedRate && IsInReach()) {
			timeAttack = Time.time;
			// selectedChar doubles as the attack kind: 1 cuts with the sword, and any other value
			// casts a fireball.
			Attack(GameManager.Instance.selectedChar, 1);
		}
	}

	// the artifacts' chance to recover a rate of mana (11) or HP (16)
	void RecoverByArtifact() {
		GameManager gm = GameManager.Instance;
		// Each roll is independent, so mana and HP may both recover in the same second; the number
		// passed to PlayEffectUseArtifact selects which equipped artifact flashes.
		if (gm.IsChance(gm.artifactAbility.chanceManaRecover)) {
			HealMana(gm.artifactAbility.rateManaRecover, true);
			gm.PlayEffectUseArtifact(11);
		}
		if (gm.IsChance(gm.artifactAbility.chanceHPRecover)) {
			HealHP(gm.artifactAbility.rateHPRecover, true);
			gm.PlayEffectUseArtifact(16);
		}
	}

	#region save and load
	/// <summary>
	/// Absent keys give a fresh character: zero stats, counts and enchants, with weapon 2000 and
	/// shield 2558 as in ItemInit. ApplyData(0) then derives the stats and takes HP from the saved
	/// curHp.
	/// </summary>
	public void LoadData() {
		string prefix = GameManager.Instance.saveTempString;
		gemCount = EncryptedPlayerPrefs.GetInt(prefix + "gem", 0);
		keyCount = EncryptedPlayerPrefs.GetInt(prefix + "key", 0);
		hpPotion = EncryptedPlayerPrefs.GetInt(prefix + "hpPotion", 0);
		manaPotion = EncryptedPlayerPrefs.GetInt(prefix + "manaPotion", 0);
		strLevel = EncryptedPlayerPrefs.GetInt(prefix + "str", 0);
		dexLevel = EncryptedPlayerPrefs.GetInt(prefix + "dex", 0);
		intLevel = EncryptedPlayerPrefs.GetInt(prefix + "int", 0);
		endLevel = EncryptedPlayerPrefs.GetInt(prefix + "end", 0);
		weapon = EncryptedPlayerPrefs.GetInt(prefix + "weapon", 2000);
		shield = EncryptedPlayerPrefs.GetInt(prefix + "shield", 2558);
		armor = EncryptedPlayerPrefs.GetInt(prefix + "armor", 0);
		helmet = EncryptedPlayerPrefs.GetInt(prefix + "helmet", 0);
		pants = EncryptedPlayerPrefs.GetInt(prefix + "pants", 0);
		shoes = EncryptedPlayerPrefs.GetInt(prefix + "shoes", 0);
		for (int i = 0; i < enchant.Length; i++) {
			enchant[i] = EncryptedPlayerPrefs.GetInt(prefix + "enchant_" + itemKinds[i], 0);
		}
		ApplyData(0);
	}

	/// <summary>
	/// Stores levels, counts and current HP, and marks the slot's GameState as continue; equipment
	/// and enchants are written separately by SaveItemAll.
	/// </summary>
	public void SaveCharacterAll() {
		string prefix = GameManager.Instance.saveTempString;
		SaveCharacter(prefix + "str", strLevel);
		SaveCharacter(prefix + "dex", dexLevel);
		SaveCharacter(prefix + "int", intLevel);
		SaveCharacter(prefix + "end", endLevel);
		SaveCharacter(prefix + "gem", gemCount);
		SaveCharacter(prefix + "key", keyCount);
		SaveCharacter(prefix + "hpPotion", hpPotion);
		SaveCharacter(prefix + "manaPotion", manaPotion);
		SaveCharacter(prefix + "curHp", hp);
		EncryptedPlayerPrefs.SetString(prefix + "GameState", "continue");
	}

	public void SaveItemAll() {
		string prefix = GameManager.Instance.saveTempString;
		SaveItem(prefix + "weapon", weapon);
		SaveItem(prefix + "shield", shield);
		SaveItem(prefix + "armor", armor);
		SaveItem(prefix + "helmet", helmet);
		SaveItem(prefix + "pants", pants);
		SaveItem(prefix + "shoes", shoes);
		for (int i = 0; i < enchant.Length; i++) {
			SaveItem(prefix + "enchant_" + itemKinds[i], enchant[i]);
		}
	}

	public void SaveCharacter(string key, int v) {
		EncryptedPlayerPrefs.SetInt(key, v);
	}

	public void SaveItem(string key, int v) {
		EncryptedPlayerPrefs.SetInt(key, v);
	}

	/// <summary>
	/// Resets equipment, enchants and stat levels in memory only. Gems, keys and potions stay as
	/// they are, and nothing is stored until a Save method runs.
	/// </summary>
	public void ItemInit() {
		weapon = 2000;
		shield = 2558;
		armor = 0;
		helmet = 0;
		pants = 0;
		shoes = 0;
		enchant = new int[itemKinds.Length];
		strLevel = 0;
		dexLevel = 0;
		intLevel = 0;
		endLevel = 0;
	}

	/// <summary>
	/// Endless mode starts from the reset equipment and switches the shop panel for it.
	/// </summary>
	public void InitEndlessMode() {
		ItemInit();
		ShopManager.Instance.ChangePanelForEndless();
	}
	#endregion

	#region stats
	// type 0 takes HP from the saved curHp, type 1 keeps the current HP
	public void ApplyData(int type) {
		GameManager gm = GameManager.Instance;
		GameManager.ArtifactAbility a = gm.artifactAbility;
		float rebirth = gm.GetRateRebirthAbility();
		int[] armourIds = { armor, helmet, pants, shoes };
		string[] kinds = { "armor", "helmet", "pants", "shoes" };
		// Each armour piece adds its data1 to HP and its data2 to defence, each raised by that
		// piece kind's own enchant level.
		int armourHp = 0;
		int armourDef = 0;
		for (int i = 0; i < armourIds.Length; i++) {
			armourHp += Enchanted(kinds[i], gm.FindItem(armourIds[i]).data1);
			armourDef += Enchanted(kinds[i], gm.FindItem(armourIds[i]).data2);
		}

		// Integer results truncate. p_atk 20 plus weapon data1 10 at enchant 2 (10 * 12 / 10 = 12)
		// gives 32; melee rate 10 makes that 35.2, and rebirth 1 makes atk 35. Defence below is
		// not scaled by rebirth.
		atk = (int)((gm.charArray[strLevel].p_atk + Enchanted("weapon", gm.FindItem(weapon).data1)) * (100 + a.meleeAttackRate) / 100f * rebirth);
		magic = (int)(gm.charArray[intLevel].m_atk * (100 + a.skillAttackRate) / 100f * rebirth);
		// Dex speed is in hundredths of a second: 80 gives an interval of 0.8 seconds.
		attackTerm = gm.charArray[dexLevel].speed / 100f;
		hpMax = (int)((gm.charArray[endLevel].hp + armourHp) * (100 + a.hpMaxRate) / 100f * rebirth);
		def = (int)((Enchanted("shield", gm.FindItem(shield).data1) + armourDef) * (100 + a.defenceRate) / 100f);
		// Mana maximum is 100 scaled by the artifact rate: rate 20 gives 120.
		manaMax = 100 * (100 + a.manaMaxRate) / 100;

		if (type == 0) {
			hp = EncryptedPlayerPrefs.GetInt(gm.saveTempString + "curHp", hpMax);
			// A saved HP of 0 or less, as after a death, restarts at full.
			if (hp <= 0) {
				hp = hpMax;
			}
			mana = manaMax;
		}
		// Clamping keeps HP and mana in range when a recompute lowers the maximums, for example
		// after armour is taken off.
		hp = Mathf.Min(hp, hpMax);
		mana = Mathf.Min(mana, manaMax);
		UpdateLabel();
	}

	// each enchant level bought in the shop adds a tenth
	int Enchanted(string kind, int value) {
		// Integer math truncates: value 15 at enchant level 3 gives 15 * 13 / 10 = 19. The level
		// is read from ShopManager, not from the enchant array here.
		return value * (10 + ShopManager.Instance.GetEnchant(kind)) / 10;
	}

	public int GetAtk() {
		return atk;
	}

	public int GetHPMax() {
		return hpMax;
	}

	public CharState GetState() {
		return state;
	}

	void UpdateLabel() {
		hpLabel.text = hp + "/" + hpMax;
		manaLabel.text = mana + "/" + manaMax;
		gemLabel.text = gemCount.ToString();
		keyLabel.text = keyCount.ToString();
		hpPotionLabel.text = hpPotion.ToString();
		manaPotionLabel.text = manaPotion.ToString();
	}
	#endregion

	#region gems, keys, potions
	/// <summary>
	/// Each change is stored at once under the slot prefix; a negative n spends.
	/// </summary>
	public void AddGem(int n) {
		gemCount += n;
		SaveItem(GameManager.Instance.saveTempString + "gem", gemCount);
		UpdateLabel();
	}

	public int GetGem() {
		return gemCount;
	}

	public void AddKey(int n) {
		keyCount += n;
		SaveItem(GameManager.Instance.saveTempString + "key", keyCount);
		UpdateLabel();
	}

	public int GetKey() {
		return keyCount;
	}

	public void SetHPPotion(int n) {
		hpPotion = n;
		SaveItem(GameManager.Instance.saveTempString + "hpPotion", hpPotion);
		UpdateLabel();
	}

	public int GetHPPotion() {
		return hpPotion;
	}

	public void SetManaPotion(int n) {
		manaPotion = n;
		SaveItem(GameManager.Instance.saveTempString + "manaPotion", manaPotion);
		UpdateLabel();
	}

	public int GetManaPotion() {
		return manaPotion;
	}

	/// <summary>
	/// With no potions left, the buy popup opens instead. Otherwise the potion is used up unless
	/// the artifact chance keeps it, and either way 50% of max HP returns, capped at max: hpMax 300
	/// at 200 HP ends at 300.
	/// </summary>
	public void ClickHPPotion() {
		if (state == CharState.DEAD) {
			return;
		}
		if (hpPotion <= 0) {
			GameManager.Instance.ActiveBuyPotion();
			return;
		}
		// the heart stone artifact may keep the potion
		if (GameManager.Instance.IsChance(GameManager.Instance.artifactAbility.chanceHPPotionRecover)) {
			GameManager.Instance.PlayEffectUseArtifact(2);
		} else {
			SetHPPotion(hpPotion - 1);
		}
		HealHP(50, true);
		GameManager.Instance.CheckPotionArtifact();
	}

	public void ClickManaPotion() {
		if (state == CharState.DEAD) {
			return;
		}
		if (manaPotion <= 0) {
			GameManager.Instance.ActiveBuyPotion();
			return;
		}
		if (GameManager.Instance.IsChance(GameManager.Instance.artifactAbility.chanceManaPotionRecover)) {
			GameManager.Instance.PlayEffectUseArtifact(17);
		} else {
			SetManaPotion(manaPotion - 1);
		}
		HealMana(50, true);
	}

	/// <summary>
	/// The heal is truncated: hpMax 75 at 50% adds 37.
	/// </summary>
	public void HealHP(int percent, bool show) {
		hp = Mathf.Min(hpMax, hp + (int)(hpMax * percent / 100f));
		UpdateLabel();
		if (show) {
			PlayHealFx();
		}
	}

	public void HealMana(int percent, bool show) {
		mana = Mathf.Min(manaMax, mana + (int)(manaMax * percent / 100f));
		UpdateLabel();
		if (show) {
			PlayHealFx();
		}
	}

	void PlayHealFx() {
		GameObject fx = FxManager.Instance.Play_Fx("FX_Heal", transform.localPosition);
		FxManager.Instance.StartCoroutine(FxManager.Instance.PushGO("FX_Heal", fx, 1f));
	}
	#endregion

	#region running, hurt and death
	public void OnPressGo() {
		GameManager.Instance.CloseGoAndShop();
		GameManager.Instance.SetScroll(true);
		state = CharState.RUN;
		GameManager.Instance.SetState(GameManager.GameState.PLAY);
		if (GameManager.Instance.tutorialStart == 0) {
			GameManager.Instance.ActiveTutorialStart();
		}
	}

	public void Stop() {
		GameManager.Instance.SetScroll(false);
		if (state != CharState.DEAD) {
			state = CharState.IDLE;
		}
	}

	/// <summary>
	/// A protect roll cancels the whole hit. Otherwise defence is subtracted with at least 1 damage
	/// left: dmg 10 against def 12 deals 1.
	/// </summary>
	public void Hitted(int dmg) {
		if (state == CharState.DEAD) {
			return;
		}
		if (GameManager.Instance.IsChance(GameManager.Instance.artifactAbility.chanceProtect)) {
			GameManager.Instance.PlayEffectUseArtifact(13);
			return;
		}
		dmg = Mathf.Max(dmg - def, 1);
		hp = Mathf.Max(hp - dmg, 0);
		UpdateLabel();
		GameManager.Instance.PickupDamage(dmg, gameObject);
		GameManager.Instance.Shake();
		GameManager.Instance.Vibrate();
		// DEAD is set before Stop so that Stop leaves the state at DEAD instead of IDLE; auto
		// attack is turned off before the death and game over data are handled.
		if (hp == 0) {
			state = CharState.DEAD;
			Stop();
			OffAutoAttack();
			GameManager.Instance.AddDeath();
			GameManager.Instance.SetDeathArtifact();
			GameManager.Instance.GameOverSetData();
		} else if (hp <= hpMax / 2 && hpPotion > 0 && GameManager.Instance.tutorialTipPotion == 0) {
			// The potion tip opens once HP falls to half or less while a potion is held and the
			// tip has not been seen.
			GameManager.Instance.ActiveTutorialTipPotion();
		}
	}

	public void OnReviveEffect() {
		PlayHealFx();
	}

	/// <summary>
	/// Clears DEAD and refills HP and mana without the heal effect, which OnReviveEffect plays on
	/// its own.
	/// </summary>
	public void ReviveAnimation() {
		state = CharState.IDLE;
		HealHP(100, false);
		HealMana(100, false);
	}
	#endregion

	#region attacks
	/// <summary>
	/// Sword reach for character 1, fireball reach for the other.
	/// </summary>
	bool IsInReach() {
		if (GameManager.Instance.selectedChar == 1) {
			return GameManager.Instance.IsSwordDistance();
		}
		return GameManager.Instance.IsFireballDistance();
	}

	// kind 1: a sword cut (knight), else a fireball (sorceress)
	void Attack(int kind, int rate) {
		if (kind == 1) {
			HitTargets(GameManager.Instance.GetSkillTargetMonster(), atk * rate);
		} else {
			GameManager.Instance.PickupFireball();
			HitTargets(GameManager.Instance.GetSkillTargetMonster(), magic * rate);
		}
	}

	/// <summary>
	/// Scenery clones are destroyed and counted instead of damaged. Each monster rolls a critical
	/// that doubles the damage, then an explosion that hits the monsters GameManager finds around
	/// it with the same base power; each of those targets rolls again.
	/// </summary>
	void HitTargets(List<GameObject> targets, int power) {
		// a copy: GameManager reuses the list
		foreach (GameObject go in targets.ToArray()) {
			if (go.name == "Deco(Clone)") {
				go.GetComponent<DecoManager>().DeactiveDeco();
				GameManager.Instance.IncreaseDestroyDeco();
			} else {
				bool critical = GameManager.Instance.IsChance(GameManager.Instance.artifactAbility.criticalRate);
				if (critical) {
					GameManager.Instance.PlayEffectUseArtifact(1);
				}
				// powerRate and the critical apply here, per target: power 30 with the power
				// effect and a critical deals 30 * 2 * 2 = 120.
				go.GetComponent<MonsterManager>().Damage(power * powerRate * (critical ? 2 : 1), critical);
				if (GameManager.Instance.IsChance(GameManager.Instance.artifactAbility.chanceExplosion)) {
					GameManager.Instance.PlayEffectUseArtifact(20);
					HitTargets(GameManager.Instance.GetExplosionTargetMonster(go), power);
				}
			}
		}
	}

	/// <summary>
	/// Needs 20 mana and spends exactly 20, however many shots fire. An extra-skill roll adds
	/// numAddSkill shots, and each shot is a fireball at twice magic.
	/// </summary>
	public void SkillAttack(int n) {
		if (state == CharState.DEAD || mana < 20) {
			return;
		}
		mana -= 20;
		UpdateLabel();
		GameManager gm = GameManager.Instance;
		int shots = gm.IsChance(gm.artifactAbility.chanceAddSkill) ? 1 + gm.artifactAbility.numAddSkill : 1;
		if (shots > 1) {
			gm.PlayEffectUseArtifact(15);
		}
		for (int i = 0; i < shots; i++) {
			gm.PickupFireball();
			HitTargets(gm.GetSkillTargetMonster(), magic * 2);
		}
	}

	public void SkillAttack2() {
		Attack(2, 1);
	}

	public void SkillAttack3() {
		Attack(1, 1);
	}

	/// <summary>
	/// Constant 1, so GameManager's charge bar fills in one second.
	/// </summary>
	public float GetChargeAttackSpeed() {
		return 1f;
	}

	public void OnChargeEffect() {
		objChargeEffect.SetActive(true);
	}

	public void OffChargeEffect() {
		objChargeEffect.SetActive(false);
	}

	/// <summary>
	/// A released charge attacks at three times the normal power.
	/// </summary>
	public void PowerAttack(int kind) {
		Attack(kind, 3);
	}

	public void OnAutoAttack() {
		bAutoAttack = true;
	}

	public void OffAutoAttack() {
		bAutoAttack = false;
	}

	/// <summary>
	/// Hits air targets with melee attack for either character and shows the combo at the first
	/// target.
	/// </summary>
	public void AttackMonsterAir() {
		List<GameObject> targets = GameManager.Instance.GetAirTargetMonster();
		if (targets.Count > 0) {
			GameManager.Instance.DisplayHitCombo(targets[0].transform);
		}
		HitTargets(targets, atk);
	}
	#endregion

	#region special items
	/// <summary>
	/// Repeated use restarts the 10-second timer instead of stacking.
	/// </summary>
	public void OnPowerEffect() {
		powerRate = 2;
		CancelInvoke("OffPowerEffect");
		Invoke("OffPowerEffect", 10f);
	}

	void OffPowerEffect() {
		powerRate = 1;
	}

	// a stomp: every living monster on the stage is hit
	public void OnRunEffect() {
		GameManager.Instance.Shake();
		// Searches all children of StagePool by name on each use; the damage is three times atk,
		// never critical, and without powerRate.
		foreach (Transform t in GameObject.Find("StagePool").GetComponentsInChildren<Transform>()) {
			if (t.name == "Monster(Clone)" && t.GetComponent<MonsterManager>().GetState() != MonsterManager.MonState.DEAD) {
				t.GetComponent<MonsterManager>().Damage(atk * 3, false);
			}
		}
	}

	/// <summary>
	/// Same restartable 10-second timer; doubling speedRate halves the auto attack interval.
	/// </summary>
	public void OnSpeedEffect() {
		speedRate = 2f;
		CancelInvoke("OffSpeedEffect");
		Invoke("OffSpeedEffect", 10f);
	}

	void OffSpeedEffect() {
		speedRate = 1f;
	}

	public void UseSpecialItem5() {
		HealHP(100, true);
		HealMana(100, true);
	}
	#endregion
}
