using System;
using UnityEngine;

/// <summary>
/// Base of the tests that run game scripts in a scene: the engine stand-in starts empty for each test.
/// </summary>
public abstract class SceneTest : IDisposable {
	protected SceneTest() {
		Host.Reset();
	}

	public void Dispose() {
		Host.Reset();
	}

	/// <summary>A live component on a new GameObject (Awake and OnEnable run at once).</summary>
	protected static T Make<T>(string name = null, Transform parent = null) where T : Component {
		GameObject go = new GameObject(name ?? typeof(T).Name);
		if(parent != null) { go.transform.parent = parent; }
		return go.AddComponent<T>();
	}

	/// <summary>A component on an inactive GameObject, so that its serialized fields can be set before Awake.</summary>
	protected static T MakeInactive<T>(string name = null, Transform parent = null) where T : Component {
		GameObject go = new GameObject(name ?? typeof(T).Name);
		go.SetActive(false);
		if(parent != null) { go.transform.parent = parent; }
		return go.AddComponent<T>();
	}

	/// <summary>A prefab (out of the scene) holding a T; Instantiate makes live copies.</summary>
	protected static T MakePrefab<T>(string name = null) where T : Component {
		GameObject go = new GameObject(name ?? typeof(T).Name);
		Host.AddAsset("prefab/" + go.name + "/" + Guid.NewGuid(), go);
		return go.AddComponent<T>();
	}

	protected static void Set(UnityEngine.Object target, string field, object value) {
		Host.Set(target, field, value);
	}

	protected static void Frames(int count, float deltaTime = 0.1f) {
		for(int i = 0; i < count; i++) { Host.Frame(deltaTime); }
	}
}
