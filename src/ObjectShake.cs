using UnityEngine;

/// <summary>
/// Shakes its transform for a time set by the intensity, then puts it back.
/// </summary>
public class ObjectShake : MonoBehaviour {

	// Seconds of shaking per intensity step.
	[SerializeField] private float _timePerIntensity = 0.1f;
	// Largest offset from the rest position.
	[SerializeField] private float _shakeRange = 0.05f;

	public bool IsPlaying { get; private set; }

	private Vector3 _originPos;
	private float _remainTime;

	public void PlayShake(int intensity) {
		if(!IsPlaying) {
			_originPos = transform.localPosition;
		}
		_remainTime = intensity * _timePerIntensity;
		IsPlaying = true;
	}

	void Update() {
		if(IsPlaying) {
			_remainTime -= Time.deltaTime;
			if(_remainTime <= 0f) {
				transform.localPosition = _originPos;
				IsPlaying = false;
			}
			else {
				transform.localPosition = _originPos + new Vector3(Random.Range(-_shakeRange, _shakeRange), Random.Range(-_shakeRange, _shakeRange), 0f);
			}
		}
	}
}
