// Stand-in for the Unity engine: Transform (parent chain, world and local position, rotation and scale).
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component {
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		[field: SerializeField] public Vector3 localPosition { get; set; }
		[field: SerializeField] public Quaternion localRotation { get; set; } = Quaternion.identity;
		[field: SerializeField] public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent {
			get { return _parent; }
			set { SetParent(value, true); }
		}

		// Activation follows the new parent (OnEnable / OnDisable down the tree).
		public void SetParent(Transform p, bool worldPositionStays = true) {
			if ((object)p == (object)_parent) return;
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			if ((object)_parent != null) _parent.children.Remove(this);
			Attach(p);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
				localScale = (object)p == null ? scale : Divide(scale, p.lossyScale);
			}
			GameObject.Refresh(gameObject);
		}

		// Links to a parent without keeping the world position and without messages.
		internal void Attach(Transform p) {
			_parent = p;
			if ((object)p != null) p.children.Add(this);
		}

		public Vector3 position {
			get { return (object)_parent == null ? localPosition : _parent.TransformPoint(localPosition); }
			set { localPosition = (object)_parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return (object)_parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = (object)_parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles {
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale {
			get { return (object)_parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
		}

		public int childCount { get { return children.Count; } }

		/// <summary>
		/// An index out of range throws ArgumentOutOfRangeException from the list here, while Unity
		/// throws a UnityException saying the child is out of bounds.
		/// </summary>
		public Transform GetChild(int index) { return children[index]; }

		// A child by name, or by a path of names ("a/b").
		public Transform Find(string name) {
			Transform t = this;
			foreach (string part in name.Split('/')) {
				t = t.children.Find(c => c.name == part);
				if ((object)t == null) return null;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		public Transform root {
			get {
				Transform t = this;
				while ((object)t._parent != null) t = t._parent;
				return t;
			}
		}

		public void Rotate(Vector3 eulerAngles) {
			localRotation = localRotation * Quaternion.Euler(eulerAngles);
		}

		public Vector3 TransformPoint(Vector3 position) {
			Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, position);
			return (object)_parent == null ? p : _parent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 position) {
			Vector3 p = (object)_parent == null ? position : _parent.InverseTransformPoint(position);
			return Divide(Quaternion.Inverse(localRotation) * (p - localPosition), localScale);
		}

		static Vector3 Divide(Vector3 a, Vector3 b) {
			return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
		}
	}
}
