using UnityEngine;

public class PrincessManager : MonoBehaviour {

	public GameObject objHeart;

	// the heart is done: the result panel of the good ending
	public void DisableHeart() {
		objHeart.SetActive(false);
		GameManager.Instance.objResult.SetActive(true);
		GameManager.Instance.UpdateResult();
	}
}
