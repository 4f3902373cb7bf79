using UnityEngine;

public class AngelManager : MonoBehaviour {

	public float animSpeed = 1f;	// the rate of the angel's flight Animation

	public void ActiveSpeed(float rate) {
		animSpeed = rate;
	}
}
