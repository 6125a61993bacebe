using UnityEngine;

// 스케일 변경 컴포넌트입니다.
// 오브젝트의 스케일을 목표값으로 변경해 줍니다.
public class RuntimeChangeScale : MonoBehaviour {
	[SerializeField]
	private float _scaleTime = 1f;													// 스피드 계산

	[SerializeField]
	private Vector2 _startScale = Vector2.one;										// 시작 스케일
	[SerializeField]
	private Vector2 _targetScale = Vector2.one;										// 목표 스케일

	private Vector2 _scaleSpeed = Vector2.zero;                                     // 계산된 스케일 변경 속도
	
	[SerializeField]
	private bool _applyStartScale;													// 시작 전 스케일 적용
	[SerializeField]
	private bool _playAutomatically;												// 활성화되면 자동으로 플레이

	private bool _playing;																// 애니메이션 재생중인가 유무

	public bool playing {
		get { return _playing; }
	}
	
	void OnEnable() {
		// 시작 스케일 적용
		if (_applyStartScale) {
			transform.localScale = new Vector3(_startScale.x, _startScale.y, transform.localScale.z);
		}

		// 활성화되면 자동으로 재생
		if (_playAutomatically) {
			Play();
		}
	}
	
	void Update() {
		if (_playing) {
			// 시간에 따른 스케일 조절
			Vector2 currentScale = transform.localScale;
			// RealTime is used instead of Time, so the scaling keeps running while timeScale is 0.
			currentScale += RealTime.deltaTime * _scaleSpeed;
			
			// An axis with zero speed counts as arrived, so only the moving axis decides when the
			// animation ends.
			bool isArrivalX = (Mathf.Approximately(_scaleSpeed.x, 0f) || (_scaleSpeed.x < 0f && currentScale.x <= _targetScale.x) ||
								(_scaleSpeed.x > 0f && currentScale.x >= _targetScale.x));
			bool isArrivalY = (Mathf.Approximately(_scaleSpeed.y, 0f) || (_scaleSpeed.y < 0f && currentScale.y <= _targetScale.y) ||
								(_scaleSpeed.y > 0f && currentScale.y >= _targetScale.y));
			
			// 목표 지점에 도달 하면 종료
			if (isArrivalX && isArrivalY) {
				// This snaps to the exact target so an overshoot from the last frame is not left
				// behind.
				currentScale = _targetScale;
				_playing = false;
			}

			// 변경된 스케일을 적용
			transform.localScale = new Vector3(currentScale.x, currentScale.y, transform.localScale.z);
		}
	}

	// 목표 장소에 원하는 단일 타임으로 변경하는 경우 이 함수를 호출해 플레이 시작
	public void Play(float startScale, float targetScale, float scaleTime) {
		Play(new Vector2(startScale, startScale), new Vector2(targetScale, targetScale), scaleTime);
	}

	// 목표 장소에 원하는 타임으로 변경하는 경우 이 함수를 호출해 플레이 시작
	public void Play(Vector2 startScale, Vector2 targetScale, float scaleTime) {
		_scaleTime = scaleTime;
		
		_startScale = startScale;
		_targetScale = targetScale;
		transform.localScale = new Vector3(_startScale.x, _startScale.y, transform.localScale.z);
		
		Play();
	}
	
	// 목표 장소, 원하는 단일 타임으로 변경하는 경우 이 함수를 호출해 플레이 시작
	public void Play(float targetScale, float scaleTime) {
		Play(new Vector2(targetScale, targetScale), scaleTime);
	}
	
	// 목표 장소, 원하는 타임으로 변경하는 경우 이 함수를 호출해 플레이 시작
	public void Play(Vector2 targetScale, float scaleTime) {
		_scaleTime = scaleTime;

		_startScale = transform.localScale;
		_targetScale = targetScale;
	
		Play();
	}

	// 현재 시작 스케일 -> 목표 스케일로 이동하도록 플레이 시작
	void Play() {
		// 스케일 변경 속도 계산(스케일 변경은 스케일을 시간으로 나누어 주는 방향으로 사용)
		_scaleSpeed = _targetScale - _startScale;
		// Speed is scale change per second. For example, going from 1 to 3 over 0.5 s gives a
		// speed of 4 per second. A scaleTime of 0 sets the target at once.
		if (_scaleTime <= 0f) {
			transform.localScale = new Vector3(_targetScale.x, _targetScale.y, transform.localScale.z);
			_playing = false;
			return;
		}
		_scaleSpeed /= _scaleTime;

		// If start and target are equal, playing is not set and nothing happens.
		if (_scaleSpeed.x != 0f || _scaleSpeed.y != 0f) {
			_playing = true;
		}
	}
	
	// 강제 종료
	public void Stop() {
		_playing = false;
	}
}
