/*
 * Drives one pooled monster. SetData resets it from a MonsterProperty row in the WALK state, and
 * FixedUpdate scrolls it left at the stage speed until it reaches x 0, where it hits the character
 * once a second. Damage lowers hp, redraws the bar and may knock a normal monster into AIR for a
 * second, during which it keeps sliding past. At zero hp Die hands out rewards, and
 * DeactiveMonster returns the object to GameManager's monsterPool. speed starts at zero, so the
 * monster does not move until UpdateSpeed has run.
 */
using UnityEngine;

public class MonsterManager : MonoBehaviour {

	public enum MonState { WALK, AIR, DEAD }

	public int lv;
	public int BossType;

	private MonState state = MonState.DEAD;
	private int hp;
	private int hpMax;
	private int atk;
	private int dropMoney;
	private float speed;
	private float timeAttack;
	private float groundY;

	// type 1 elite, 2 boss
	public void SetData(MonsterProperty data, int type = 0) {
		lv = data.level;
		// Only type 2 sets BossType. Type 1 doubles hpMax, e.g. data.hp 50 gives an elite 100 hp.
		BossType = type == 2 ? 1 : 0;
		hpMax = type == 1 ? data.hp * 2 : data.hp;
		hp = hpMax;
		atk = data.atk;
		dropMoney = data.drop_money;
		state = MonState.WALK;
		// Clears a Fire or Land still pending from the object's last use in the pool.
		CancelInvoke();
		GetComponent<Rigidbody>().useGravity = false;
		GetComponent<Renderer>().material.mainTexture = data.texture1;
		if (BossType > 0) {
			// The first shot comes one second after spawn, then one every ten seconds until
			// CancelInvoke.
			InvokeRepeating("Fire", 1f, 10f);
		}
	}

	// a boss shoots at the character from where it stands, first on its way in: a dragon its fire, the others a horn shot
	void Fire() {
		GameManager gm = GameManager.Instance;
		if (state == MonState.DEAD || !gm.IsScroll()) {
			return;
		}
		// Level 60 and up is treated as a dragon, as in Die's endless-mode check.
		if (lv >= 60) {
			gm.PickupBossFire(transform.position);
		} else {
			gm.PickupHornshot(transform.position);
		}
	}

	// a meteor or a bomb of the special items
	void OnTriggerEnter(Collider other) {
		if (other.CompareTag("Meteo") || other.CompareTag("Bomb")) {
			Damage(CharacterManager.Instance.GetAtk() * 3, false);
		}
	}

	public void UpdateSpeed() {
		speed = GameObject.Find("LandManager").GetComponent<LandManager>().GetSpeed();
	}

	public MonState GetState() {
		return state;
	}

	UISprite HpBar() {
		return transform.FindChild("HpBar").GetComponent<UISprite>();
	}

	public void UpdateHpBar() {
		HpBar().gameObject.SetActive(true);
		HpBar().fillAmount = (float)hp / hpMax;
	}

	public void DisableHpBar() {
		HpBar().gameObject.SetActive(false);
	}

	// moves with the stage; at the character (x below 0) it stops and hits once a second
	void FixedUpdate() {
		if (state == MonState.DEAD || !GameManager.Instance.IsScroll()) {
			return;
		}
		Vector3 pos = transform.localPosition;
		// An airborne monster keeps scrolling even at x below 0, so a knock-up lets it slide past
		// the character until it leaves at -700.
		if (state == MonState.AIR || pos.x >= 0) {
			pos.x -= speed;
			transform.localPosition = pos;
			if (pos.x < -700) {
				DeactiveMonster();
			}
		} else if (Time.time - timeAttack >= 1f) {
			timeAttack = Time.time;
			CharacterManager.Instance.Hitted(atk);
		}
	}

	public void Damage(int dmg, bool critical) {
		if (state == MonState.DEAD) {
			return;
		}
		GameManager gm = GameManager.Instance;
		hp -= dmg;
		gm.PickupDamage(dmg, gameObject, critical);
		// Fill is the share of hp left, e.g. 30 of 120 gives 0.25.
		HpBar().fillAmount = (float)hp / hpMax;
		if (hp <= 0) {
			Die();
		} else if (BossType == 0 && gm.IsChance(10 + gm.artifactAbility.kockbackRate)) {
			KnockUp();
		} else if (BossType == 0 && critical && gm.IsChance(gm.artifactAbility.chanceCriticalKnockback)) {
			gm.PlayEffectUseArtifact(18);
			KnockUp();
		}
	}

	void KnockUp() {
		// A second knock-up while in the air keeps the first groundY, so Land returns to the
		// ground and not to 80 above it.
		if (state != MonState.AIR) {
			state = MonState.AIR;
			Vector3 pos = transform.localPosition;
			groundY = pos.y;
			pos.y += 80f;
			transform.localPosition = pos;
			if (GameManager.Instance.tutorialTipAir == 0) {
				GameManager.Instance.ActiveTutorialTipAir();
			}
		}
		// Every knock-up restarts the one-second landing timer.
		CancelInvoke("Land");
		Invoke("Land", 1f);
		if (GameManager.Instance.IsChance(GameManager.Instance.artifactAbility.chanceAirSkill)) {
			GameManager.Instance.PlayEffectUseArtifact(14);
			CharacterManager.Instance.AttackMonsterAir();
		}
	}

	void Land() {
		Vector3 pos = transform.localPosition;
		pos.y = groundY;
		transform.localPosition = pos;
		state = MonState.WALK;
	}

	void Die() {
		GameManager gm = GameManager.Instance;
		Vector3 pos = transform.localPosition;
		state = MonState.DEAD;
		gm.DropCoin(dropMoney, pos);
		// Score is ten per level, e.g. level 7 adds 70.
		gm.AddScore(lv * 10, pos);
		gm.AddKillMonster();
		int kill = gm.GetMonsterKillCount();
		if (kill > gm.GetMaxKill()) {
			gm.SetMaxKill(kill);
		}
		if (gm.IsChance(gm.artifactAbility.chanceDropGem)) {
			gm.DropGem(1, pos);
			gm.PlayEffectUseArtifact(12);
		}
		if (gm.IsChance(5)) {
			gm.PickupKey(pos);
		}
		gm.DropSpecialItem(3, pos);
		if (BossType > 0) {
			gm.AddSaveKingdom();
			// on GameManager: this monster goes inactive now
			gm.StartCoroutine(gm.EndGame(2f));
		} else if (gm.isEndlessMode && lv >= 60) {
			// a dragon in endless: counted, and it drops an artifact of any kind (type 1)
			gm.IncreaseDragonArtifact();
			gm.GetArtifactForEndless(1);
		}
		DeactiveMonster();
	}

	public void DeactiveMonster() {
		// Setting DEAD first makes Damage, Fire and FixedUpdate ignore the object. CancelInvoke
		// stops Fire and any pending Land.
		state = MonState.DEAD;
		CancelInvoke();
		gameObject.SetActive(false);
		GameManager.Instance.monsterPool.push(gameObject);
	}
}
