// Stand-in for 2D Toolkit: tk2dCameraSettings, tk2dCamera.
using UnityEngine;

[System.Serializable]
public class tk2dCameraSettings {
	// One world unit is 100 native pixels, for the camera and for sprite sizes alike.
	internal const float pixelsPerMeter = 100f;

	// 1 so that GameUtil's pixel <-> world conversions, which scale by it, give world units.
	public float orthographicSize = 1f;
}

public class tk2dCamera : MonoBehaviour {
	static tk2dCamera inst;

	[SerializeField] Vector2 nativeResolution = new Vector2(1280f, 720f);
	[SerializeField] tk2dCameraSettings cameraSettings = new tk2dCameraSettings();
	[SerializeField] float zoomFactor = 1f;

	// The tk2d camera enabled last, else any live one.
	static public tk2dCamera Instance {
		get {
			if (inst == null) inst = FindObjectOfType(typeof(tk2dCamera)) as tk2dCamera;
			return inst;
		}
	}

	public tk2dCameraSettings CameraSettings { get { return cameraSettings; } }
	public Vector2 NativeResolution { get { return nativeResolution; } }

	// The native screen in world units, centred on the camera: size = native pixels / pixels per meter.
	// Zoom does not change it.
	public Rect NativeScreenExtents {
		get {
			float w = nativeResolution.x / tk2dCameraSettings.pixelsPerMeter;
			float h = nativeResolution.y / tk2dCameraSettings.pixelsPerMeter;
			return new Rect(-w * 0.5f, -h * 0.5f, w, h);
		}
	}

	public float ZoomFactor {
		get { return zoomFactor; }
		set { zoomFactor = value; }
	}

	void OnEnable() {
		inst = this;
	}
}
