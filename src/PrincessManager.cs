using UnityEngine;

public class PrincessManager : MonoBehaviour {

	public GameObject objHeart;

	public void DisableHeart() {
		objHeart.SetActive(false);
	}
}
