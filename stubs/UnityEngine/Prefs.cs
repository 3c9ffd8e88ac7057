// Stand-in for the Unity engine: PlayerPrefs (in memory, saved to a file), Resources, SystemInfo.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();
		static string file { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }
		// Like Unity, what is set is written when the application ends.
		static PlayerPrefs() { Load(); AppDomain.CurrentDomain.ProcessExit += (s, e) => Save(); }

		public static int GetInt(string key, int def = 0) { return values.TryGetValue(key, out var v) && v is int i ? i : def; }
		public static string GetString(string key, string def = "") { return values.TryGetValue(key, out var v) && v is string s ? s : def; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }

		public static void Save()
		{
			File.WriteAllLines(file, values.Select(kv => (kv.Value is int ? "i" : "s") + "\t" + Uri.EscapeDataString(kv.Key) + "\t"
				+ Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
		}

		internal static void Load()
		{
			values.Clear();
			if (!File.Exists(file)) return;
			foreach (var line in File.ReadAllLines(file))
			{
				var p = line.Split('\t');
				if (p.Length < 3) continue;
				var v = Uri.UnescapeDataString(p[2]);
				values[Uri.UnescapeDataString(p[1])] = p[0] == "i" ? int.Parse(v) : (object)v;
			}
		}
	}

	public static class Resources
	{
		static Dictionary<string, Object> assets = new Dictionary<string, Object>();
		public static void Register(string path, Object asset) { assets[path] = asset; }
		internal static void Reset() { assets.Clear(); }

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type type)
		{
			if (assets.TryGetValue(path, out var a) && a && type.IsInstanceOfType(a)) return a;
			// An unregistered path still yields a blank Sprite, Texture2D or AudioClip named after
			// the path, where Unity returns null when nothing is at that path.
			Object blank = type == typeof(Sprite) ? new Sprite() : type == typeof(Texture2D) || type == typeof(Texture) ? new Texture2D(8, 8) : type == typeof(AudioClip) ? new AudioClip() : null;
			if (blank == null) return null;
			blank.name = path;
			return assets[path] = blank;
		}
	}

	public enum DeviceType { Handheld, Desktop }

	public static class SystemInfo
	{
		public static DeviceType deviceType { get { return Application.isMobilePlatform ? DeviceType.Handheld : DeviceType.Desktop; } }
	}
}
