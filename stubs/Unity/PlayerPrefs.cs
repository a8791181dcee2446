// Stand-in for UnityEngine.PlayerPrefs: the player's preferences, kept in a file (EngineHost.PlayerPrefsPath).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Keeps preferences in a dictionary read once from the text file at path and written to disk
	/// only by Save; Reload drops it so the next read loads the file again. Unity keeps them in the
	/// platform's own storage and also saves on quit.
	/// </summary>
	public static class PlayerPrefs
	{
		internal static string path = "PlayerPrefs.txt";
		static Dictionary<string, object> prefs;

		// Drops what is in memory; the file is read again on the next use.
		internal static void Reload()
		{
			prefs = null;
		}

		// The file holds a line a key: type letter, key and value, the last two URL-escaped.
		static Dictionary<string, object> Prefs
		{
			get
			{
				if (prefs != null)
					return prefs;
				prefs = new Dictionary<string, object>();
				if (File.Exists(path))
					foreach (string line in File.ReadAllLines(path))
					{
						string[] part = line.Split(' ');
						if (part.Length != 3)
							continue;
						string key = Uri.UnescapeDataString(part[1]), value = Uri.UnescapeDataString(part[2]);
						if (part[0] == "i")
							prefs[key] = int.Parse(value, CultureInfo.InvariantCulture);
						else if (part[0] == "f")
							prefs[key] = float.Parse(value, CultureInfo.InvariantCulture);
						else
							prefs[key] = value;
					}
				return prefs;
			}
		}

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> p in Prefs)
			{
				string type = p.Value is int ? "i" : p.Value is float ? "f" : "s";
				lines.Add(type + " " + Uri.EscapeDataString(p.Key) + " " + Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
			}
			File.WriteAllLines(path, lines);
		}

		public static bool HasKey(string key)
		{
			return Prefs.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Prefs.Remove(key);
		}

		public static int GetInt(string key, int defaultValue)
		{
			return Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue)
		{
			return Prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		}

		public static string GetString(string key, string defaultValue)
		{
			return Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static void SetInt(string key, int value)
		{
			Prefs[key] = value;
		}

		public static void SetFloat(string key, float value)
		{
			Prefs[key] = value;
		}

		public static void SetString(string key, string value)
		{
			Prefs[key] = value;
		}
	}
}
