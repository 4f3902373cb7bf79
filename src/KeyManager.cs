using UnityEngine;

public class KeyManager : MonoBehaviour {

	// the key falls (Rigidbody) and is counted once it lands
	void Update () {
		if (transform.localPosition.y <= -200) {
			CharacterManager.Instance.AddKey(1);
			gameObject.SetActive(false);
			GameManager.Instance.keyPool.push(gameObject);
		}
	}
}
