// Plain stand-in for the Unity engine's platform services: Social (signed in, reports answered true, scores kept) and the Android Java bridge (calls logged).
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser {
		void Authenticate(Action<bool> callback);
	}

	class LocalUser : ILocalUser {
		public void Authenticate(Action<bool> callback) { if (callback != null) callback(true); }
	}
}

namespace UnityEngine {
	public static class Social {
		static readonly ILocalUser user = new LocalUser();
		public static ILocalUser localUser { get { return user; } }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			if (callback != null) callback(true);
		}
		public static void ReportScore(long score, string board, Action<bool> callback) {
			Host.Scores[board] = score;
			if (callback != null) callback(true);
		}
		public static void ShowLeaderboardUI() { Host.Note("Social.ShowLeaderboardUI"); }
		public static void ShowAchievementsUI() { Host.Note("Social.ShowAchievementsUI"); }
	}

	public class AndroidJavaObject : IDisposable {
		internal string cls;
		internal AndroidJavaObject() { }
		public AndroidJavaObject(string className, params object[] args) { cls = className; Note("new", args); }
		internal void Note(string method, object[] args) {
			Host.Note("AndroidJava " + cls + "." + method + "(" + string.Join(", ", Array.ConvertAll(args ?? new object[0], a => a == null ? "null" : a.ToString())) + ")");
		}
		static T Result<T>(string name) { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject { cls = name } : default(T); }
		public void Call(string method, params object[] args) { Note(method, args); }
		/// <summary>
		/// No Java field is read: this gives a new object naming the field when T is
		/// AndroidJavaObject and default(T) for every other type, unlike Unity, which returns the
		/// field's value.
		/// </summary>
		public T GetStatic<T>(string field) { Note(field, null); return Result<T>(field); }
		public void Dispose() { Note("Dispose", null); }
		public override string ToString() { return cls; }
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) { cls = className; Note("class", null); }
	}
}
