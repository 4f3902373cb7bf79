using UnityEngine;

public class ManaPotionManager : MonoBehaviour {

	bool bGet = false;

	public void Init() {
		bGet = false;
	}

	// the potion falls (Rigidbody) and is collected once it lands
	void Update () {
		if (!bGet && transform.localPosition.y <= -200) {
			bGet = true;
			CharacterManager.Instance.SetManaPotion(CharacterManager.Instance.GetManaPotion() + 1);
			ShopManager.Instance.PotionUpdate();
			gameObject.SetActive(false);
			GameManager.Instance.manaPotionPool.push(gameObject);
		}
	}
}
