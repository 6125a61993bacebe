// Stand-in for the Unity engine: Camera, ParticleSystem, physics and rendering components, Material and LayerMask.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class Camera : Behaviour {
		[field: SerializeField] public float orthographicSize { get; set; } = 5f;

		// Orthographic mapping: the screen centre is the camera position, the screen height spans 2 * orthographicSize.
		public Vector3 ScreenToWorldPoint(Vector3 position) {
			float unit = 2f * orthographicSize / Screen.height;
			Vector3 local = new Vector3((position.x - Screen.width * 0.5f) * unit, (position.y - Screen.height * 0.5f) * unit, position.z);
			return transform.position + transform.rotation * local;
		}
	}

	public sealed class ParticleSystem : Component {
		float elapsed;

		// Set by a scene or test with Host.Set(ps, "duration", 2f).
		[field: SerializeField] public float duration { get; private set; } = 5f;
		[field: SerializeField] public bool loop { get; set; } = true;

		public bool isPlaying { get; private set; }

		// Plays this system and the ones under it.
		public void Play() {
			foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>()) {
				if (ps.isPlaying) continue;
				ps.isPlaying = true;
				ps.elapsed = 0f;
			}
		}

		public void Stop() {
			foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
				ps.isPlaying = false;
		}

		internal override void Refresh() {
			if (removing || !gameObject.activeInHierarchy) isPlaying = false;
		}

		internal override void Tick() {
			if (!isPlaying) return;
			elapsed += Time.deltaTime;
			if (!loop && elapsed >= duration) isPlaying = false;
		}
	}

	public class Collider : Component {
		[field: SerializeField] public bool enabled { get; set; } = true;
	}

	public sealed class BoxCollider : Collider {
	}

	// No simulation: moves are applied to the transform at once.
	public sealed class Rigidbody : Component {

		public void MovePosition(Vector3 position) { transform.position = position; }
		public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
	}

	public class Joint : Component {
		[field: SerializeField] public Vector3 connectedAnchor { get; set; }
	}

	public class Renderer : Component {
		[SerializeField] Material[] m_SharedMaterials = { new Material() };
		Material[] instances;

		public Material material {
			get {
				Material[] all = materials;
				return all.Length > 0 ? all[0] : null;
			}
			set { materials = new Material[] { value }; }
		}

		// Per-renderer copies of the shared materials, made on first use.
		public Material[] materials {
			get {
				if (instances == null) instances = Array.ConvertAll(m_SharedMaterials, m => m == null ? null : new Material(m));
				return (Material[])instances.Clone();
			}
			set { instances = (Material[])value.Clone(); }
		}
	}

	public class MeshRenderer : Renderer {
	}

	public class SkinnedMeshRenderer : Renderer {
	}

	public class Material : Object {
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		internal Material() {
			colors["_Color"] = Color.white;
		}

		public Material(Material source) {
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public Color GetColor(string name) {
			Color c;
			return colors.TryGetValue(name, out c) ? c : new Color(0f, 0f, 0f, 0f);
		}

		public void SetColor(string name, Color color) { colors[name] = color; }

		internal override Object CloneAsset() { return new Material(this); }
	}

	public struct LayerMask {
		// Unity's built-in layers and the game's own.
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "DRARINOR_UIForward", "DRARINOR_Unit" };

		public static int NameToLayer(string layerName) {
			return layerName == null ? -1 : Array.IndexOf(names, layerName);
		}
	}
}
