using UnityEngine;
using Soomla.Profile;

public class GameOverManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void ActiveTutorialTipShop()
	{
		if(GameManager.Instance.tutorialTipShop == 0)
		{
			GameManager.Instance.ActiveTutorialTipShop();
		}
	}
}
