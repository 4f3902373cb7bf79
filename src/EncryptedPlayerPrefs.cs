/*
 * Wraps PlayerPrefs so each value is stored as text with an MD5 check appended, and is read back
 * only if the check still matches. The typed setters and getters convert through invariant-culture
 * text.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

// Each value is kept under its key as "value:check", check = MD5 hex of key + value + the keys joined.
public static class EncryptedPlayerPrefs
{
	/// <summary>
	/// Joined into every check, so values saved under one set of keys read back as defaults once
	/// this array changes.
	/// </summary>
	public static string[] keys;

	static string Check(string key, string value)
	{
		string text = key + value + string.Concat(keys ?? new string[0]);
		return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text)));
	}

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value + ":" + Check(key, value));
	}

	public static string GetString(string key)
	{
		return GetString(key, "");
	}

	public static string GetString(string key, string defaultValue)
	{
		string stored = PlayerPrefs.GetString(key, "");
		// The last colon splits the value from its check, so a value may itself hold colons; an
		// absent key or a string without a colon gives the default.
		int pos = stored.LastIndexOf(':');
		if (pos < 0) {
			return defaultValue;
		}
		string value = stored.Substring(0, pos);
		return stored.Substring(pos + 1) == Check(key, value) ? value : defaultValue;
	}

	public static void SetInt(string key, int value)
	{
		SetString(key, value.ToString(CultureInfo.InvariantCulture));
	}

	public static int GetInt(string key)
	{
		return GetInt(key, 0);
	}

	public static int GetInt(string key, int defaultValue)
	{
		int value;
		// The null default makes an absent or failed value fail TryParse, so defaultValue is
		// returned; a stored "12" gives 12, and "abc" gives defaultValue.
		return int.TryParse(GetString(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
	}

	public static void SetLong(string key, long value)
	{
		SetString(key, value.ToString(CultureInfo.InvariantCulture));
	}

	public static long GetLong(string key)
	{
		return GetLong(key, 0L);
	}

	public static long GetLong(string key, long defaultValue)
	{
		long value;
		return long.TryParse(GetString(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
	}

	public static void SetFloat(string key, float value)
	{
		SetString(key, value.ToString(CultureInfo.InvariantCulture));
	}

	public static float GetFloat(string key)
	{
		return GetFloat(key, 0f);
	}

	public static float GetFloat(string key, float defaultValue)
	{
		float value;
		return float.TryParse(GetString(key, null), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
	}
}
