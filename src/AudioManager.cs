using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sound singleton: sound effects through a pool of AudioSources, one BGM source with fades, and a
/// load count per clip for the Android sound preloading.
/// </summary>
public class AudioManager : SingletonBase<AudioManager> {

	[SerializeField] private int _srcPoolSize = 8;
	// Seconds of a full BGM fade in PlayBGM.
	[SerializeField] private float _bgmFadeTime = 1f;

	private List<AudioSrcPoolData> _srcPool = new List<AudioSrcPoolData>();
	private AudioSource _bgmSource;
	// BGM source volume = track volume * fade level (0..1).
	private float _bgmVolume = 1f;
	private float _bgmFade = 1f;
	private Coroutine _bgmRoutine;

	private Dictionary<AudioClip, int> _loadCount = new Dictionary<AudioClip, int>();
	private List<AudioClip> _keepLoaded = new List<AudioClip>();

	public float bgmTime { get { return _bgmSource.time; } }

	void Awake() {
		_bgmSource = gameObject.AddComponent<AudioSource>();
		_bgmSource.loop = true;
	}

	public void Play(AudioClip clip, float volume = 1f, bool loop = false) {
		if(clip != null) {
			AudioSrcPoolData srcData = UsableSource();
			srcData.audioSrc.clip = clip;
			srcData.audioSrc.volume = volume;
			srcData.audioSrc.loop = loop;
			srcData.audioSrc.Play();
			srcData.startTime = Time.time;
		}
	}

	/// <summary>
	/// A free source of the pool; a new one while the pool is not full, else the one started longest ago.
	/// </summary>
	AudioSrcPoolData UsableSource() {
		AudioSrcPoolData oldest = null;
		foreach(AudioSrcPoolData srcData in _srcPool) {
			if(!srcData.audioSrc.isPlaying) { return srcData; }
			if(oldest == null || srcData.startTime < oldest.startTime) { oldest = srcData; }
		}
		if(_srcPool.Count < _srcPoolSize) {
			AudioSrcPoolData newData = new AudioSrcPoolData();
			newData.audioSrc = gameObject.AddComponent<AudioSource>();
			_srcPool.Add(newData);
			return newData;
		}
		oldest.audioSrc.Stop();
		return oldest;
	}

	public void Stop(AudioClip clip) {
		foreach(AudioSrcPoolData srcData in _srcPool) {
			if(srcData.audioSrc.clip == clip && srcData.audioSrc.isPlaying) { srcData.audioSrc.Stop(); }
		}
	}

	/// <summary>
	/// Plays a BGM, fading the current one out and the new one in when asked; the coroutine ends
	/// when the new track plays at its volume.
	/// </summary>
	public Coroutine PlayBGM(AudioClip bgm, bool fadeout, bool fadein, float volume = 1f) {
		if(_bgmRoutine != null) { StopCoroutine(_bgmRoutine); }
		_bgmRoutine = StartCoroutine(ChangeBGM(bgm, fadeout, fadein, volume));
		return _bgmRoutine;
	}

	IEnumerator ChangeBGM(AudioClip bgm, bool fadeout, bool fadein, float volume) {
		if(fadeout && _bgmSource.isPlaying) {
			yield return FadeOutStopBGM(true, _bgmFadeTime);
		}
		_bgmSource.Stop();
		_bgmSource.clip = bgm;
		_bgmVolume = volume;
		_bgmFade = fadein ? 0f : 1f;
		ApplyBGMVolume();
		_bgmSource.Play();
		while(_bgmFade < 1f) {
			yield return null;
			_bgmFade = Mathf.MoveTowards(_bgmFade, 1f, Time.deltaTime / _bgmFadeTime);
			ApplyBGMVolume();
		}
	}

	public void StopBGM(bool fadeout, float fadeTime) {
		if(_bgmRoutine != null) { StopCoroutine(_bgmRoutine); }
		_bgmRoutine = StartCoroutine(FadeOutStopBGM(fadeout, fadeTime));
	}

	IEnumerator FadeOutStopBGM(bool fadeout, float fadeTime) {
		if(fadeout) {
			while(_bgmFade > 0f) {
				yield return null;
				_bgmFade = Mathf.MoveTowards(_bgmFade, 0f, Time.deltaTime / fadeTime);
				ApplyBGMVolume();
			}
		}
		_bgmSource.Stop();
	}

	/// <summary>
	/// Sets the track volume of the BGM at once.
	/// </summary>
	public void ChangeBGMVolume(float volume, bool fade) {
		_bgmVolume = volume;
		ApplyBGMVolume();
	}

	void ApplyBGMVolume() {
		_bgmSource.volume = _bgmVolume * _bgmFade;
	}

	public void AndroidLoadSound(params AudioClip[] clips) {
		AndroidLoadSound(false, clips);
	}

	/// <summary>
	/// Counts a load of each clip; with keepLoaded the clips stay loaded whatever unloads follow.
	/// </summary>
	public void AndroidLoadSound(bool keepLoaded, params AudioClip[] clips) {
		foreach(AudioClip clip in clips) {
			if(clip != null) {
				int count;
				_loadCount.TryGetValue(clip, out count);
				_loadCount[clip] = count + 1;
				if(keepLoaded && !_keepLoaded.Contains(clip)) { _keepLoaded.Add(clip); }
			}
		}
	}

	public void AndroidLoadSound(AudioData[] audioDatas) {
		foreach(AudioData audioData in audioDatas) {
			AndroidLoadSound(false, audioData.audioClips);
		}
	}

	public void AndroidUnloadSound(params AudioClip[] clips) {
		foreach(AudioClip clip in clips) {
			if(clip != null && _loadCount.ContainsKey(clip) && !_keepLoaded.Contains(clip)) {
				if(--_loadCount[clip] == 0) { _loadCount.Remove(clip); }
			}
		}
	}

	/// <summary>
	/// How many loads of the clip are held (0 when unloaded).
	/// </summary>
	public int SoundLoadCount(AudioClip clip) {
		int count;
		_loadCount.TryGetValue(clip, out count);
		return count;
	}
}
