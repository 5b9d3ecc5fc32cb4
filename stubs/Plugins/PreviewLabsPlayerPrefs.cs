// Stand-in for the PreviewLabs PlayerPrefs plugin: strings, ints, floats and bools kept in memory and saved to a file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace PreviewLabs
{
	public static class PlayerPrefs
	{
		static string folder, loadedFrom;
		static Dictionary<string, object> prefs;

		/// <summary>Folder of the saved file (the host sets it at the app's start; Application.persistentDataPath when not set). The next use loads from there.</summary>
		public static string Folder { get { return folder ?? UnityEngine.Application.persistentDataPath; } set { folder = value; prefs = null; } }
		public static string FilePath { get { return Path.Combine(Folder, "PlayerPrefs.txt"); } }

		static Dictionary<string, object> Store {
			get {
				if (prefs != null && loadedFrom == FilePath) return prefs;
				prefs = new Dictionary<string, object>();
				loadedFrom = FilePath;
				if (File.Exists(FilePath)) {
					foreach (string line in File.ReadAllLines(FilePath)) {
						string[] p = line.Split(' ');
						if (p.Length != 3) continue;
						string v = Uri.UnescapeDataString(p[2]);
						CultureInfo ci = CultureInfo.InvariantCulture;
						prefs[Uri.UnescapeDataString(p[1])] = p[0] == "i" ? int.Parse(v, ci) : p[0] == "f" ? float.Parse(v, ci) : p[0] == "b" ? bool.Parse(v) : (object)v;
					}
				}
				return prefs;
			}
		}

		public static void Flush()
		{
			var sb = new StringBuilder();
			foreach (var kv in Store) {
				object v = kv.Value;
				string type = v is int ? "i" : v is float ? "f" : v is bool ? "b" : "s";
				string text = v is float ? ((float)v).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(v, CultureInfo.InvariantCulture);
				sb.Append(type).Append(' ').Append(Uri.EscapeDataString(kv.Key)).Append(' ').Append(Uri.EscapeDataString(text)).Append('\n');
			}
			Directory.CreateDirectory(Folder);
			File.WriteAllText(FilePath, sb.ToString());
		}

		public static bool HasKey(string key) { return Store.ContainsKey(key); }
		public static void DeleteAll() { Store.Clear(); }

		static T Get<T>(string key, T defaultValue) { object v; return Store.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static bool GetBool(string key, bool defaultValue = false) { return Get(key, defaultValue); }

		public static void SetString(string key, string value) { Store[key] = value ?? ""; }
		public static void SetInt(string key, int value) { Store[key] = value; }
		public static void SetFloat(string key, float value) { Store[key] = value; }
		public static void SetBool(string key, bool value) { Store[key] = value; }
	}
}
