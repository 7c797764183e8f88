/*
 * Looks up localized text by StringID in the table for currentLanguage, which starts as the Fr
 * default, and removes every END_OF_LINE marker from the result; the string overload first
 * converts a label to its enum.
 */
using System;
using UnityEngine;

public static class Strings
{
	private static Language s_defaultLanguage = Language.Fr;

	public static Language currentLanguage = Strings.s_defaultLanguage;

	public static Language DefaultLanguage
	{
		get
		{
			return Strings.s_defaultLanguage;
		}
	}

	public static string get(StringID id)
	{
		string text = StringTable.strings[Strings.currentLanguage][id];
		if (text.Contains("END_OF_LINE"))
		{
			text = text.Replace("END_OF_LINE", string.Empty);
		}
		return text;
	}

	public static string get(string stringLabel)
	{
		StringID id = EnumUtils.Str2Enum<StringID>(stringLabel);
		return Strings.get(id);
	}
}
