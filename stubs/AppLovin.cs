// Stand-in for the AppLovin interstitial plugin.
using UnityEngine;

public static class AppLovin {
	private static string listener;
	private static bool loaded;

	public static void SetSdkKey(string key) { }

	public static void InitializeSdk() { }

	public static void PreloadInterstitial() { loaded = true; }

	public static bool HasPreloadedInterstitial() { return loaded; }

	public static void SetUnityAdListener(string objectName) { listener = objectName; }

	/// <summary>
	/// No ad appears; the displayed and hidden events arrive together, immediately.
	/// </summary>
	public static void ShowInterstitial() {
		loaded = false;
		GameObject target = GameObject.Find(listener);
		target.SendMessage("onAppLovinEventReceived", "DISPLAYEDINTER");
		target.SendMessage("onAppLovinEventReceived", "HIDDENINTER");
	}
}
