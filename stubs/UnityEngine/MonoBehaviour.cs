// Stand-in for the Unity engine: MonoBehaviour (messages found by name, coroutine API).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		internal readonly List<Coroutine> routines = new List<Coroutine>();

		// Awake on first activation, then OnEnable / OnDisable as the component starts or stops running.
		// Coroutines stop when the object is deactivated or the component removed.
		internal override void Refresh() {
			if (!awoken && !removing && gameObject.activeInHierarchy) {
				awoken = true;
				Send("Awake");
			}
			bool run = awoken && shouldRun;
			if (run && !running) {
				running = true;
				Send("OnEnable");
			}
			else if (!run && running) {
				running = false;
				Send("OnDisable");
			}
			if (removing || !gameObject.activeInHierarchy) StopAllCoroutines();
		}

		internal object Send(string message) {
			MethodInfo m = Messages.Find(GetType(), message);
			return m == null ? null : m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		// Runs the routine at once up to its first yield.
		public Coroutine StartCoroutine(IEnumerator routine) {
			return Begin(routine, null);
		}

		public Coroutine StartCoroutine(string methodName) {
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value) {
			MethodInfo m = Messages.FindRoutine(GetType(), methodName);
			if (m == null) {
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
			return Begin((IEnumerator)m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null), methodName);
		}

		Coroutine Begin(IEnumerator routine, string methodName) {
			if (!gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine, methodName);
			routines.Add(c);
			Host.routines.Add(c);
			c.Step();
			return c;
		}

		public void StopCoroutine(string methodName) {
			foreach (Coroutine c in routines.ToArray())
				if (c.methodName == methodName) c.Kill();
		}

		public void StopCoroutine(Coroutine routine) {
			if (routine != null && routine.owner == this) routine.Kill();
		}

		public void StopAllCoroutines() {
			foreach (Coroutine c in routines.ToArray())
				c.Kill();
		}
	}

	// Message and coroutine methods looked up by name on the runtime type and its bases, whatever their access.
	static class Messages {
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo Find(Type type, string name) {
			MethodInfo m;
			if (cache.TryGetValue((type, name), out m)) return m;
			for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethod(name, Declared, null, Type.EmptyTypes, null);
			cache[(type, name)] = m;
			return m;
		}

		internal static MethodInfo FindRoutine(Type type, string name) {
			for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Declared))
					if (m.Name == name && m.ReturnType == typeof(IEnumerator) && m.GetParameters().Length <= 1) return m;
			return null;
		}
	}
}
