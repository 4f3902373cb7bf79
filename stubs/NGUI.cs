// Stand-in for the NGUI UI kit: the widgets, UICamera and Localization the scripts use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text = "";
	public Color color = Color.white;
	public int fontSize = 20;
	public Font trueTypeFont;
	public int depth;
	/// <summary>
	/// Estimated as half the font size per character and one line high, without the glyph measuring
	/// NGUI does.
	/// </summary>
	public Vector2 printedSize { get { return new Vector2(text.Length * fontSize / 2f, fontSize); } }
}

public class UISprite : MonoBehaviour {
	public string spriteName = "";
	public Color color = Color.white;
	float fill = 1f;
	public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } } // kept within 0..1, as the kit does
}

public class UITexture : MonoBehaviour {
	public Texture mainTexture;
}

public class UIPanel : MonoBehaviour {
	public int depth;
}

public class UIAnchor : MonoBehaviour {
	public bool runOnlyOnce = true;
}

public class UILocalize : MonoBehaviour {
	public string key;
}

public class UICamera : MonoBehaviour {
	private static Camera uiCamera;

	// A Camera on the root object "UICamera", made again after a scene load destroyed it.
	public static Camera mainCamera {
		get {
			if (uiCamera == null)
				uiCamera = new GameObject("UICamera").AddComponent<Camera>();
			return uiCamera;
		}
	}
}

public static class Localization {
	public static string language = "English";
	private static string[] header;
	private static Dictionary<string, List<string>> rows;

	public static string Get(string key) {
		if (rows == null)
			Load();
		List<string> row;
		if (!rows.TryGetValue(key, out row))
			return key;
		string text = Cell(row, language);
		return text != "" ? text : Cell(row, "English");
	}

	private static string Cell(List<string> row, string column) {
		int i = Array.IndexOf(header, column);
		return i > 0 && i < row.Count ? row[i] : "";
	}

	// Localization.csv: KEY,English,...; quoted cells may hold commas, "" and line breaks; \n means a line break.
	private static void Load() {
		rows = new Dictionary<string, List<string>>();
		header = new string[0];
		// Read from Localization.csv on disk rather than from a Resources asset; without the file,
		// every key comes back as itself.
		string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization.csv");
		if (!File.Exists(path))
			return;
		string s = File.ReadAllText(path);
		int pos = 0;
		while (pos < s.Length) {
			List<string> row = ReadRow(s, ref pos);
			if (header.Length == 0)
				header = row.ToArray();
			else if (row[0] != "" && !rows.ContainsKey(row[0]))
				rows[row[0]] = row;
		}
	}

	private static List<string> ReadRow(string s, ref int pos) {
		List<string> row = new List<string>();
		StringBuilder cell = new StringBuilder();
		bool quoted = false;
		for (; pos < s.Length; pos++) {
			char c = s[pos];
			if (quoted) {
				if (c != '"')
					cell.Append(c);
				else if (pos + 1 < s.Length && s[pos + 1] == '"')
					cell.Append(s[++pos]);
				else
					quoted = false;
			} else if (c == '"') {
				quoted = true;
			} else if (c == ',') {
				row.Add(cell.Replace("\\n", "\n").ToString());
				cell.Clear();
			} else if (c == '\n') {
				pos++;
				break;
			} else if (c != '\r') {
				cell.Append(c);
			}
		}
		row.Add(cell.Replace("\\n", "\n").ToString());
		return row;
	}
}
