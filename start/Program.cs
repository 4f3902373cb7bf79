// The start: plays the engine player's part for the plain Unity engine stand-in (loads MenuScene, runs the commands read from standard input).
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;

static class Program {
	static void Main() {
		Scenes.Register();
		Host.LoadScene("MenuScene");
		Host.Frame(); // the first frame runs before the player can touch anything
		string line;
		// The loop ends at the end of input, on a quit line, or once Host.QuitRequested has been
		// set between commands.
		while (!Host.QuitRequested && (line = Console.ReadLine()) != null) {
			// A double-quoted run counts as one word without its quotes, so click GameManager
			// OnClick "a b" gives four words, the last being a b.
			var m = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)");
			var w = new string[m.Count];
			for (int i = 0; i < w.Length; i++) w[i] = m[i].Groups[1].Success ? m[i].Groups[1].Value : m[i].Value;
			if (w.Length == 0 || w[0].StartsWith("#")) continue;
			if (w[0] == "quit") break;
			// A missing word or a bad number throws inside Run, and the error is printed before
			// the next line is read.
			try { Run(w); }
			catch (Exception e) { Console.Error.WriteLine("bad command: " + line + " (" + e.Message + ")"); }
		}
	}

	static void Run(string[] w) {
		switch (w[0]) {
		case "frames": Host.Frames(int.Parse(w[1])); break;
		case "click":
			if (Scenes.IsButton(w[1], w[2])) Host.Send(w[1], w[2], w.Length > 3 ? Arg(string.Join(" ", w, 3, w.Length - 3)) : null);
			else Console.Error.WriteLine("no such button: " + w[1] + " " + w[2]);
			break;
		case "key": Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); break;
		case "touch": Host.Touch(); break;
		case "pause": Host.SetPaused(true); break;
		case "resume": Host.SetPaused(false); break;
		case "show": Console.Write(Host.Show(w.Length > 1 ? w[1] : null)); break;
		default: Console.Error.WriteLine("unknown command: " + w[0]); break;
		}
	}

	/// <summary>
	/// Tries int first, then float in the invariant culture, and otherwise keeps the string: 3
	/// gives int 3, 1.5 gives 1.5f, and 1,5 stays a string.
	/// </summary>
	static object Arg(string s) {
		int i;
		float f;
		if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
		if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
		return s;
	}
}
