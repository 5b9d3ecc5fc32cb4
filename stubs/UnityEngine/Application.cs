// Stand-in for Unity (UnityEngine): Time, Screen, Application, Handheld, Debug, Resources, TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now, real;
		internal static float delta;
		internal static int frames;
		public static float time { get { return (float)now; } }
		public static float deltaTime { get { return delta; } }
		public static float timeScale { get; set; } = 1;
		public static float fixedDeltaTime { get; set; } = 0.02f;
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1920;
		public static int height { get; internal set; } = 1080;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1, SystemSetting = -2;
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static SystemLanguage systemLanguage { get { return Host.SystemLanguage; } }
		public static string persistentDataPath { get { return Directory.CreateDirectory(Host.PersistentDataPath).FullName; } }
		// Takes effect at the end of the frame (at once when the host calls it outside frames).
		public static void LoadLevel(string name) { Host.LoadLevel(name); }
		/// <summary>
		/// Only records the address in Host.OpenedURLs; unlike Unity, nothing opens in a browser.
		/// </summary>
		public static void OpenURL(string url) { Host.OpenedURLs.Add(url); }
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, Unknown
	}

	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			// No movie plays here: the path is only added to Host.Movies and the call always
			// returns true, whereas Unity plays the file full screen on a handheld device.
			Host.Movies.Add(path);
			return true;
		}
	}

	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

	public static class Debug
	{
		/// <summary>
		/// All four write to standard error with a text prefix, not to the Unity console.
		/// </summary>
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
	}

	// Assets the host registered in code first, then text files under Host.ResourcesRoot (as TextAssets).
	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type type) { return Find(path, type, false).FirstOrDefault(); }
		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static Object[] LoadAll(string path, Type type) { return Find(path, type, true).ToArray(); }
		public static T[] LoadAll<T>(string path) where T : Object { return Find(path, typeof(T), true).Cast<T>().ToArray(); }

		// A folder's assets include its subfolders', as in Unity.
		static List<Object> Find(string path, Type type, bool all)
		{
			path = path.Trim('/');
			var found = Host.assets.Where(a => type.IsInstanceOfType(a.Value) && (all ? path == "" || a.Key.StartsWith(path + "/") : a.Key == path)).Select(a => a.Value).ToList();
			if (Host.ResourcesRoot == null || !type.IsAssignableFrom(typeof(TextAsset))) return found;
			string full = Path.Combine(Host.ResourcesRoot, path), dir = all ? full : Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return found;
			var files = all ? Directory.GetFiles(dir, "*", SearchOption.AllDirectories) : Directory.GetFiles(dir, Path.GetFileName(full) + ".*");
			found.AddRange(files.Where(f => !f.EndsWith(".meta")).OrderBy(f => f, StringComparer.Ordinal).Select(Host.Text));
			return found;
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; }
	}
}
