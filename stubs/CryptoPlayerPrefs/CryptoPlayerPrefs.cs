// Stand-in for the CryptoPlayerPrefs plugin (encrypted PlayerPrefs): stores plainly through UnityEngine.PlayerPrefs.
using UnityEngine;

public static class CryptoPlayerPrefs
{
	public static string GetString(string key, string defaultValue) { return PlayerPrefs.GetString(key, defaultValue); }
	public static int GetInt(string key, int defaultValue) { return PlayerPrefs.GetInt(key, defaultValue); }

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
		PlayerPrefs.Save();
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.Save();
	}
}

public static class CryptoPlayerPrefsX
{
	public static bool GetBool(string key, bool defaultValue) { return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0; }
	public static void SetBool(string key, bool value) { CryptoPlayerPrefs.SetInt(key, value ? 1 : 0); }
}
