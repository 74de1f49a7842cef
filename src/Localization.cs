using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Static lookup of translated strings. It is filled lazily by the first Translate call, or by an
/// explicit Init.
/// </summary>
public static class Localization
{
	public static string currentLanguage;
	public static TextAsset languageFile;
	public static Dictionary<string, string> translations;

	public static void Init () { Initializelanguage(); }

	/// <summary>
	/// Only English and Italian are used. Any other system language falls back to English, so the
	/// resource loaded is "Localization/English".
	/// </summary>
	static void Initializelanguage () {

		// set default language
		SystemLanguage language = SystemLanguage.English;

		// if current language is supported on app :
		// english, italian
		if (Application.systemLanguage == SystemLanguage.English ||
		    Application.systemLanguage == SystemLanguage.Italian) {
			language = Application.systemLanguage;
		}

		// set current language
		currentLanguage = language.ToString();

		// load translations
		LoadTranslations();
	}

	/// <summary>
	/// Requires a TextAsset at Resources/Localization/&lt;currentLanguage&gt;. Each call replaces
	/// the whole dictionary.
	/// </summary>
	static void LoadTranslations () {
		if (currentLanguage != null) {
			// set new dict
			translations = new Dictionary<string, string>();

			// load language file
			languageFile = Resources.Load("Localization/" + currentLanguage) as TextAsset;

			// split in lines
			string[] lines = languageFile.text.Split('\n');

			// foreach (lines)
			int num = 0;
			// num counts every line, empty ones included, so the logged number is the zero-based
			// line index in the file.
			foreach (string line in lines) {
				// check if good line
				if (line.Length == 0) {
					// next
					num++;
					continue;
				}

				// split between words
				string[] parts = line.Split('|');

				// exactly 2 words
				if (parts.Length == 2) {
					// A duplicate key makes Dictionary.Add throw and stops loading the rest of the
					// file.
					translations.Add(parts[0], parts[1]);
				} else {
				    Debug.Log("translation error with language " + currentLanguage + " at line " + num + ": " + line);
				}

				num++;
			}
		}
	}

	// translate
	public static string Translate (string key) {
		// init if needed
		if (currentLanguage == null) {
			// Translate throws KeyNotFoundException for a key absent from the file.
			Init();
		}
		// return translated word
		return translations[key];
	}
}
