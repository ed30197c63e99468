// Stand-in for the NGUI interface kit: Localization, reading the CSV text asset Resources/Localization.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	public static string language;
	static string[] languages;
	static Dictionary<string, List<string>> rows;

	// The value in the current language's column, else the first language's, else the key.
	public static string Get(string key)
	{
		if (rows == null) Load();
		List<string> row;
		if (key == null || !rows.TryGetValue(key, out row)) return key;
		int i = Array.IndexOf(languages, language) + 1;
		if (i > 0 && i < row.Count && row[i] != "") return row[i];
		return row.Count > 1 && row[1] != "" ? row[1] : key;
	}

	static void Load()
	{
		rows = new Dictionary<string, List<string>>();
		languages = new string[0];
		TextAsset asset = Resources.Load<TextAsset>("Localization");
		if (asset == null) return;
		List<List<string>> all = Parse(asset.text);
		languages = all[0].GetRange(1, all[0].Count - 1).ToArray();
		for (int r = 1; r < all.Count; r++)
			if (all[r][0] != "") rows[all[r][0]] = all[r];
	}

	// CSV: comma separated, fields may be quoted ("" is a quote inside a quoted field).
	static List<List<string>> Parse(string s)
	{
		List<List<string>> all = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder f = new StringBuilder();
		bool q = false;
		for (int i = 0; i < s.Length; i++)
		{
			char c = s[i];
			if (q)
			{
				if (c != '"') f.Append(c);
				else if (i + 1 < s.Length && s[i + 1] == '"') { f.Append(c); i++; }
				else q = false;
			}
			else if (c == '"') q = true;
			else if (c == ',' || c == '\n') {
				row.Add(f.ToString());
				f.Clear();
				if (c == '\n') { all.Add(row); row = new List<string>(); }
			}
			else if (c != '\r') f.Append(c);
		}
		row.Add(f.ToString());
		all.Add(row);
		return all;
	}
}
