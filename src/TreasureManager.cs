/*
 * Scrolls a pooled chest left with the stage. On the frame it crosses x 0 it shows the chest tip
 * and, if a key is spent, opens and drops treasure. Past -700 it goes back to treasurePool.
 */
using UnityEngine;

public class TreasureManager : MonoBehaviour {

	float speed;
	bool isOpend = false;

	public void UpdateSpeed() {
		speed = GameObject.Find("LandManager").GetComponent<LandManager>().GetSpeed();
	}

	public void SetIsOpend(bool open) {
		isOpend = open;
	}

	void FixedUpdate () {
		if (!GameManager.Instance.IsScroll()) {
			return;
		}
		Vector3 pos = transform.localPosition;
		pos.x -= speed;
		transform.localPosition = pos;
		// pos.x <= 0 with pos.x + speed > 0 holds on one frame only, e.g. with speed 4, the step
		// from 2 to -2.
		if (pos.x <= 0 && pos.x + speed > 0 && GameManager.Instance.tutorialTipChest == 0) {
			GameManager.Instance.ActiveTutorialTipChest();
		}
		// the chest reaches the character in this frame: open it when a key can be spent
		if (!isOpend && pos.x <= 0 && pos.x + speed > 0 && GameManager.Instance.SpendKey(1)) {
			isOpend = true;
			GetComponent<Renderer>().material.mainTexture = GameManager.Instance.GetTreasureTexure(1);
			GameManager.Instance.DropTreasure(pos);
			GameManager.Instance.CheckChestArtifact();
			GameManager.Instance.DisableFirstOpenChest();
		}
		if (pos.x < -700) {
			gameObject.SetActive(false);
			GameManager.Instance.treasurePool.push(gameObject);
		}
	}
}
