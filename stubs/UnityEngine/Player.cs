// Plain stand-in for the Unity engine: time, input, screen, application, player prefs, debug log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine {
	public static class Time {
		internal static double now, real;
		public static float timeScale = 1f;
		public static float time { get { return (float)now; } }
		public static float deltaTime { get; internal set; } = 0.02f;
		public static float realtimeSinceStartup { get { return (float)real; } }
	}

	public static class Input {
		public static bool GetKeyDown(KeyCode key) { return Host.keys.Contains(key); }
		/// <summary>
		/// Only button 0 can report a press in this stub, read from the single touch flag, unlike
		/// Unity, which tracks each mouse button separately.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && Host.touch; }
	}

	public enum KeyCode {
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Home = 278, End = 279,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt, Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public enum SystemLanguage {
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
		Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	public static class Screen {
		/// <summary>
		/// Width and height are fixed at 1280 by 720 here, unlike Unity, which reports the real
		/// screen or window size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Application {
		internal const string FreeId = "com.dravitix.bkafree";
		public static string bundleIdentifier { get; internal set; } = FreeId;
		public static SystemLanguage systemLanguage { get { return Host.Language; } }
		public static int targetFrameRate = -1;
		public static void LoadLevel(string name) { Host.LoadLevel(name, null); }
		public static AsyncOperation LoadLevelAsync(string name) { var op = new AsyncOperation(); Host.LoadLevel(name, op); return op; }
		public static void Quit() { Host.QuitRequested = true; }
		public static void OpenURL(string url) {
			// The URL is only logged in this stub, unlike Unity, which opens it in the system
			// browser.
			Host.Note("OpenURL " + url);
		}
	}

	// Kept in <GAME_DATA_PATH>/prefs.txt: one "key<TAB>value" line a key (tab, newline, backslash escaped).
	public static class PlayerPrefs {
		internal static string loadedFrom;
		static Dictionary<string, string> values = new Dictionary<string, string>();

		static string PrefsFile { get { return Path.Combine(Host.DataPath, "prefs.txt"); } }

		static Dictionary<string, string> Values {
			get {
				if (loadedFrom == PrefsFile) return values;
				values = new Dictionary<string, string>();
				loadedFrom = PrefsFile;
				if (File.Exists(loadedFrom))
					foreach (var line in File.ReadAllLines(loadedFrom)) {
						var p = line.Split('\t');
						if (p.Length == 2) values[Unescape(p[0])] = Unescape(p[1]);
					}
				return values;
			}
		}

		public static string GetString(string key, string defaultValue) {
			string v;
			return Values.TryGetValue(key, out v) ? v : defaultValue;
		}
		/// <summary>
		/// Each set or delete writes the whole file at once in this stub, unlike Unity, which keeps
		/// changes in memory until PlayerPrefs.Save or quit.
		/// </summary>
		public static void SetString(string key, string value) { Values[key] = value ?? ""; Save(); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }

		static void Save() {
			var sb = new StringBuilder();
			foreach (var kv in Values) {
				sb.Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value)).Append('\n');
			}
			Directory.CreateDirectory(Host.DataPath);
			File.WriteAllText(PrefsFile, sb.ToString());
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s) {
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length) {
					c = s[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				sb.Append(c);
			}
			return sb.ToString();
		}
	}

	public static class Debug {
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}
}
