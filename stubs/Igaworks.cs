// Stand-in for the IGAWorks Adpopcorn offerwall plugin (IgaworksUnityAOS).
using System;

namespace IgaworksUnityAOS {
	public class IgaworksUnityPluginAOS {
		public static Action OnClosedOfferwallPage;
		public static Action<string, string, string, string, string> OnGetRewardInfo;
		public static Action<bool, string> OnDidGiveRewardItemRequestResult;

		public static class Common {
			public static void startSession() { }

			public static void endSession() { }

			// Nothing is ever pending, so OnGetRewardInfo is not raised.
			public static void getClientPendingRewardItems() { }

			public static void didGiveRewardItem(string cv, string rewardkey) {
				if (OnDidGiveRewardItemRequestResult != null)
					OnDidGiveRewardItemRequestResult(true, rewardkey);
			}
		}

		public static class Adpopcorn {
			public static void openOfferwall() {
				if (OnClosedOfferwallPage != null)
					OnClosedOfferwallPage();
			}
		}
	}
}
