using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The texts of the current language, from Localization.tsv in the data folder: a header line
/// "key&lt;TAB&gt;English&lt;TAB&gt;..." naming a LocalizationLanguages value per column, then one
/// line per key. "\n" in a text is a line break. A language without a column, or an empty cell,
/// gives the English text; a key that is not in the file gives the key itself.
/// </summary>
public static class TextManager
{
	public const string textFileName = "Localization.tsv";

	public static LocalizationLanguages currentLanguage = LocalizationLanguages.English;

	private static Dictionary<string, string> texts;

	public static string GetText(string key)
	{
		if (texts == null)
		{
			LoadLanguage(currentLanguage);
		}
		string text;
		return texts.TryGetValue(key, out text) ? text : key;
	}

	public static void LoadLanguage(LocalizationLanguages language)
	{
		string[] lines = File.ReadAllLines(Path.Combine(GVar.dataFolder, textFileName));
		int column = Array.IndexOf(lines[0].Split('\t'), language.ToString());
		Dictionary<string, string> newTexts = new Dictionary<string, string>();
		for (int i = 1; i < lines.Length; i++)
		{
			string[] cells = lines[i].Split('\t');
			if (cells[0].Length == 0)
			{
				continue;
			}
			string text = column > 0 && column < cells.Length && cells[column].Length > 0 ? cells[column] : (cells.Length > 1 ? cells[1] : string.Empty);
			newTexts[cells[0]] = text.Replace("\\n", "\n");
		}
		texts = newTexts;
		currentLanguage = language;
		UnityEngine.PlayerPrefs.SetInt(PlayerPrefsKeys.language, (int)language);
		UnityEngine.PlayerPrefs.Save();
	}

	public static bool IsAsianLanguage()
	{
		return currentLanguage == LocalizationLanguages.Japanese || currentLanguage == LocalizationLanguages.Korean || currentLanguage == LocalizationLanguages.Chinese;
	}

	/// <summary>
	/// The language's own name for itself, as the language menu shows it.
	/// </summary>
	public static string GetLanguageName(LocalizationLanguages language)
	{
		switch (language)
		{
		case LocalizationLanguages.French: return "Français";
		case LocalizationLanguages.German: return "Deutsch";
		case LocalizationLanguages.Spanish: return "Español";
		case LocalizationLanguages.Italian: return "Italiano";
		case LocalizationLanguages.Russian: return "Русский";
		case LocalizationLanguages.Japanese: return "日本語";
		case LocalizationLanguages.Korean: return "한국어";
		case LocalizationLanguages.Chinese: return "中文";
		default: return language.ToString();
		}
	}
}
