// Stand-in for Unity's PlayerPrefs (UnityEngine): kept in memory, Save writes a file in persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		/// <summary>
		/// Values reach the file only through Save here; Unity also writes them when the
		/// application quits.
		/// </summary>
		static readonly Dictionary<string, object> d = new Dictionary<string, object>();
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
		public static int GetInt(string key, int defaultValue = 0) => d.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => d.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => d.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static void SetInt(string key, int value) => d[key] = value;
		public static void SetFloat(string key, float value) => d[key] = value;
		public static void SetString(string key, string value) => d[key] = value ?? "";
		public static bool HasKey(string key) => d.ContainsKey(key);

		// One line a key: kind (i, f, s), key and value, the last two escaped.
		public static void Save() => File.WriteAllLines(FilePath, d.Select(p =>
			(p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));

		internal static void Load()
		{
			d.Clear();
			if (!File.Exists(FilePath)) return;
			foreach (var a in File.ReadAllLines(FilePath).Select(l => l.Split('\t')).Where(a => a.Length == 3))
			{
				var v = Uri.UnescapeDataString(a[2]);
				d[Uri.UnescapeDataString(a[1])] = a[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : a[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
			}
		}
	}
}
