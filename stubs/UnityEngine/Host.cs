// Stand-in for the Unity engine: Host, the engine's own part (frame loop, scene reset, assets, input, routes).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine {
	public static class Host {
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		internal static readonly Dictionary<string, Func<string, Dictionary<string, string>, string>> routes = new Dictionary<string, Func<string, Dictionary<string, string>, string>>();
		internal static readonly List<WWW> requests = new List<WWW>();

		// One frame: input, Start, Update, coroutines, LateUpdate, end-of-frame coroutines, destroys, FixedUpdate.
		public static void Frame(float deltaTime) {
			Time.Advance(deltaTime);
			Input.NextFrame();
			WWW[] answering = requests.ToArray();
			requests.Clear();
			foreach (WWW www in answering) www.Answer();
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray())
					c.Tick();
			foreach (MonoBehaviour mb in Behaviours()) {
				if (!mb.running || mb.started) continue;
				mb.started = true;
				System.Collections.IEnumerator routine = mb.Send("Start") as System.Collections.IEnumerator;
				if (routine != null) mb.StartCoroutine(routine);
			}
			Send("Update");
			Resume(false);
			Send("LateUpdate");
			Resume(true);
			DestroyDue();
			Send("FixedUpdate");
		}

		static List<MonoBehaviour> Behaviours() {
			List<MonoBehaviour> all = new List<MonoBehaviour>();
			foreach (GameObject go in objects)
				foreach (Component c in go.components)
					if (c is MonoBehaviour) all.Add((MonoBehaviour)c);
			return all;
		}

		static void Send(string message) {
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.running && mb.started) mb.Send(message);
		}

		static void Resume(bool endOfFrame) {
			foreach (Coroutine c in routines.ToArray())
				if (endOfFrame ? !c.done && c.wait is WaitForEndOfFrame : c.ready) c.Step();
			routines.RemoveAll(c => c.done);
		}

		static void DestroyDue() {
			for (int i = destroys.FindIndex(d => d.Value <= Time.now); i >= 0; i = destroys.FindIndex(d => d.Value <= Time.now)) {
				Object obj = destroys[i].Key;
				destroys.RemoveAt(i);
				Object.DestroyImmediate(obj);
			}
		}

		// Destroys every object (OnDisable / OnDestroy, errors only logged) and forgets time, input, assets and routes.
		public static void Reset() {
			for (int pass = 0; pass < 10 && objects.Count > 0; pass++) {
				foreach (GameObject go in objects.ToArray()) {
					if (go.destroyed || (object)go.transform.parent != null) continue;
					try {
						Object.DestroyImmediate(go);
					}
					catch (Exception e) {
						Console.WriteLine("Host.Reset: " + e);
					}
				}
			}
			foreach (GameObject go in objects) go.destroyed = true;
			objects.Clear();
			foreach (Coroutine c in routines) c.done = true;
			routines.Clear();
			destroys.Clear();
			assets.Clear();
			routes.Clear();
			requests.Clear();
			Input.Reset();
			Time.Reset();
			Random.Reset();
		}

		// Sets a field (any access) as a scene file does; else a property with any setter, else its backing field.
		public static void Set(Object target, string field, object value) {
			Type type = target.GetType();
			FieldInfo f = FindField(type, field);
			if (f != null) {
				f.SetValue(target, Convert(value, f.FieldType));
				return;
			}
			for (Type t = type; t != null; t = t.BaseType) {
				PropertyInfo p = t.GetProperty(field, Declared);
				MethodInfo setter = p == null ? null : p.GetSetMethod(true);
				if (setter != null) {
					setter.Invoke(target, BindingFlags.DoNotWrapExceptions, null, new object[] { Convert(value, p.PropertyType) }, null);
					return;
				}
			}
			f = FindField(type, "<" + field + ">k__BackingField");
			if (f == null) throw new ArgumentException("No field or property '" + field + "' on " + type.FullName);
			f.SetValue(target, Convert(value, f.FieldType));
		}

		static FieldInfo FindField(Type type, string name) {
			for (Type t = type; t != null; t = t.BaseType) {
				FieldInfo f = t.GetField(name, Declared);
				if (f != null) return f;
			}
			return null;
		}

		// Numbers and enums are converted to the member's type (2 for a float field).
		static object Convert(object value, Type type) {
			if (value == null || type.IsInstanceOfType(value)) return value;
			return type.IsEnum ? Enum.ToObject(type, value) : System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}

		// Resources.Load(path) answers the asset. A GameObject becomes a prefab: out of the scene, no messages, only cloned.
		public static void AddAsset(string path, Object asset) {
			assets[path] = asset;
			GameObject go = asset as GameObject;
			if ((object)go == null) return;
			go.prefab = true;
			foreach (Behaviour b in go.GetComponentsInChildren<Behaviour>(true)) {
				b.running = false;
				if (b is MonoBehaviour) ((MonoBehaviour)b).StopAllCoroutines();
			}
			foreach (ParticleSystem ps in go.GetComponentsInChildren<ParticleSystem>(true)) ps.Stop();
		}

		// Input seen during the next Frame only.
		public static void SetTouches(params Touch[] touches) { Input.next = (Touch[])touches.Clone(); }

		public static void SetKeyDown(KeyCode key) { Input.nextKeys.Add(key); }

		// WWW requests whose url starts with urlRoot go to server(path after the root, form fields).
		public static void Route(string urlRoot, Func<string, Dictionary<string, string>, string> server) { routes[urlRoot] = server; }
	}
}
