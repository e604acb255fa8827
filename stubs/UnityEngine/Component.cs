// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (coroutines, Invoke).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go == null ? null : go.transform; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
		public Component[] GetComponentsInChildren(Type type) { return go.GetComponentsInChildren(type); }

		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		internal bool on = true;

		public bool enabled
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				if (this is MonoBehaviour && go != null) Scene.Wake(go, (MonoBehaviour)this);
			}
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal string method;
		internal float wakeAt;
		internal Coroutine waitFor;
		internal int frame = -1;
		internal bool done;

		// Runs until the next yield; a nested IEnumerator runs inside this one.
		internal void Advance()
		{
			frame = Time.frameCount;
			while (!done)
			{
				if (stack.Count == 0) { done = true; return; }
				IEnumerator e = stack.Peek();
				if (!e.MoveNext()) { stack.Pop(); continue; }
				object y = e.Current;
				if (y is IEnumerator) { stack.Push((IEnumerator)y); continue; }
				if (y is WaitForSeconds) wakeAt = Time.time + ((WaitForSeconds)y).seconds;
				else if (y is Coroutine) waitFor = (Coroutine)y;
				// Any other yielded value only waits for a later frame in this stub, while Unity
				// resumes WaitForEndOfFrame within the same frame.
				return;
			}
		}

		internal bool Ready()
		{
			if (waitFor != null) { if (!waitFor.done) return false; waitFor = null; }
			return Time.time + 1e-5f >= wakeAt && frame != Time.frameCount;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, onEnabled;
		internal List<Coroutine> routines = new List<Coroutine>();
		internal List<KeyValuePair<string, float>> invokes = new List<KeyValuePair<string, float>>();

		public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }
		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Scene.Method(GetType(), methodName, false);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Begin((IEnumerator)Scene.Invoke(this, m, null), methodName);
		}

		internal Coroutine Begin(IEnumerator routine, string methodName)
		{
			Coroutine co = new Coroutine();
			co.method = methodName;
			co.stack.Push(routine);
			routines.Add(co);
			co.Advance();
			if (co.done) routines.Remove(co);
			return co;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in routines.ToArray()) if (co.method == methodName) Stop(co);
		}
		public void StopAllCoroutines() { foreach (Coroutine co in routines.ToArray()) Stop(co); }
		void Stop(Coroutine co) { co.done = true; routines.Remove(co); }

		// Calls the method after that many seconds of game (scaled) time.
		public void Invoke(string methodName, float time)
		{
			invokes.Add(new KeyValuePair<string, float>(methodName, Time.time + time));
		}

		internal void RunTimers()
		{
			foreach (KeyValuePair<string, float> p in invokes.ToArray())
			{
				if (p.Value > Time.time + 1e-5f || !invokes.Remove(p)) continue;
				MethodInfo m = Scene.Method(GetType(), p.Key, false);
				// A missing method is skipped silently in this stub, while Unity logs an error for
				// an Invoke it cannot call.
				if (m != null) Scene.Invoke(this, m, null);
				if (destroyed || !go.activeInHierarchy) return;
			}
			foreach (Coroutine co in routines.ToArray())
			{
				if (co.done || !co.Ready()) continue;
				co.Advance();
				if (co.done) routines.Remove(co);
				if (destroyed || !go.activeInHierarchy) return;
			}
		}
	}
}
