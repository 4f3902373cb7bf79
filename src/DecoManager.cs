using UnityEngine;

public class DecoManager : MonoBehaviour {

	float speed;
	bool isEnter = false;
	int decoType;

	public void UpdateSpeed() {
		speed = GameObject.Find("LandManager").GetComponent<LandManager>().GetSpeed();
	}

	public void DisableEnter() {
		isEnter = false;
	}

	public void SetDecoType(int type) {
		decoType = type;
	}

	void FixedUpdate () {
		if (!GameManager.Instance.IsScroll()) {
			return;
		}
		Vector3 pos = transform.localPosition;
		pos.x -= speed;
		transform.localPosition = pos;
		if (pos.x <= 0) {
			if (!isEnter && GameManager.Instance.tutorialTipDeco == 0) {
				GameManager.Instance.ActiveTutorialTipDeco();
			}
			isEnter = true;
		}
		if (pos.x < -700) {
			gameObject.SetActive(false);
			GameManager.Instance.decoPool.push(gameObject);
		}
	}

	public void DeactiveDeco() {
		GameManager.Instance.DropCoin(GameManager.Instance.GetDecoDropRate() * 2, transform.localPosition);
		gameObject.SetActive(false);
		GameManager.Instance.decoPool.push(gameObject);
	}
}
