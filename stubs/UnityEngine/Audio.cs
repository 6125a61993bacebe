// Stand-in for the Unity engine: AudioClip and AudioSource (play position advanced by Host.Frame, no sound).
namespace UnityEngine {
	public sealed class AudioClip : Object {
		int samples, frequency;

		AudioClip() {
		}

		public float length { get { return frequency == 0 ? 0f : samples / (float)frequency; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.samples = lengthSamples;
			clip.frequency = frequency;
			return clip;
		}
	}

	public sealed class AudioSource : Behaviour {
		[field: SerializeField] public AudioClip clip { get; set; }
		[field: SerializeField] public float volume { get; set; } = 1f;
		[field: SerializeField] public bool loop { get; set; }

		public bool isPlaying { get; private set; }

		// Play position in seconds.
		public float time { get; set; }

		// Restarts when already playing; a disabled source or one without a clip does not play.
		public void Play() {
			if (clip == null || !isActiveAndEnabled) return;
			if (isPlaying) time = 0f;
			isPlaying = true;
		}

		public void Stop() {
			isPlaying = false;
			time = 0f;
		}

		internal override void Switched(bool on) {
			if (!on) Stop();
		}

		// Unscaled time, as audio ignores Time.timeScale.
		internal override void Tick() {
			if (!isPlaying) return;
			if (clip == null) {
				Stop();
				return;
			}
			time += Time.unscaledDeltaTime;
			float length = clip.length;
			if (time < length) return;
			if (loop && length > 0f) time %= length;
			else Stop();
		}
	}
}
