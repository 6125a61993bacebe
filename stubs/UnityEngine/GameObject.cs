// Stand-in for the Unity engine: GameObject, Component and Behaviour (activation and lifetime).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool prefab, destroying;
		bool _activeSelf = true;

		public GameObject() : this("New Game Object") {
		}

		public GameObject(string name) {
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Host.objects.Add(this);
		}

		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		public int layer { get; set; }
		public bool activeSelf { get { return _activeSelf; } }

		// False for prefabs (Host.AddAsset) and objects being destroyed.
		public bool activeInHierarchy {
			get {
				Transform p = transform.parent;
				return _activeSelf && !prefab && !destroying && ((object)p == null || p.gameObject.activeInHierarchy);
			}
		}

		// Active flags up the parent chain, prefab or not (what GetComponentsInChildren looks at).
		bool activeChain {
			get {
				Transform p = transform.parent;
				return _activeSelf && ((object)p == null || p.gameObject.activeChain);
			}
		}

		public void SetActive(bool value) {
			if (_activeSelf == value) return;
			_activeSelf = value;
			Refresh(this);
		}

		internal void SetActiveRaw(bool value) { _activeSelf = value; }

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		// Awake and OnEnable run at once when the object is active.
		public Component AddComponent(Type componentType) {
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Cloner.FillSerialized(c);
			Attach(c);
			c.Refresh();
			return c;
		}

		internal void Attach(Component c) {
			c.gameObject = this;
			components.Add(c);
		}

		public T GetComponent<T>() {
			foreach (Component c in components)
				if (c is T found) return found;
			return default(T);
		}

		public Component GetComponent(Type type) {
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponentInChildren<T>() {
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			List<T> found = new List<T>();
			Collect(found, includeInactive);
			return found.ToArray();
		}

		void Collect<T>(List<T> found, bool includeInactive) {
			if (!includeInactive && !activeChain) return;
			foreach (Component c in components)
				if (c is T each) found.Add(each);
			foreach (Transform child in transform.children)
				child.gameObject.Collect(found, includeInactive);
		}

		// Brings every component of the tree in line with its activation (Awake, OnEnable, OnDisable).
		internal static void Refresh(GameObject go) {
			foreach (Component c in go.components.ToArray())
				if (!c.destroyed) c.Refresh();
			foreach (Transform child in go.transform.children.ToArray())
				Refresh(child.gameObject);
		}

		internal void DestroyTree() {
			if (destroyed) return;
			destroying = true;
			Refresh(this);
			Finish(this);
			Transform p = transform.parent;
			if ((object)p != null) p.children.Remove(transform);
			transform.Attach(null);
		}

		static void Finish(GameObject go) {
			foreach (Component c in go.components.ToArray())
				c.DestroyComponent();
			foreach (Transform child in go.transform.children.ToArray())
				Finish(child.gameObject);
			go.destroyed = true;
			Host.objects.Remove(go);
		}
	}

	public class Component : Object {
		internal bool removing;

		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }

		// Called whenever the activation of the object or the component may have changed.
		internal virtual void Refresh() {
		}

		// Called once per frame for engine components (audio, particles).
		internal virtual void Tick() {
		}

		// OnDisable when running, then OnDestroy when Awake ran.
		internal void DestroyComponent() {
			if (removing) return;
			removing = true;
			Refresh();
			MonoBehaviour mb = this as MonoBehaviour;
			if ((object)mb != null && mb.awoken) mb.Send("OnDestroy");
			destroyed = true;
			gameObject.components.Remove(this);
		}
	}

	public class Behaviour : Component {
		[SerializeField] bool m_Enabled = true;
		internal bool running;

		public bool enabled {
			get { return m_Enabled; }
			set {
				if (m_Enabled == value) return;
				m_Enabled = value;
				Refresh();
			}
		}

		public bool isActiveAndEnabled { get { return running; } }

		internal bool shouldRun { get { return !removing && m_Enabled && gameObject.activeInHierarchy; } }

		internal override void Refresh() {
			if (running == shouldRun) return;
			running = !running;
			Switched(running);
		}

		// Engine behaviours react to being switched on or off.
		internal virtual void Switched(bool on) {
		}
	}
}
