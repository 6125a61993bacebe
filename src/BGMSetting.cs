using UnityEngine;

/// <summary>
/// A song of a stage: its clip, note timing and note counts.
/// </summary>
public class BGMSetting : MonoBehaviour {

	[SerializeField] private AudioClip _bgm;
	public AudioClip bgm { get { return _bgm; } }

	// Seconds per note slot.
	[SerializeField] private float _noteTime = 0.5f;
	public float noteTime { get { return _noteTime; } }

	[SerializeField] private float _noteSpeedRate = 1f;
	public float NoteSpeedRate { get { return _noteSpeedRate; } }

	[SerializeField] private int _maxValidNoteCount = 10;
	public int maxValidNoteCount { get { return _maxValidNoteCount; } }

	public float bgmTotalTime { get; private set; }

	public void Initialize() {
		bgmTotalTime = _bgm.length;
	}
}
