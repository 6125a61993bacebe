// Stand-in for NGUI: BetterList, EventDelegate, UICamera, RealTime.
using UnityEngine;

// Growable list with a public element count.
public class BetterList<T> {
	public delegate int CompareFunc(T left, T right);

	T[] buffer = new T[8];
	public int size = 0;

	public T this[int i] {
		get { return buffer[i]; }
		set { buffer[i] = value; }
	}

	public void Add(T item) {
		if (size == buffer.Length) System.Array.Resize(ref buffer, buffer.Length * 2);
		buffer[size++] = item;
	}

	public void Clear() {
		System.Array.Clear(buffer, 0, buffer.Length);
		size = 0;
	}

	// Stable sort (equal items keep their order, as NGUI's own sort does).
	public void Sort(CompareFunc comparer) {
		for (int i = 1; i < size; ++i) {
			T item = buffer[i];
			int j = i - 1;
			while (j >= 0 && comparer(buffer[j], item) > 0) {
				buffer[j + 1] = buffer[j];
				--j;
			}
			buffer[j + 1] = item;
		}
	}
}

public class EventDelegate {
	public delegate void Callback();
}

// Input camera: currentCamera is the camera of the UICamera that last saw touches.
public class UICamera : MonoBehaviour {
	static public Camera currentCamera;

	void Update() {
		if (Input.touchCount > 0) currentCamera = GetComponent<Camera>();
	}
}

// Frame time that ignores Time.timeScale.
public class RealTime : MonoBehaviour {
	static public float deltaTime { get { return Time.unscaledDeltaTime; } }
}
