// Stand-in for the Unity engine: GameObject (components, activation, finding, SendMessage).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> comps = new List<Component>();
		internal bool asset;			// part of a prefab/asset: not in the scene, scripts never run
		internal bool selfActive = true;
		Transform tr;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			this.asset = asset;
			tr = new Transform();
			Attach(tr);
			if (!asset) Scene.objects.Add(this);
		}

		public Transform transform { get { return tr; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy
		{
			get { return selfActive && (tr.par == null || tr.par.gameObject.activeInHierarchy); }
		}
		// Unity 4's old flag: reads the hierarchy state, writes like SetActive.
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (selfActive == value) return;
			selfActive = value;
			Scene.Wake(this);
		}

		public void SetActiveRecursively(bool state)
		{
			foreach (GameObject g in Scene.Tree(this)) g.selfActive = state;
			Scene.Wake(this);
		}

		internal void Attach(Component c)
		{
			c.go = this;
			comps.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type need in r.types)
					if (need != null && GetComponent(need) == null) AddComponent(need);
			Component c = (Component)Activator.CreateInstance(type);
			Attach(c);
			if (c is MonoBehaviour) Scene.Wake(this, (MonoBehaviour)c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in comps) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() { return Scene.Collect<T>(this, true, true); }

		public T GetComponentInChildren<T>()
		{
			T[] all = Scene.Collect<T>(this, false, false);
			return all.Length > 0 ? all[0] : default(T);
		}
		// Active objects only (the root included), depth first.
		public T[] GetComponentsInChildren<T>() { return Scene.Collect<T>(this, false, false); }
		public Component[] GetComponentsInChildren(Type type)
		{
			List<Component> found = new List<Component>();
			foreach (Component c in Scene.Collect<Component>(this, false, false))
				if (type.IsInstanceOfType(c)) found.Add(c);
			return found.ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		// Calls the method of that name (public or not, no parameter or one) on every script of an active object.
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy)
			{
				foreach (Component c in comps.ToArray())
				{
					MethodInfo m = Scene.Method(c.GetType(), methodName, true);
					if (!(c is MonoBehaviour) || m == null) continue;
					received = true;
					ParameterInfo[] ps = m.GetParameters();
					object arg = value;
					if (ps.Length == 1 && arg == null && ps[0].ParameterType.IsValueType) arg = Activator.CreateInstance(ps[0].ParameterType);
					Scene.Invoke(c, m, ps.Length == 0 ? null : new object[] { arg });
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// Active scene objects only, as in Unity.
		public static GameObject Find(string name)
		{
			// Compares whole names only in this stub; Unity's Find also takes a path such as
			// parent/child.
			foreach (GameObject g in Scene.objects) if (g.name == name && g.activeInHierarchy) return g;
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that is not defined gives an empty array in this stub, where Unity throws.
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject g in Scene.objects) if (g.tag == tag && g.activeInHierarchy) found.Add(g);
			return found.ToArray();
		}
	}
}
