// Stand-in for the Unity engine: Object (null semantics, Instantiate, Destroy, Find) and the serialization attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public class Object {
		string _name;
		internal bool destroyed;

		public string name {
			get { Component c = this as Component; return (object)c != null ? c.gameObject.name : _name; }
			set { Component c = this as Component; if ((object)c != null) c.gameObject.name = value; else _name = value; }
		}

		public HideFlags hideFlags { get; set; }

		// A destroyed object equals null, as in Unity.
		public static bool operator ==(Object x, Object y) {
			if ((object)x == null) return (object)y == null || y.destroyed;
			if ((object)y == null) return x.destroyed;
			return (object)x == (object)y;
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public override bool Equals(object other) {
			return (other == null || other is Object) && this == (Object)other;
		}

		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Cloner.Clone(original, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object {
			return (T)Cloner.Clone(original, null, null);
		}

		// Destroyed at the end of the frame (or t seconds later).
		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t) {
			if (obj != null) Host.destroys.Add(new KeyValuePair<Object, double>(obj, Time.now + t));
		}

		public static void DestroyImmediate(Object obj) {
			// A Transform is ignored here without any message, whereas Unity logs an error that a
			// Transform component can't be destroyed and the game object should be destroyed
			// instead.
			if (obj == null || obj is Transform) return;
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if ((object)go != null) go.DestroyTree();
			else if ((object)c != null) c.DestroyComponent();
			else obj.destroyed = true;
		}

		public static Object FindObjectOfType(Type type) {
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		// Objects of active scene GameObjects only; the array is of the asked type (`as T[]` works).
		public static Object[] FindObjectsOfType(Type type) {
			List<Object> found = new List<Object>();
			foreach (GameObject go in Host.objects) {
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c)) found.Add(c);
			}
			Object[] result = (Object[])Array.CreateInstance(type, found.Count);
			found.CopyTo(result);
			return result;
		}

		internal virtual Object CloneAsset() {
			Object copy = (Object)MemberwiseClone();
			copy.destroyed = false;
			return copy;
		}
	}

	// Copies a GameObject tree with the serialized fields of its components, as Instantiate does.
	static class Cloner {
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation) {
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject;
			if ((object)src == null && original is Component) src = ((Component)original).gameObject;
			if ((object)src == null) {
				Object copy = original.CloneAsset();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = Shell(src, null, map);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map, 0);
			root.name = src.name + "(Clone)";
			root.transform.localPosition = position ?? src.transform.position;
			root.transform.localRotation = rotation ?? src.transform.rotation;
			root.transform.localScale = src.transform.lossyScale;
			GameObject.Refresh(root);
			return map[original];
		}

		// The objects and components of the copy, without messages yet.
		static GameObject Shell(GameObject src, Transform parent, Dictionary<Object, Object> map) {
			GameObject dst = new GameObject(src.name);
			dst.SetActiveRaw(src.activeSelf);
			dst.layer = src.layer;
			dst.hideFlags = src.hideFlags;
			if ((object)parent != null) dst.transform.Attach(parent);
			map[src] = dst;
			foreach (Component c in src.components) {
				if (c is Transform) {
					map[c] = dst.transform;
					continue;
				}
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				dst.Attach(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.children)
				Shell(child.gameObject, dst.transform, map);
			return dst;
		}

		// Serialized fields: public ones without [NonSerialized], and [SerializeField] ones, on the whole hierarchy.
		static IEnumerable<FieldInfo> SerializedFields(Type type) {
			for (Type t = type; t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
						yield return f;
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth) {
			foreach (FieldInfo f in SerializedFields(src.GetType()))
				f.SetValue(dst, Copy(f.GetValue(src), map, depth));
		}

		// As the serializer does, a new component's serialized arrays and lists are empty and its
		// [Serializable] class fields hold new instances, never null.
		internal static void FillSerialized(object c, int depth = 0) {
			foreach (FieldInfo f in SerializedFields(c.GetType())) {
				Type t = f.FieldType;
				if (f.GetValue(c) != null) continue;
				if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
				else if (depth < 10 && IsSerializableClass(t)) {
					object value = NewInstance(t);
					FillSerialized(value, depth + 1);
					f.SetValue(c, value);
				}
			}
		}

		static bool IsSerializableClass(Type t) {
			return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t)
				&& !(t.Namespace ?? "").StartsWith("System", StringComparison.Ordinal);
		}

		static object NewInstance(Type t) {
			return t.GetConstructor(Fields & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
		}

		// References into the source tree point to the copies; arrays, lists and [Serializable] classes are copied.
		static object Copy(object value, Dictionary<Object, Object> map, int depth) {
			if (value == null) return null;
			Object o = value as Object;
			if ((object)o != null) {
				Object copy;
				return map.TryGetValue(o, out copy) ? copy : o;
			}
			Type t = value.GetType();
			Array a = value as Array;
			if (a != null && a.Rank == 1) {
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(Copy(a.GetValue(i), map, depth), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value) copy.Add(Copy(item, map, depth));
				return copy;
			}
			if (depth < 10 && IsSerializableClass(t)) {
				object copy = NewInstance(t);
				CopyFields(value, copy, map, depth + 1);
				return copy;
			}
			// Any other reference, such as a dictionary or an instance of a class without
			// [Serializable], is shared with the original here. Unity does not serialize such
			// fields, so its copy keeps whatever the new component's own initializers gave.
			return value;
		}
	}

	[Flags]
	public enum HideFlags {
		HideInHierarchy = 1
	}

	public sealed class SerializeField : Attribute {
	}

	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public abstract class PropertyAttribute : Attribute {
	}
}
