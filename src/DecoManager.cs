/*
 * Moves a piece of scenery left at the land speed while the stage scrolls and shows the first-time
 * scenery tip. It returns to the pool past -700 or when it is destroyed.
 */
using UnityEngine;

public class DecoManager : MonoBehaviour {

	float speed;

	public void UpdateSpeed() {
		speed = GameObject.Find("LandManager").GetComponent<LandManager>().GetSpeed();
	}

	public void DisableEnter() {
	}

	public void SetDecoType(int type) {
	}

	void FixedUpdate () {
		if (!GameManager.Instance.IsScroll()) {
			return;
		}
		Vector3 pos = transform.localPosition;
		pos.x -= speed;
		transform.localPosition = pos;
		// the scenery reaches the character in this frame
		if (pos.x <= 0 && pos.x + speed > 0 && GameManager.Instance.tutorialTipDeco == 0) {
			GameManager.Instance.ActiveTutorialTipDeco();
		}
		if (pos.x < -700) {
			gameObject.SetActive(false);
			GameManager.Instance.decoPool.push(gameObject);
		}
	}

	/// <summary>
	/// Destroying scenery drops coins at twice the deco drop rate before pooling it.
	/// </summary>
	public void DeactiveDeco() {
		GameManager.Instance.DropCoin(GameManager.Instance.GetDecoDropRate() * 2, transform.localPosition);
		gameObject.SetActive(false);
		GameManager.Instance.decoPool.push(gameObject);
	}
}
