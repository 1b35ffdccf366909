// Stand-in for the Unity engine's PlayerPrefs: key/value settings kept in memory and written to
// "<persistentDataPath>/PlayerPrefs.json" on Save() (read back from there on first use).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_values;   // "i:5", "s:text"
		static readonly object s_lock = new object();

		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		static Dictionary<string, string> Values
		{
			get
			{
				if (s_values == null)
				{
					s_values = new Dictionary<string, string>();
					try
					{
						if (File.Exists(FilePath))
							s_values = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) ?? s_values;
					}
					catch (JsonException e) { Debug.LogWarning("PlayerPrefs: unreadable file: " + e.Message); }
				}
				return s_values;
			}
		}

		static string Get(string key, char kind) { lock (s_lock) return Values.TryGetValue(key, out var v) && v.Length >= 2 && v[0] == kind ? v.Substring(2) : null; }
		static void Set(string key, char kind, string value) { lock (s_lock) Values[key] = kind + ":" + value; }

		public static int GetInt(string key, int defaultValue = 0) => int.TryParse(Get(key, 'i'), NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : defaultValue;
		public static void SetInt(string key, int value) => Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
		public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
		public static void SetString(string key, string value) => Set(key, 's', value ?? "");

		public static void Save()
		{
			lock (s_lock)
			{
				Application.EnsureDir(Application.persistentDataPath);
				File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
			}
		}

		/// <summary>Forgets the in-memory values (next use reads the file of the current data folder).</summary>
		internal static void Unload() { lock (s_lock) s_values = null; }
	}
}
