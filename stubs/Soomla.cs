// Stand-in for Soomla Profile (social sign-in and sharing, Soomla.Profile).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Profile {
	public enum Provider { FACEBOOK, TWITTER }

	public enum SocialActionType { UPLOAD_IMAGE }

	public class UserProfile { }

	public static class ProfileEvents {
		public static Action<Provider, SocialActionType, string> OnSocialActionFinished;
		public static Action<UserProfile, bool, string> OnLoginFinished;
		public static Action<Provider, string, bool, string> OnLoginFailed;
	}

	public static class SoomlaProfile {
		private static List<Provider> signedIn = new List<Provider>();

		public static bool IsLoggedIn(Provider provider) { return signedIn.Contains(provider); }

		/// <summary>
		/// Login succeeds at once for any provider, with no sign-in step, and OnLoginFailed is
		/// never raised.
		/// </summary>
		public static void Login(Provider provider) {
			if (!signedIn.Contains(provider))
				signedIn.Add(provider);
			if (ProfileEvents.OnLoginFinished != null)
				ProfileEvents.OnLoginFinished(new UserProfile(), false, "");
		}

		public static void UploadImage(Provider provider, string message, string fileName, Texture2D tex, string payload, object reward) {
			if (IsLoggedIn(provider) && ProfileEvents.OnSocialActionFinished != null)
				ProfileEvents.OnSocialActionFinished(provider, SocialActionType.UPLOAD_IMAGE, payload);
		}
	}
}
