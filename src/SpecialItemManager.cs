using UnityEngine;

public class SpecialItemManager : MonoBehaviour {

	// the special item falls (Rigidbody) and is picked up once it lands
	void Update () {
		if (transform.localPosition.y <= -200) {
			GameManager.Instance.SetSpecialItem(GetComponent<Renderer>().material.mainTexture.name);
			gameObject.SetActive(false);
			GameManager.Instance.specialPool.push(gameObject);
		}
	}
}
