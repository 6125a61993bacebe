// Stand-in for 2D Toolkit: tk2dSpriteAnimationClip, tk2dSpriteAnimator.
using UnityEngine;

[System.Serializable]
public class tk2dSpriteAnimationClip {
	public enum WrapMode {
		Loop,
		Once,
		RandomFrame,
		Single,
	}

	public string name;
	public float fps = 30f;
	public int frameCount = 1;
	public WrapMode wrapMode = WrapMode.Loop;
}

// Plays clips by name from its serialized list. A Once clip stops after frameCount / fps seconds,
// Single and RandomFrame show one frame and stop at once, the other modes play until stopped.
public class tk2dSpriteAnimator : MonoBehaviour {
	[SerializeField] tk2dSpriteAnimationClip[] _clips = new tk2dSpriteAnimationClip[0];

	tk2dSpriteAnimationClip _currentClip;
	bool _playing;
	float _clipTime;

	public tk2dSpriteAnimationClip CurrentClip { get { return _currentClip; } }
	public bool Playing { get { return _playing; } }
	public tk2dBaseSprite Sprite { get { return GetComponent<tk2dBaseSprite>(); } }

	// Starts the clip from its beginning, even when it is already playing.
	public void Play(string name) {
		_currentClip = null;
		for (int i = 0; i < _clips.Length; ++i) {
			if (_clips[i] != null && _clips[i].name == name) {
				_currentClip = _clips[i];
				break;
			}
		}

		_clipTime = 0f;
		_playing = _currentClip != null
			&& _currentClip.wrapMode != tk2dSpriteAnimationClip.WrapMode.Single
			&& _currentClip.wrapMode != tk2dSpriteAnimationClip.WrapMode.RandomFrame;
	}

	public void Stop() {
		_playing = false;
	}

	void Update() {
		if (!_playing) return;
		_clipTime += Time.deltaTime;
		if (_currentClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once && _clipTime >= _currentClip.frameCount / _currentClip.fps) {
			_playing = false;
		}
	}
}
