// Stand-in for Unity's engine API (UnityEngine): prefs, resources, logging, WWW, enums and attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine {
	// Kept in memory, and in the host's Engine.PrefsFile when it names one: read then, written by Save.
	public static class PlayerPrefs {
		static Dictionary<string, object> prefs = new Dictionary<string, object>();
		internal static string file;
		internal static void Reset() { prefs.Clear(); file = null; }
		// Each type in its own map, so an int and a float come back as they were set.
		class Saved { public Dictionary<string, int> ints { get; set; } public Dictionary<string, float> floats { get; set; } public Dictionary<string, string> strings { get; set; } }
		static Dictionary<string, T> Of<T>() { return prefs.Where(p => p.Value is T).ToDictionary(p => p.Key, p => (T)p.Value); }
		internal static void Read(string path) {
			file = path;
			if (path == null || !File.Exists(path)) return;
			Saved s = JsonSerializer.Deserialize<Saved>(File.ReadAllText(path));
			foreach (var p in s.ints) prefs[p.Key] = p.Value;
			foreach (var p in s.floats) prefs[p.Key] = p.Value;
			foreach (var p in s.strings) prefs[p.Key] = p.Value;
		}
		static T Get<T>(string key, T defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void Save() {
			if (file != null) File.WriteAllText(file, JsonSerializer.Serialize(new Saved { ints = Of<int>(), floats = Of<float>(), strings = Of<string>() }));
		}
	}

	// What the host put in Engine.Assets, else a blank placeholder named by its path.
	public static class Resources {
		static Dictionary<string, Sprite[]> sheets = new Dictionary<string, Sprite[]>();
		internal static void Reset() { sheets.Clear(); }

		public static T Load<T>(string path) where T : Object {
			Object asset;
			if (Engine.Assets.TryGetValue(path, out asset) && asset is T) return (T)asset;
			Type t = typeof(T);
			Object blank = t == typeof(Texture) || t == typeof(Texture2D) ? new Texture2D(32, 32) : t == typeof(Sprite) ? new Sprite()
				: t == typeof(AudioClip) ? new AudioClip() : t == typeof(GUISkin) ? (Object)new GUISkin() : null;
			if (blank != null) blank.name = path;
			return blank as T;
		}
		public static Object Load(string path) { return Load<Object>(path); }

		// Only sprite sheets: 256 blank 32 by 32 sprites named path_0 ..., the same array for the same path.
		public static T[] LoadAll<T>(string path) where T : Object {
			if (typeof(T) != typeof(Sprite)) return new T[0];
			Sprite[] sheet;
			if (!sheets.TryGetValue(path, out sheet)) {
				sheets[path] = sheet = new Sprite[256];
				for (int i = 0; i < sheet.Length; i++) sheet[i] = new Sprite { name = path + "_" + i };
			}
			return (T[])(object)sheet;
		}
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine(message); }
	}

	// No network I/O: done at once, with an error and a blank texture.
	public class WWW {
		public string url, error = "no network", text = "";
		public bool isDone = true;
		public Texture2D texture;
		public WWW(string url) { this.url = url; texture = new Texture2D(32, 32) { name = url }; }
	}

	public enum KeyCode { None = 0, Escape = 27, Space = 32, RightArrow = 275 }
	public enum TextAlignment { Left, Center, Right }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
}
