// Stand-in for the Unity engine: the host's side (not part of Unity). Tests and the example drive
// the engine with these calls: frames, keys, assets, levels, the phone's answers, and a reset.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static List<DeviceCall> Calls = new List<DeviceCall>();
		public static bool QuitCalled;
		public static bool Verbose;

		// One frame of that many seconds (unscaled).
		public static void Step(float seconds = 0.02f) { Scene.Step(seconds); }

		// Frames of step seconds until that much unscaled time has passed.
		public static void Run(float seconds, float step = 0.02f)
		{
			for (float t = 0f; t < seconds - step * 0.001f; t += step) Step(step);
		}

		// Input.GetKeyUp(key) answers true during the next frame only.
		public static void PressKey(KeyCode key) { Input.pressed.Add(key); }

		// Input.acceleration: the phone held at that tilt.
		public static void Tilt(Vector3 acceleration) { Input.acceleration = acceleration; }

		// A new asset root object named after the path's last part, for Resources.Load(path).
		public static GameObject Prefab(string path)
		{
			GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1), true);
			Scene.assets[path] = go;
			return go;
		}

		// Turns a built scene object (and all under it) into the asset under that path.
		public static GameObject MakePrefab(string path, GameObject go)
		{
			go.transform.parent = null;
			Scene.SetAsset(go, true);
			Scene.Wake(go);
			Scene.assets[path] = go;
			return go;
		}

		// Any other asset (an AudioClip, a Material...) for Resources.Load(path).
		public static void AddAsset(string path, Object asset) { Scene.assets[path] = asset; }

		// The builder that Application.LoadLevel(name) runs after clearing the scene.
		public static void AddScene(string name, Action builder) { Scene.levels[name] = builder; }

		// The answer of the phone's Call<T>(method).
		public static void SetDevice(string method, object value) { AndroidJavaObject.values[method] = value; }

		// The answer of UMeng_GetConfigParams(key).
		public static void SetConfigParam(string key, string value) { AndroidJavaObject.configParams[key] = value; }

		// Payments answer "success" instead of "fail".
		public static void SetPaying(bool pay) { AndroidJavaObject.paying = pay; }

		// The arguments of every recorded call of that method, in order.
		public static List<object[]> CallsOf(string method)
		{
			List<object[]> found = new List<object[]>();
			foreach (DeviceCall c in Calls) if (c.method == method) found.Add(c.args);
			return found;
		}

		// Forgets everything (without running any script): scene, assets, levels, prefs, time,
		// keys, device answers, recorded calls, pay mode and the quit flag. Verbose is kept.
		public static void Reset()
		{
			Scene.Reset();
			PlayerPrefs.prefs.Clear();
			Time.Reset();
			Input.pressed.Clear();
			Input.EndFrame();
			Input.acceleration = Vector3.zero;
			Application.Reset();
			QualitySettings.Reset();
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			AndroidJavaObject.values.Clear();
			AndroidJavaObject.configParams.Clear();
			AndroidJavaObject.payments.Clear();
			AndroidJavaObject.paying = false;
			Calls.Clear();
			QuitCalled = false;
		}
	}
}
