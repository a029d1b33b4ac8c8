// Stand-in for Unity's runtime services: Time, Input/KeyCode, Application, Screen, Debug (to stdout), PlayerPrefs (kept in a file).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	// Game time is the loop's time: the host's steps, no scaling.
	public static class Time
	{
		static double s_Time;
		public static float time => (float)s_Time;
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime => deltaTime;
		public static int frameCount { get; private set; }

		internal static void Advance(float dt)
		{
			frameCount++;
			deltaTime = dt;
			s_Time += dt;
		}
		internal static void Reset()
		{
			s_Time = 0;
			deltaTime = 0;
			frameCount = 0;
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
	}

	// Keys come from the host (PlayerLoop.PressKey): down during the next frame only.
	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) => PlayerLoop.s_KeysDown.Contains(key);
		/// <summary>
		/// Unity tracks the real pointer; here the position stays at the screen centre until the
		/// host sets it.
		/// </summary>
		public static Vector3 mousePosition { get; internal set; } = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
	}

	public static class Application
	{
		/// <summary>
		/// A fixed string; Unity returns the version set in the player settings.
		/// </summary>
		public static string version => "1.0.0";
		public static int targetFrameRate { get; set; } = -1;
		// The save folder: env GAME_SAVE_DIR, default "save" under the current directory.
		public static string persistentDataPath
		{
			get
			{
				string dir = Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_SAVE_DIR") ?? "save");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
		public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed portrait size; Unity reports the real screen or window size.
		/// </summary>
		public static int width => 1080;
		public static int height => 1920;
		/// <summary>
		/// Only stored: unlike Unity, setting it does not keep the device screen awake.
		/// </summary>
		public static int sleepTimeout { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void Log(object message, Object context) => Console.WriteLine(message + " " + context?.name);
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
		public static void LogException(Exception e) => Console.WriteLine("Exception: " + e);
	}

	// Kept in <save>/PlayerPrefs.txt, one "key<TAB>type<TAB>value" line each, written on every change.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_Values;
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
		static Dictionary<string, object> Values { get { if (s_Values == null) Load(); return s_Values; } }

		internal static void Load()
		{
			s_Values = new Dictionary<string, object>();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				string key = Unescape(p[0]), v = Unescape(p[2]);
				s_Values[key] = p[1] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
					: p[1] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
			}
		}
		public static void Save()
		{
			var sb = new StringBuilder();
			foreach (var kv in Values)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(Escape(kv.Key)).Append('\t').Append(type).Append('\t').Append(Escape(v)).Append('\n');
			}
			File.WriteAllText(FilePath, sb.ToString());
		}
		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}
		static void Set(string key, object v) { Values[key] = v; Save(); }
		static T Get<T>(string key, T def) => Values.TryGetValue(key, out object v) && v is T t ? t : def;

		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static void SetInt(string key, int value) => Set(key, value);
		public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
		public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
	}
}
