// Stand-in for Smart Localization's LanguageManager: reads Resources/Localization/Language.<code>.txt (key=value lines).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace SmartLocalization
{
	public class LanguageManager
	{
		static LanguageManager instance;
		Dictionary<string, string> texts = new Dictionary<string, string>();
		string language;

		public event Action<LanguageManager> OnChangeLanguage;

		public static bool HasInstance
		{
			get { return instance != null; }
		}

		public static LanguageManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new LanguageManager();
					instance.ChangeLanguage("en");
				}
				return instance;
			}
		}

		public void ChangeLanguage(string code)
		{
			// The file is read from disk beside the program, whereas Smart Localization loads its
			// language files through Resources.
			string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization", "Language." + code + ".txt");
			if (!File.Exists(path))
			{
				Debug.Log("LanguageManager: no language file for '" + code + "', keeping '" + language + "'");
				return;
			}
			var read = new Dictionary<string, string>();
			foreach (string line in File.ReadAllLines(path))
			{
				int eq = line.IndexOf('=');
				if (eq > 0)
					read[line.Substring(0, eq).Trim()] = line.Substring(eq + 1);
			}
			texts = read;
			language = code;
			OnChangeLanguage?.Invoke(this);
		}

		public string GetTextValue(string key)
		{
			string value;
			return texts.TryGetValue(key, out value) ? value : null;
		}
	}
}
