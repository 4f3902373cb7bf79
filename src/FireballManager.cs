using UnityEngine;

public class FireballManager : MonoBehaviour {

	float speed;

	public void UpdateSpeed() {
		speed = GameObject.Find("LandManager").GetComponent<LandManager>().GetSpeed() * 3;
	}

	// the fireball flies right, whether or not the stage scrolls
	void FixedUpdate () {
		Vector3 pos = transform.localPosition;
		pos.x += speed;
		transform.localPosition = pos;
		if (pos.x > 700) {
			gameObject.SetActive(false);
			GameManager.Instance.fireballPool.push(gameObject);
		}
	}
}
