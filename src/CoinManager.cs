using UnityEngine;

public class CoinManager : MonoBehaviour {

	int coinAmount;

	public void SetCoinAmount(int amount) {
		coinAmount = amount;
	}

	// the coin falls (Rigidbody) and is collected once it lands
	void Update () {
		if (transform.localPosition.y <= -200) {
			// the game over has saved the gold: a coin landing after the death is not counted
			if (CharacterManager.Instance.GetState() != CharacterManager.CharState.DEAD) {
				GameManager.Instance.AddGold(coinAmount);
			}
			gameObject.SetActive(false);
			GameManager.Instance.coinPool.push(gameObject);
		}
	}
}
