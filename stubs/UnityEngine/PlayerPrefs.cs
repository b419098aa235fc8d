// Stand-in for the Unity engine: UnityEngine.PlayerPrefs, kept in a file under Application.persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values_;	//!< key -> type letter (i, s), ':', value

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values_ == null)
				{
					values_ = new Dictionary<string, string>();
					if (File.Exists(FilePath))
						values_ = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) ?? values_;
				}
				return values_;
			}
		}

		static string Get(string key, char type)
		{
			return Values.TryGetValue(key, out var v) && v.Length > 1 && v[0] == type ? v.Substring(2) : null;
		}
		static void Set(string key, char type, string value)
		{
			Values[key] = type + ":" + value;
			// This stub writes the whole file on every set, while Unity keeps changes in memory
			// until Save is called or the application quits.
			Save();
		}

		public static int GetInt(string key)
		{
			var v = Get(key, 'i');
			return v == null ? 0 : int.Parse(v, CultureInfo.InvariantCulture);
		}
		public static string GetString(string key, string default_value) { return Get(key, 's') ?? default_value; }
		public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, 's', value ?? ""); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void Save()
		{
			if (values_ == null) return;
			File.WriteAllText(FilePath, JsonSerializer.Serialize(values_));
		}

		/// Forgets what is held in memory; the file is read again on the next use.
		internal static void Reset() { values_ = null; }
	}
}
