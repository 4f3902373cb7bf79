// Stand-in for Unity Ads (UnityEngine.Advertisements).
using System;

namespace UnityEngine.Advertisements {
	public enum ShowResult { Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		private static bool initialized;

		public static void Initialize(string appId) { initialized = true; }

		public static bool IsReady() { return initialized; }

		/// <summary>
		/// No ad is shown; Finished is reported immediately.
		/// </summary>
		public static void Show(string zoneId, ShowOptions options) {
			if (options != null && options.resultCallback != null)
				options.resultCallback(ShowResult.Finished);
		}
	}
}
