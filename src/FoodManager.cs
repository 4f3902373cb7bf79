/*
 * Scrolls a food pickup left at the land speed only while the stage scrolls, and returns it to the
 * food pool once it is past -700.
 */
using UnityEngine;

public class FoodManager : MonoBehaviour {

	float speed;

	public void UpdateSpeed() {
		speed = GameObject.Find("LandManager").GetComponent<LandManager>().GetSpeed();
	}

	void FixedUpdate () {
		if (!GameManager.Instance.IsScroll()) {
			return;
		}
		Vector3 pos = transform.localPosition;
		pos.x -= speed;
		transform.localPosition = pos;
		if (pos.x < -700) {
			gameObject.SetActive(false);
			GameManager.Instance.foodPool.push(gameObject);
		}
	}
}
