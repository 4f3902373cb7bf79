using UnityEngine;

public class HeartManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void DisableHeart()
	{
		GameObject.Find("Princess").GetComponent<PrincessManager>().DisableHeart();
	}
}
