// A plain stand-in for the engine's PlayerPrefs: a real key-value store in playerprefs.txt under FROG_PREFS_DIR.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static Dictionary<string, object> s_values;

		private static string FilePath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("FROG_PREFS_DIR");
				if (string.IsNullOrEmpty(dir))
				{
					string home = Environment.GetEnvironmentVariable("HOME");
					if (string.IsNullOrEmpty(home))
					{
						home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
					}
					dir = Path.Combine(home, ".frog-prefs");
				}
				return Path.Combine(dir, "playerprefs.txt");
			}
		}

		private static Dictionary<string, object> Values
		{
			get
			{
				if (s_values == null)
				{
					s_values = Load();
				}
				return s_values;
			}
		}

		// One entry a line: type letter (i, f, s), tab, key, tab, value; tab, newline and backslash escaped.
		private static Dictionary<string, object> Load()
		{
			Dictionary<string, object> values = new Dictionary<string, object>();
			string path = FilePath;
			if (!File.Exists(path))
			{
				return values;
			}
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3)
				{
					continue;
				}
				string key = Unescape(parts[1]);
				string raw = Unescape(parts[2]);
				if (parts[0] == "i")
				{
					int i;
					if (int.TryParse(raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
					{
						values[key] = i;
					}
				}
				else if (parts[0] == "f")
				{
					float f;
					if (float.TryParse(raw, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
					{
						values[key] = f;
					}
				}
				else if (parts[0] == "s")
				{
					values[key] = raw;
				}
			}
			return values;
		}

		public static void Save()
		{
			if (s_values == null)
			{
				return;
			}
			StringBuilder sb = new StringBuilder();
			List<string> keys = new List<string>(s_values.Keys);
			keys.Sort(StringComparer.Ordinal);
			foreach (string key in keys)
			{
				object v = s_values[key];
				string type;
				string text;
				if (v is int)
				{
					type = "i";
					text = ((int)v).ToString(CultureInfo.InvariantCulture);
				}
				else if (v is float)
				{
					type = "f";
					text = ((float)v).ToString("R", CultureInfo.InvariantCulture);
				}
				else
				{
					type = "s";
					text = (string)v;
				}
				sb.Append(type).Append('\t').Append(Escape(key)).Append('\t').Append(Escape(text)).Append('\n');
			}
			string path = FilePath;
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			string temp = path + ".tmp";
			File.WriteAllText(temp, sb.ToString(), new UTF8Encoding(false));
			if (File.Exists(path))
			{
				File.Delete(path);
			}
			File.Move(temp, path);
		}

		private static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		private static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else
				{
					sb.Append(c);
				}
			}
			return sb.ToString();
		}

		internal static void ResetCache()
		{
			s_values = null;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			Values[key] = value;
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value ?? "";
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Values.Remove(key);
		}

		public static void DeleteAll()
		{
			Values.Clear();
		}
	}
}
