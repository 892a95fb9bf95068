// Stand-in for Unity's PlayerPrefs (Unity 4): typed values kept in PlayerPrefs.txt under Application.persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly object gate = new object();
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string loadedFrom;

		public static int GetInt(string key, int defaultValue = 0)
		{
			object value = Get(key);
			return value is int ? (int)value : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			object value = Get(key);
			return value is float ? (float)value : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Get(key) as string ?? defaultValue;
		}

		public static bool HasKey(string key)
		{
			return Get(key) != null;
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value);
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, value);
		}

		public static void SetString(string key, string value)
		{
			Set(key, value ?? "");
		}

		public static void DeleteKey(string key)
		{
			Set(key, null);
		}

		public static void DeleteAll()
		{
			lock (gate)
			{
				Load();
				values.Clear();
				Write();
			}
		}

		public static void Save()
		{
			lock (gate)
			{
				Load();
				Write();
			}
		}

		internal static void Unload()
		{
			lock (gate)
			{
				loadedFrom = null;
			}
		}

		static object Get(string key)
		{
			lock (gate)
			{
				Load();
				object value;
				return values.TryGetValue(key, out value) ? value : null;
			}
		}

		static void Set(string key, object value)
		{
			lock (gate)
			{
				Load();
				if (value == null)
				{
					values.Remove(key);
				}
				else
				{
					values[key] = value;
				}
				// Every change, including DeleteKey and DeleteAll, is written to disk at once,
				// while Unity keeps changes in memory until Save or quit.
				Write();
			}
		}

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
		}

		static void Load()
		{
			string path = FilePath;
			if (path == loadedFrom)
			{
				return;
			}
			values.Clear();
			loadedFrom = path;
			if (!File.Exists(path))
			{
				return;
			}
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3)
				{
					continue;
				}
				string key = Unescape(parts[1]), text = Unescape(parts[2]);
				if (parts[0] == "int")
				{
					values[key] = int.Parse(text, CultureInfo.InvariantCulture);
				}
				else if (parts[0] == "float")
				{
					values[key] = float.Parse(text, CultureInfo.InvariantCulture);
				}
				else
				{
					values[key] = text;
				}
			}
		}

		static void Write()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in values)
			{
				string type = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
				string text = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) : string.Format(CultureInfo.InvariantCulture, "{0}", pair.Value);
				sb.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(text)).Append('\n');
			}
			Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
			File.WriteAllText(loadedFrom, sb.ToString(), new UTF8Encoding(false));
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					c = s[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
