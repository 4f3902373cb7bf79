// Stand-in for the AdColony video plugin.
using System;

public static class AdColony {
	public static Action<bool> OnVideoFinished;
	private static string[] zones = new string[0];

	public static void Configure(string version, string appId, params string[] zoneIds) { zones = zoneIds; }

	public static bool IsVideoAvailable(string zoneId) { return Array.IndexOf(zones, zoneId) >= 0; }

	/// <summary>
	/// Unlike the plugin, no video plays; success is reported at once.
	/// </summary>
	public static void ShowVideoAd(string zoneId) {
		if (OnVideoFinished != null)
			OnVideoFinished(true);
	}
}
