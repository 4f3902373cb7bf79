// Stand-in for the Tnk offerwall and interstitial plugin (TnkAd).
using UnityEngine;

namespace TnkAd {
	public class Plugin {
		private static Plugin instance = new Plugin();
		public static Plugin Instance { get { return instance; } }

		public void queryPublishState(string handler) { Logged("queryPublishState " + handler); }

		public void queryPoint(string handler) { Logged("queryPoint " + handler); }

		public void showAdList() { Logged("showAdList"); }

		private string handler;

		// As the plugin does, the results are messages sent to the handler object named here.
		public void prepareInterstitialAd(string logicName, string handler) {
			Logged("prepareInterstitialAd " + logicName + " " + handler);
			this.handler = handler;
			GameObject.Find(handler).SendMessage("onLoadInterstitialAd");
		}

		public void showInterstitialAd() {
			Logged("showInterstitialAd");
			GameObject.Find(handler).SendMessage("onCloseInterstitialAd");
		}

		private static void Logged(string call) {
			Host.Note("TnkAd." + call);
		}
	}
}
