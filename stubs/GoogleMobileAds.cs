// Stand-in for Google Mobile Ads (GoogleMobileAds.Api).
using UnityEngine;

namespace GoogleMobileAds.Api {
	public class AdSize {
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public enum AdPosition { Top, Bottom }

	public class AdRequest {
		public class Builder {
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class BannerView {
		public bool IsShown { get; private set; }

		public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

		// A loaded banner shows itself, as the service does.
		public void LoadAd(AdRequest request) { IsShown = true; }

		public void Show() { IsShown = true; }

		public void Hide() { IsShown = false; }
	}

	public class InterstitialAd {
		private bool loaded;

		public InterstitialAd(string adUnitId) { }

		public void LoadAd(AdRequest request) { loaded = true; }

		public void Show() {
			if (!loaded)
				return;
			loaded = false;
			// Only logs the call; unlike the SDK, no ad is displayed.
			Host.Note("InterstitialAd.Show");
		}
	}
}
