using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The texts of every language, read from Resources/Strings/&lt;Language&gt;.txt: one "STRING_ID=text"
/// a line. English is complete; a language's own file replaces the English texts it has.
/// </summary>
public static class StringTable
{
	public static Dictionary<Language, Dictionary<StringID, string>> strings = load();

	private static Dictionary<Language, Dictionary<StringID, string>> load()
	{
		Dictionary<Language, Dictionary<StringID, string>> tables = new Dictionary<Language, Dictionary<StringID, string>>();
		Dictionary<StringID, string> english = read(Language.En, new Dictionary<StringID, string>());
		foreach (Language language in Enum.GetValues(typeof(Language)))
		{
			tables[language] = language == Language.En ? english : read(language, new Dictionary<StringID, string>(english));
		}
		return tables;
	}

	private static Dictionary<StringID, string> read(Language language, Dictionary<StringID, string> table)
	{
		TextAsset file = Resources.Load("Strings/" + language.ToString()) as TextAsset;
		if (file == null)
		{
			return table;
		}
		foreach (string line in file.text.Split('\n'))
		{
			int split = line.IndexOf('=');
			if (split > 0)
			{
				table[(StringID)Enum.Parse(typeof(StringID), line.Substring(0, split).Trim())] = line.Substring(split + 1).TrimEnd('\r');
			}
		}
		return table;
	}
}
