// Stand-in for UnityEngine.PlayerPrefs: kept in the file PlayerPrefs.json in the data folder.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		// Values are stored as "i:<int>" or "s:<string>"; read from the file of the current data folder.
		static Dictionary<string, string> s_Values;
		static string s_File;

		static Dictionary<string, string> Values
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
				// When the data folder changes, the values are read again from that folder's file,
				// and values set but not yet saved under the old folder are lost.
				if (s_File != file)
				{
					s_File = file;
					s_Values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
				}
				return s_Values;
			}
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Values.Remove(key);
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = "i:" + value;
		}

		public static int GetInt(string key)
		{
			string value;
			return Values.TryGetValue(key, out value) && value.StartsWith("i:") ? int.Parse(value.Substring(2)) : 0;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = "s:" + value;
		}

		public static string GetString(string key)
		{
			string value;
			return Values.TryGetValue(key, out value) && value.StartsWith("s:") ? value.Substring(2) : "";
		}

		public static void Save()
		{
			File.WriteAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"), JsonSerializer.Serialize(Values));
		}
	}
}
