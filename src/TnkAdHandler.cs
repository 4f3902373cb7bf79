using UnityEngine;

// The handler object of the Tnk plugin: the exit ad is shown once loaded, and closing it quits.
public class TnkAdHandler : MonoBehaviour {

	void onLoadInterstitialAd() {
		TnkAd.Plugin.Instance.showInterstitialAd();
	}

	void onCloseInterstitialAd() {
		Application.Quit();
	}
}
