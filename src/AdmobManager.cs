/*
 * Loads a bottom smart banner and an interstitial on wake; the static instance lets other managers
 * hide or show the banner.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdmobManager : MonoBehaviour {

	private static AdmobManager instance;
	public static AdmobManager Instance
	{
		get { return instance; }
	}

	public BannerView bannerView;
	public InterstitialAd interstitial;

	// Set here, not in Start: other managers reach the banner in their Start.
	void Awake()
	{
		instance = this;

		bannerView = new BannerView("YOUR_ADMOB_BANNER_ID", AdSize.SmartBanner, AdPosition.Bottom);
		bannerView.LoadAd(new AdRequest.Builder().Build());

		RequestInterstitial();
	}

	public void RequestInterstitial()
	{
		// Each call replaces the held interstitial with a new one and starts loading it.
		interstitial = new InterstitialAd("YOUR_ADMOB_INTERSTITIAL_ID");
		interstitial.LoadAd(new AdRequest.Builder().Build());
	}
}
