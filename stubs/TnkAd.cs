// Stand-in for the Tnk offerwall plugin (TnkAd).
using UnityEngine;

namespace TnkAd {
	public class Plugin {
		private static Plugin instance = new Plugin();
		public static Plugin Instance { get { return instance; } }

		public void queryPublishState(string handler) { Logged("queryPublishState " + handler); }

		public void queryPoint(string handler) { Logged("queryPoint " + handler); }

		public void showAdList() { Logged("showAdList"); }

		public void prepareInterstitialAd(string logicName, string handler) { Logged("prepareInterstitialAd " + logicName + " " + handler); }

		private static void Logged(string call) {
			Host.Note("TnkAd." + call);
		}
	}
}
