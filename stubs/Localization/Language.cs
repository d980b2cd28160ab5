// Stand-in for the localization plug-in's Language class (Unity UI text lookup): the game's English
// string table, read once from English.txt (lines of KEY=Text) next to the program.
using System;
using System.Collections.Generic;
using System.IO;

public static class Language
{
	static Dictionary<string, string> table;

	// The key's text; a key the table lacks (a roll value such as "6", or a text already looked up)
	// comes back as it is.
	public static string Get(string key)
	{
		if (key == null) return null;
		if (table == null) table = Load(Path.Combine(AppContext.BaseDirectory, "English.txt"));
		string text;
		return table.TryGetValue(key, out text) ? text : key;
	}

	// Blank lines and lines without '=' are skipped; the text is everything after the first '='.
	static Dictionary<string, string> Load(string path)
	{
		if (!File.Exists(path)) throw new FileNotFoundException("The English string table is missing.", path);
		Dictionary<string, string> t = new Dictionary<string, string>();
		foreach (string line in File.ReadAllLines(path))
		{
			int eq = line.IndexOf('=');
			if (eq <= 0) continue;
			t[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
		}
		return t;
	}
}
