using UnityEngine;

/// <summary>
/// Base of the game's singletons. Instance answers the live one, or creates a GameObject that holds it.
/// </summary>
public class SingletonBase<T> : MonoBehaviour where T : MonoBehaviour {

	static T _instance;

	static public bool isQuitting { get; private set; }

	static public T Instance {
		get {
			if(_instance == null) {
				_instance = FindObjectOfType(typeof(T)) as T;
				if(_instance == null) {
					_instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			return _instance;
		}
	}

	void OnApplicationQuit() {
		isQuitting = true;
	}
}
