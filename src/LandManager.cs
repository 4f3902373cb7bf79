using UnityEngine;

public class LandManager : MonoBehaviour {

	float speed = 4f;	// units the stage scrolls per physics frame

	public float GetSpeed() {
		return speed;
	}
}
