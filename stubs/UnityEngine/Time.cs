// Stand-in for the Unity engine: Time (advanced by Host.Frame) and Debug (to the console).
using System;

namespace UnityEngine {
	public static class Time {
		internal static double now;

		public static float time { get { return (float)now; } }
		public static float deltaTime { get; private set; }
		public static float smoothDeltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }

		internal static void Advance(float unscaled) {
			frameCount++;
			unscaledDeltaTime = unscaled;
			deltaTime = unscaled * timeScale;
			smoothDeltaTime = frameCount == 1 ? deltaTime : smoothDeltaTime + (deltaTime - smoothDeltaTime) * 0.2f;
			now += deltaTime;
		}

		internal static void Reset() {
			now = 0.0;
			deltaTime = smoothDeltaTime = unscaledDeltaTime = 0f;
			timeScale = 1f;
			frameCount = 0;
		}
	}

	public static class Debug {
		/// <summary>
		/// Messages go to standard output here, unlike Unity, which sends them to its own log and
		/// console.
		/// </summary>
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}
}
