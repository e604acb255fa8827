// Stand-in for the Unity engine: Time, Input, Application, Resources, PlayerPrefs, Debug, Screen,
// QualitySettings, LayerMask, Physics and Gizmos.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		static float scale = 1f;
		static double clock, realClock;	// summed in double so that 0.02 steps add up exactly enough

		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale
		{
			get { return scale; }
			set { if (value < 0f) throw new ArgumentException("timeScale is negative"); scale = value; }
		}

		internal static void Advance(float seconds)
		{
			frameCount++;
			deltaTime = seconds * scale;
			time = (float)(clock += deltaTime);
			realtimeSinceStartup = (float)(realClock += seconds);
		}

		internal static void Reset()
		{
			scale = 1f;
			deltaTime = time = realtimeSinceStartup = 0f;
			clock = realClock = 0;
			frameCount = 0;
		}
	}

	public enum KeyCode { None = 0, Escape = 27 }

	public static class Input
	{
		internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		static HashSet<KeyCode> released = new HashSet<KeyCode>();

		// True during the frame after the host pressed that key.
		public static bool GetKeyUp(KeyCode key) { return released.Contains(key); }

		// The phone's tilt (gravity in g along its axes), as the host set it.
		public static Vector3 acceleration { get; internal set; }

		internal static void BeginFrame()
		{
			released = new HashSet<KeyCode>(pressed);
			pressed.Clear();
		}
		internal static void EndFrame() { released.Clear(); }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>
		/// Always false in this stub, unlike Unity, which answers true when the game runs inside
		/// the Editor.
		/// </summary>
		public static bool isEditor { get { return false; } }

		public static void LoadLevel(string name) { Scene.LoadLevel(name); }
		public static void Quit() { EngineHost.QuitCalled = true; }

		internal static void Reset()
		{
			loadedLevelName = "";
			targetFrameRate = -1;
		}
	}

	public static class Resources
	{
		// The asset the host registered under that path, or null.
		public static Object Load(string path)
		{
			Object o;
			return Scene.assets.TryGetValue(path, out o) && o ? o : null;
		}
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o = Load(path);
			return o != null && systemTypeInstance.IsInstanceOfType(o) ? o : null;
		}
		/// <summary>
		/// Does nothing in this stub, where Unity frees the assets that nothing refers to any
		/// longer.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Kept in memory only here, so prefs end with the process; Unity stores them on the
		/// device.
		/// </summary>
		internal static Dictionary<string, object> prefs = new Dictionary<string, object>();

		static T Get<T>(string key, T defaultValue)
		{
			object v;
			return prefs.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}

		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static void SetString(string key, string value) { prefs[key] = value ?? ""; }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { prefs.Remove(key); }
	}

	// Written to the console only when EngineHost.Verbose is on.
	public static class Debug
	{
		public static void Log(object message) { Write("", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		static void Write(string kind, object message) { if (EngineHost.Verbose) Console.WriteLine(kind + message); }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		/// <summary>
		/// Only stored in this stub; in Unity the value decides when the device's screen may dim.
		/// </summary>
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class QualitySettings
	{
		static int level;
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index) { level = Math.Max(0, index); }
		internal static void Reset() { level = 0; }
	}

	public struct LayerMask
	{
		/// <summary>
		/// A fixed table in this stub, where Unity takes the layer names from the project's
		/// settings.
		/// </summary>
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "", "", "", "Road" };

		// The layer number of that name, -1 if there is none.
		public static int NameToLayer(string layerName)
		{
			return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName);
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
	}

	public static class Physics
	{
		// There are no colliders to hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			return false;
		}
	}

	public static class Gizmos
	{
		public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
	}
}
