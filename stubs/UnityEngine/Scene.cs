// Stand-in for the Unity engine: the scene, the frame loop, script lifecycle and level loading.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	internal static class Scene
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> doomed = new List<Object>();
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
		internal static Dictionary<string, Action> levels = new Dictionary<string, Action>();
		internal static bool inFrame, loading;
		internal static string pendingLevel;
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		// The method of that name on the script's class or its bases, public or not.
		internal static MethodInfo Method(Type type, string name, bool oneParam)
		{
			string key = type.FullName + ":" + name + oneParam;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && (m.GetParameters().Length == 0 || (oneParam && m.GetParameters().Length == 1))) { found = m; break; }
			return methods[key] = found;
		}

		internal static object Invoke(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
		}

		static void Call(MonoBehaviour b, string name)
		{
			MethodInfo m = Method(b.GetType(), name, false);
			if (m == null) return;
			object r = Invoke(b, m, null);
			if (r is System.Collections.IEnumerator && !b.destroyed) b.Begin((System.Collections.IEnumerator)r, null);
		}

		// The object and everything under it, parents first.
		internal static List<GameObject> Tree(GameObject root)
		{
			List<GameObject> list = new List<GameObject>();
			list.Add(root);
			for (int i = 0; i < list.Count; i++)
				foreach (Transform k in list[i].transform.kids) list.Add(k.gameObject);
			return list;
		}

		// Depth first, the object's own components first; inactive objects only if asked.
		internal static T[] Collect<T>(GameObject root, bool includeInactive, bool selfOnly)
		{
			List<T> found = new List<T>();
			CollectInto(root, includeInactive, selfOnly, found);
			return found.ToArray();
		}
		static void CollectInto<T>(GameObject g, bool includeInactive, bool selfOnly, List<T> found)
		{
			if (!includeInactive && !g.selfActive) return;
			foreach (Component c in g.comps) if (c is T) found.Add((T)(object)c);
			if (selfOnly) return;
			foreach (Transform k in g.transform.kids) CollectInto(k.gameObject, includeInactive, false, found);
		}

		static bool Live(GameObject g) { return !g.asset && !g.destroyed && g.activeInHierarchy; }

		// Brings the scripts of the tree up to its state: Awake once live, OnEnable/OnDisable on change.
		internal static void Wake(GameObject root)
		{
			foreach (GameObject g in Tree(root))
				foreach (Component c in g.comps.ToArray())
					if (c is MonoBehaviour) Wake(g, (MonoBehaviour)c);
		}
		internal static void Wake(GameObject g, MonoBehaviour b)
		{
			if (b.destroyed || g.destroyed) return;
			bool live = Live(g);
			if (live && !b.awoken) { b.awoken = true; Call(b, "Awake"); }
			live = Live(g) && !b.destroyed;
			bool want = live && b.on;
			if (want != b.onEnabled)
			{
				b.onEnabled = want;
				Call(b, want ? "OnEnable" : "OnDisable");
			}
			if (!live) b.routines.Clear();
		}

		internal static void SetAsset(GameObject root, bool asset)
		{
			foreach (GameObject g in Tree(root))
			{
				if (g.asset == asset) continue;
				g.asset = asset;
				if (asset) objects.Remove(g); else objects.Add(g);
			}
		}

		internal static void Kill(Object obj)
		{
			if (obj.destroyed) return;
			GameObject g = obj as GameObject;
			if (g != null)
			{
				List<GameObject> tree = Tree(g);
				foreach (GameObject t in tree)
					foreach (Component c in t.comps.ToArray()) KillComponent(c);
				foreach (GameObject t in tree) { t.destroyed = true; objects.Remove(t); }
				Transform p = g.transform.par;
				if (p != null) p.kids.Remove(g.transform);
				g.transform.par = null;
				return;
			}
			if (obj is Transform) return;
			if (obj is Component)
			{
				KillComponent((Component)obj);
				((Component)obj).go.comps.Remove((Component)obj);
				return;
			}
			obj.destroyed = true;
		}

		static void KillComponent(Component c)
		{
			if (c.destroyed) return;
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
			{
				if (b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
				if (b.awoken) Call(b, "OnDestroy");
				b.routines.Clear();
				b.invokes.Clear();
			}
			c.destroyed = true;
		}

		static List<MonoBehaviour> Scripts()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject g in objects)
				if (Live(g))
					foreach (Component c in g.comps) if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			return list;
		}

		static void Phase(List<MonoBehaviour> scripts, string name)
		{
			foreach (MonoBehaviour b in scripts)
			{
				if (b.destroyed || !b.on || !Live(b.go)) continue;
				if (!b.started) { b.started = true; Call(b, "Start"); if (b.destroyed || !b.on || !Live(b.go)) continue; }
				if (name != null) Call(b, name);
			}
		}

		// One frame: Start, FixedUpdate and physics, Update, Invoke timers and coroutines, LateUpdate,
		// then the deferred destroys and level load.
		internal static void Step(float seconds)
		{
			Time.Advance(seconds);
			inFrame = true;
			try
			{
				Input.BeginFrame();
				AndroidJavaObject.Deliver();
				List<MonoBehaviour> scripts = Scripts();
				Phase(scripts, null);
				// FixedUpdate runs at most once per frame here and is skipped while timeScale is
				// zero or less, unlike Unity, which runs it zero or more times per frame on its
				// fixed timestep.
				if (Time.timeScale > 0f) Phase(scripts, "FixedUpdate");
				foreach (GameObject g in objects.ToArray())
				{
					Rigidbody r = Live(g) ? g.GetComponent<Rigidbody>() : null;
					// The physics step here only moves non-kinematic bodies by velocity times
					// deltaTime, with no gravity, forces or collisions, unlike Unity's physics
					// engine, which also raises trigger and collision callbacks.
					if (r != null && !r.isKinematic) g.transform.position += r.velocity * Time.deltaTime;
				}
				Phase(scripts, "Update");
				foreach (MonoBehaviour b in scripts)
					if (!b.destroyed && Live(b.go)) b.RunTimers();
				Phase(scripts, "LateUpdate");
			}
			finally
			{
				inFrame = false;
				Input.EndFrame();
			}
			while (doomed.Count > 0)
			{
				Object o = doomed[0];
				doomed.RemoveAt(0);
				Kill(o);
			}
			if (pendingLevel != null) LoadLevel(pendingLevel);
		}

		// Clears the scene and runs the level's builder (at the end of the frame if asked during one).
		internal static void LoadLevel(string name)
		{
			pendingLevel = name;
			if (inFrame || loading) return;
			loading = true;
			try
			{
				while (pendingLevel != null)
				{
					string level = pendingLevel;
					pendingLevel = null;
					foreach (GameObject g in objects.ToArray())
						if (g.transform.par == null) Kill(g);
					doomed.Clear();
					Application.loadedLevelName = level;
					Action build;
					if (levels.TryGetValue(level, out build)) build();
					else Debug.LogError("Level '" + level + "' has no builder");
				}
			}
			finally { loading = false; }
		}

		internal static void Reset()
		{
			foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.comps) c.destroyed = true; }
			objects.Clear();
			doomed.Clear();
			assets.Clear();
			levels.Clear();
			inFrame = loading = false;
			pendingLevel = null;
		}
	}
}
