// Stand-in for UnityEngine's PlayerPrefs (Unity can't be had here): kept in memory, loaded from and saved to Engine.PrefsFile.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> values = new Dictionary<string, int>();

		public static int GetInt(string key) { int v; return values.TryGetValue(key, out v) ? v : 0; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); }
		public static void DeleteAll() { values.Clear(); }

		// One "key<TAB>value" line per key; the game's keys are plain names.
		public static void Save()
		{
			if (string.IsNullOrEmpty(Engine.prefsFile)) return;
			var sb = new StringBuilder();
			foreach (var kv in values)
				sb.Append(kv.Key).Append('\t').Append(kv.Value.ToString(CultureInfo.InvariantCulture)).Append('\n');
			File.WriteAllText(Engine.prefsFile, sb.ToString());
		}

		// A missing file means no saved prefs.
		internal static void Load()
		{
			values.Clear();
			if (!File.Exists(Engine.prefsFile)) return;
			foreach (var line in File.ReadAllLines(Engine.prefsFile))
			{
				var p = line.Split('\t');
				int v;
				if (p.Length == 2 && int.TryParse(p[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out v))
					values[p[0]] = v;
			}
		}
	}
}
