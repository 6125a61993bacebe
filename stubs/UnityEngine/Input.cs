// Stand-in for the Unity engine: Input (touches and keys fed by Host for the next frame) and Screen.
using System.Collections.Generic;

namespace UnityEngine {
	public enum TouchPhase {
		Began,
		Moved,
		Ended,
		Canceled
	}

	public struct Touch {
		public Touch(int fingerId, Vector2 position, TouchPhase phase) {
			this.fingerId = fingerId;
			this.position = position;
			this.phase = phase;
		}

		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode {
		Escape = 27
	}

	public static class Input {
		internal static Touch[] current = new Touch[0], next = new Touch[0];
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), nextKeys = new HashSet<KeyCode>();

		public static int touchCount { get { return current.Length; } }
		public static Touch GetTouch(int index) { return current[index]; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

		// What Host set for this frame becomes current.
		internal static void NextFrame() {
			current = next;
			keys = nextKeys;
			next = new Touch[0];
			nextKeys = new HashSet<KeyCode>();
		}

		internal static void Reset() {
			current = next = new Touch[0];
			keys = new HashSet<KeyCode>();
			nextKeys = new HashSet<KeyCode>();
		}
	}

	public static class Screen {
		/// <summary>
		/// The screen is fixed at 1280 by 720 in this stub, unlike Unity, where width and height
		/// report the current screen or window size in pixels.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}
}
