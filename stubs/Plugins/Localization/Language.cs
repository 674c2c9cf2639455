// Stands in for the localization plug-in's Language class: strings from data files, the current language, switching.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Strings come from Resources/Languages/XX.txt next to the assembly (XX a LanguageCode name; one
/// "KEY=value" a line, '#' starts a comment line, "\n" in a value is a line break). The languages
/// offered are the files found there, English first. The choice is kept in PlayerPrefs (key
/// "Language"); without one the language is English. A key the current language lacks reads as the
/// key itself.
/// </summary>
public static class Language
{
	private const string PREFS_KEY = "Language";

	private const LanguageCode DEFAULT_LANGUAGE = LanguageCode.EN;

	private static readonly Dictionary<LanguageCode, Dictionary<string, string>> s_strings = new Dictionary<LanguageCode, Dictionary<string, string>>();

	public static string Get(string key)
	{
		string value;
		if (key != null && Strings(CurrentLanguage()).TryGetValue(key, out value))
		{
			return value;
		}
		return key;
	}

	public static LanguageCode CurrentLanguage()
	{
		LanguageCode code;
		if (TryParse(PlayerPrefs.GetString(PREFS_KEY, string.Empty), out code) && File.Exists(FilePath(code)))
		{
			return code;
		}
		return DEFAULT_LANGUAGE;
	}

	public static string[] GetLanguages()
	{
		List<string> languages = new List<string>();
		if (Directory.Exists(Folder))
		{
			foreach (string path in Directory.GetFiles(Folder, "*.txt"))
			{
				LanguageCode code;
				if (TryParse(Path.GetFileNameWithoutExtension(path), out code))
				{
					languages.Add(code.ToString());
				}
			}
		}
		languages.Sort((a, b) => a == DEFAULT_LANGUAGE.ToString() ? -1 : b == DEFAULT_LANGUAGE.ToString() ? 1 : string.CompareOrdinal(a, b));
		return languages.ToArray();
	}

	/// <summary>
	/// Switches to a language that has a data file (others are ignored), remembers it, then sends
	/// ChangedLanguage(code) and afterwards OnLocalize() to every active object that has behaviours.
	/// </summary>
	public static void SwitchLanguage(string language)
	{
		LanguageCode code;
		if (!TryParse(language, out code) || !File.Exists(FilePath(code)))
		{
			return;
		}
		PlayerPrefs.SetString(PREFS_KEY, code.ToString());
		PlayerPrefs.Save();

		List<GameObject> receivers = new List<GameObject>();
		foreach (MonoBehaviour behaviour in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
		{
			if (!receivers.Contains(behaviour.gameObject))
			{
				receivers.Add(behaviour.gameObject);
			}
		}
		foreach (GameObject receiver in receivers)
		{
			if (receiver != null)
			{
				receiver.SendMessage("ChangedLanguage", code, SendMessageOptions.DontRequireReceiver);
			}
		}
		foreach (GameObject receiver in receivers)
		{
			if (receiver != null)
			{
				receiver.SendMessage("OnLocalize", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	private static string Folder
	{
		get
		{
			return Path.Combine(Path.Combine(AppContext.BaseDirectory, "Resources"), "Languages");
		}
	}

	private static string FilePath(LanguageCode code)
	{
		return Path.Combine(Folder, code.ToString() + ".txt");
	}

	private static bool TryParse(string text, out LanguageCode code)
	{
		code = DEFAULT_LANGUAGE;
		if (string.IsNullOrEmpty(text) || !char.IsLetter(text[0]))
		{
			return false;
		}
		return Enum.TryParse(text.ToUpperInvariant(), out code) && Enum.IsDefined(typeof(LanguageCode), code);
	}

	private static Dictionary<string, string> Strings(LanguageCode code)
	{
		Dictionary<string, string> strings;
		if (s_strings.TryGetValue(code, out strings))
		{
			return strings;
		}
		strings = new Dictionary<string, string>();
		string path = FilePath(code);
		if (File.Exists(path))
		{
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
			{
				int separator = line.IndexOf('=');
				if (line.StartsWith("#") || separator <= 0)
				{
					continue;
				}
				strings[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Replace("\\n", "\n");
			}
		}
		s_strings[code] = strings;
		return strings;
	}
}
