/*
 * Scrolls a bonfire left at the land speed while the stage scrolls, starts the endless-mode break
 * once as it reaches x 0, and returns it to its pool past -700.
 */
using UnityEngine;

public class BonfireManager : MonoBehaviour {

	public bool isPass = false;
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
		if (!isPass && pos.x <= 0 && GameManager.Instance.isEndlessMode) {
			isPass = true;
			GameManager.Instance.ActiveBreakTime();
		}
		if (pos.x < -700) {
			gameObject.SetActive(false);
			GameManager.Instance.bonfirePool.push(gameObject);
		}
	}
}
