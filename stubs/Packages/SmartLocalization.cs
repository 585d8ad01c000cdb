// Replacement for the localization package: LanguageManager loads the "key=value" language files shipped under Resources/Localization.
using System;
using System.Collections.Generic;
using System.IO;

namespace SmartLocalization
{
	public class SmartCultureInfo
	{
	}

	public class LanguageManager
	{
		static LanguageManager instance;
		readonly Dictionary<string, string> texts = new Dictionary<string, string>();

		public static LanguageManager Instance
		{
			get
			{
				if (instance == null) { instance = new LanguageManager(); instance.ChangeLanguage("en"); }
				return instance;
			}
		}
		internal static void Reset() { instance = null; }

		/// <summary>Loads the language file of that code; an unknown code keeps the current language and logs an error.</summary>
		public void ChangeLanguage(string languageCode)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization", languageCode + ".txt");
			if (!File.Exists(file))
			{
				UnityEngine.Debug.LogError("LanguageManager: no language \"" + languageCode + "\"");
				return;
			}
			texts.Clear();
			foreach (string line in File.ReadAllLines(file))
			{
				int eq = line.IndexOf('=');
				if (eq > 0) texts[line.Substring(0, eq)] = line.Substring(eq + 1);
			}
		}

		/// <summary>The text of the key in the current language, or null when it has none.</summary>
		public string GetTextValue(string key)
		{
			string text;
			return texts.TryGetValue(key, out text) ? text : null;
		}
	}
}
