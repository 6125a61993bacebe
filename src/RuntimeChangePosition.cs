using UnityEngine;

// 위치 변경 컴포넌트입니다.
// 오브젝트의 위치를 목표 지점으로 변경합니다.
public class RuntimeChangePosition : MonoBehaviour {
	[SerializeField]
	private Vector2 _changePosSpeed = Vector2.zero;									// 위치 변경 속도
	[SerializeField]
	private Vector2 _startPosition = Vector2.zero;									// 위치 변경 시작 지점
	[SerializeField]
	private Vector2 _targetPosition = Vector2.zero;									// 위치 변경 목표 지점

	[SerializeField]
	private bool _applyStartPositon;													// 플레이 시작전 시작 위치를 적용할 것인가?
	[SerializeField]
	private bool _playAutomatically;													// 활성화되면 자동으로 플레이할 것인가?
	[SerializeField]
	private bool _afterDestroy;															// 애니메이션 종료 후 오브젝트를 제거할 것인가?
	[SerializeField]
	private bool _afterDeactive;														// 애니메이션 종료 후 오브젝트를 비활성화할 것인가?
	
	private Transform _thisTransform;													// 자신의 transform (캐싱)

	private Vector2 _originPosition;													// 원래 위치
	private Vector2 _destPosition;														// 목표 지점 (적용 가능한 목표 지점)
	private Vector2 _moveOffset = Vector2.zero;											// 움직인 정도

	private float _moveDistanceX;														// X축으로 이동해야 하는 남은 거리 (0이면 제한 없음)
	private bool _repeat;																// 반복 이동 가능한가?
	private bool _playing;																// 이동중인가?
	
	public bool arrivalX { get; private set; }											// 목표 좌표에 도달 유무
	public bool arrivalY { get; private set; }

	public bool playing {
		get {
			// Reports stopped once every axis with nonzero speed sits at the destination, even
			// while _playing is still true, e.g. in repeat mode when the position lands exactly on
			// the destination.
			return (_playing && (!Mathf.Approximately(_thisTransform.position.x, _destPosition.x) && _changePosSpeed.x != 0f ||
				!Mathf.Approximately(_thisTransform.position.y, _destPosition.y) && _changePosSpeed.y != 0f));
		}
	}

	public Vector2 originPosition {
		get { return _originPosition; }
	}

	public Vector2 destPosition {
		get { return _destPosition; }
	}

	public Vector2 moveSpeed {
		get { return _changePosSpeed; }
	}

	// 움직이는 도중 옵셋 정보를 업데이트할 이벤트
	public event RuntimeChangePosition.PosUpdatePosition OnPosUpdatePosition;
	public delegate void PosUpdatePosition(Vector2 moveOffset);

	// 애니메이션 종료시 호출될 이벤트
	public event RuntimeChangePosition.MoveFinished OnMoveFinished;
	public delegate void MoveFinished();

	void OnEnable() {
		_thisTransform = transform;
		_playing = false;

		arrivalX = false;
		arrivalY = false;

		_repeat = false;
		_moveDistanceX = 0f;

		_moveOffset = Vector2.zero;

		Vector3 originalPos = _thisTransform.position;
		Vector3 originalLocalPos = _thisTransform.localPosition;

		// The inspector target is local, so it is applied as localPosition to read its world
		// position, and the real local position is then put back.
		_thisTransform.localPosition = _targetPosition;
		_destPosition = _thisTransform.position;

		_thisTransform.localPosition = originalLocalPos;

		// The start position is local too. Only its world x and y are kept; z stays as it was
		// before OnEnable.
		if (_applyStartPositon) {
			_thisTransform.localPosition = _startPosition;
			originalPos.x = _thisTransform.position.x;
			originalPos.y = _thisTransform.position.y;
		}

		_thisTransform.position = originalPos;
		_originPosition = originalPos;

		// 활성화되면 재생하기로 했다면 자동으로 재생한다.
		if (_playAutomatically) {
			Play(_afterDeactive, _afterDestroy);
		}
	}
	
	void Update() {
		if (_playing) {
			Move();
		}
	}

	// 실제 이동하기
	public void Move() {
		Vector3 targetPos = _thisTransform.position;

		// timeScale is never negative, so this check always passes; a timeScale of 0 still stops
		// movement because deltaTime becomes 0.
		if (Time.timeScale >= 0f) { // X축 이동
			if (_repeat || !Mathf.Approximately(targetPos.x, _destPosition.x)) {
				if (_changePosSpeed.x != 0f) {
					float moveDistance = Time.deltaTime * _changePosSpeed.x;

					// 거리가 제한되어있으면 남은 거리만큼만 이동. 이후에 모든 이동 종료
					if (_moveDistanceX > 0f) {
						if (_moveDistanceX <= Mathf.Abs(moveDistance)) {
							moveDistance = _moveDistanceX;
							if (_changePosSpeed.x < 0f) {
								moveDistance *= -1f;
							}
							_moveDistanceX = 0f;
							_playing = false;
						} else {
							_moveDistanceX -= Mathf.Abs(moveDistance);
						}
					}

					// 위치 이동 & 목표 지점에 도달했으면 위치를 목표 지점으로 이동
					targetPos.x += moveDistance;
					if ((_changePosSpeed.x < 0f && targetPos.x <= _destPosition.x) ||
						(_changePosSpeed.x > 0f && targetPos.x >= _destPosition.x)) {
						if (_repeat) {
							// In repeat mode the overshoot past the destination is carried back to
							// the origin. For example, with origin 0, destination 10 and a step
							// ending at 10.5, x becomes 0.5.
							targetPos.x = _originPosition.x - (_destPosition.x - targetPos.x);
						} else {
							targetPos.x = _destPosition.x;
						}
					}
				}
			}
		}

		if (Time.timeScale >= 0f) { // Y축 이동
			if (_repeat || !Mathf.Approximately(targetPos.y, _destPosition.y)) {
				if (_changePosSpeed.y != 0f) {
					targetPos.y += Time.deltaTime * _changePosSpeed.y;
					if ((_changePosSpeed.y < 0f && targetPos.y <= _destPosition.y) ||
						(_changePosSpeed.y > 0f && targetPos.y >= _destPosition.y)) {
						if (_repeat) {
							targetPos.y = _originPosition.y - (_destPosition.y - targetPos.y);
						} else {
							targetPos.y = _destPosition.y;
						}
					}
				}
			}
		}

		// 위치 수정
		_thisTransform.position = targetPos;

		// 움직인 정도 업데이트(리스너가 등록되어 있을 경우만)
		if (OnPosUpdatePosition != null) {
			// The offset is origin minus current, so moving right from 0 to 3 gives -3.
			_moveOffset.x = _originPosition.x - targetPos.x;
			_moveOffset.y = _originPosition.y - targetPos.y;
			OnPosUpdatePosition(_moveOffset);
		}

		// 목표 지점에 도달했나?
		arrivalX = Mathf.Approximately(targetPos.x, _destPosition.x);
		arrivalY = Mathf.Approximately(targetPos.y, _destPosition.y);

		// 반복 플레이도 아니면서 x축 이동, y축 이동이 모두 완료했으면 종료
		if (!_repeat && arrivalX && arrivalY) {
			_playing = false;

			// 이동 완료 이벤트 전달
			if (OnMoveFinished != null) {
				OnMoveFinished();

				// 일회성이기에 이벤트는 제거한다
				OnMoveFinished = null;
			}

			// 옵션에 따른 후처리
			if (_afterDestroy) {
				Destroy(gameObject);
			} else if (_afterDeactive) {
				gameObject.SetActive(false);
			}
		}
	}

	// 이동 중간에 이동 속도를 변경할 경우 호출
	public void ChangeSpeed(Vector2 changeSpeed) {
		_changePosSpeed = changeSpeed;

		// 시작 위치 기준으로 위치 방향 조정
		_changePosSpeed.x = Mathf.Abs(_changePosSpeed.x);
		// Only the magnitude of the given speed is used; the sign always comes from the
		// origin-to-destination direction.
		if (_originPosition.x > _destPosition.x) {
			_changePosSpeed.x *= -1f;
		}

		_changePosSpeed.y = Mathf.Abs(_changePosSpeed.y);
		if (_originPosition.y > _destPosition.y) {
			_changePosSpeed.y *= -1f;
		}
	}

	// 현재 위치에서 스피드 기반으로 위치 변경
	public void Play(bool deactive, bool destroy) {
		// The origin is reset to wherever the object is now, so a later repeat will wrap back to
		// this point.
		_originPosition = _thisTransform.position;
		_afterDestroy = destroy;
		_afterDeactive = deactive;

		// 이동할 위치에 따른 스피드 방향 조정
		_changePosSpeed.x = Mathf.Abs(_changePosSpeed.x);
		if (_originPosition.x > _destPosition.x) {
			_changePosSpeed.x *= -1f;
		}

		_changePosSpeed.y = Mathf.Abs(_changePosSpeed.y);
		if (_originPosition.y > _destPosition.y) {
			_changePosSpeed.y *= -1f;
		}

		_playing = true;
		// A one-shot Play cancels any repeat and any X distance limit left from earlier calls.
		_repeat = false;
		_moveDistanceX = 0f;
	}

	// 현재 위치에서 목표 위치로 위치 변경
	public void Play(Vector2 targetPos, bool deactive, bool destroy) {
		_destPosition = targetPos;

		Play(deactive, destroy);
	}

	// 시작위치, 도착위치 모두 설정해서 이동
	public void Play(Vector2 startPos, Vector2 targetPos, bool deactive, bool destroy) {
		// The z value is kept so depth ordering does not change.
		_thisTransform.position = new Vector3(startPos.x, startPos.y, _thisTransform.position.z);
		_destPosition = targetPos;

		Play(deactive, destroy);
	}

	// 시작위치, 도착위치, 스피드 지정해서 이동 시작
	public void Play(Vector2 startPos, Vector2 targetPos, Vector2 speed, bool deactive = false, bool destroy = false) {
		_thisTransform.position = new Vector3(startPos.x, startPos.y, _thisTransform.position.z);
		_destPosition = targetPos;
		_changePosSpeed = speed;

		Play(deactive, destroy);
	}

	// 강제 종료
	public void Stop() {
		_playing = false;
	}

	// 반복 플레이에 대한 위치 정보 초기화.
	// 스피드는 무조건 설정하고 들어온다.
	public void InitPlayRepeat(Vector2 startPos, Vector2 repeatDistance, Vector2 speed) {
		// This only sets up the path; nothing moves until PlayRepeat is called.
		_originPosition = startPos;
		_destPosition = startPos + repeatDistance;
		_changePosSpeed = speed;

		// 이동할 위치에 따른 스피드 방향 조정
		_changePosSpeed.x = Mathf.Abs(_changePosSpeed.x);
		if (_originPosition.x > _destPosition.x) {
			_changePosSpeed.x *= -1f;
		}

		_changePosSpeed.y = Mathf.Abs(_changePosSpeed.y);
		if (_originPosition.y > _destPosition.y) {
			_changePosSpeed.y *= -1f;
		}
	}

	// 현재 위치에서 반복 플레이
	public void PlayRepeat() {
		_playing = true;
		_repeat = true;

		// 이동할 위치에 따른 스피드 방향 조정
		_changePosSpeed.x = Mathf.Abs(_changePosSpeed.x);
		if (_originPosition.x > _destPosition.x) {
			_changePosSpeed.x *= -1f;
		}

		_changePosSpeed.y = Mathf.Abs(_changePosSpeed.y);
		if (_originPosition.y > _destPosition.y) {
			_changePosSpeed.y *= -1f;
		}

		// 이동할 단위의 목표 거리에 따른 단위만큼만 이동을 우선 시켜줌.(강제 위치 보정)
		Vector3 targetPos = _thisTransform.position;

		// If the object already starts at or past the destination, it is wrapped into the
		// origin-to-destination range first, the same way Move does.
		if ((_changePosSpeed.x < 0f && targetPos.x <= _destPosition.x) ||
			(_changePosSpeed.x > 0f && targetPos.x >= _destPosition.x)) {
			targetPos.x = _originPosition.x - (_destPosition.x - targetPos.x);
		}

		if ((_changePosSpeed.y < 0f && targetPos.y <= _destPosition.y) ||
			(_changePosSpeed.y > 0f && targetPos.y >= _destPosition.y)) {
			targetPos.y = _originPosition.y - (_destPosition.y - targetPos.y);
		}

		// 위치 수정
		_thisTransform.position = targetPos;
	}

	// 입력된 위치에서 반복 플레이
	public void PlayRepeat(Vector2 startPos) {
		_thisTransform.position = new Vector3(startPos.x, startPos.y, _thisTransform.position.z);

		PlayRepeat();
	}

	// x축 distance만큼 반복 이동
	public void PlayRepeat(float distance) {
		// A distance of zero or less is ignored and nothing starts.
		if (distance > 0f) {
			_moveDistanceX = distance;
			PlayRepeat();
		}
	}

	// 반복 플레이 종료
	public void StopRepeat(bool stopDirectly) {
		_repeat = false;

		if (stopDirectly) {
			_playing = false;
		}
	}

	// 반복 플레이중인 것을 종료 후 시작 위치, 목표 위치, 스피드를 그대로 설정해 줌.
	// 보통 반복 횟수가 지정된 반복 플레이 종료시 위치 동기화용으로 사용한다.
	public void StopRepeatAndReset(bool stopDirectly, Vector2 startPos, Vector2 targetPos, Vector2 speed) {
		// The values are stored exactly as given, with no direction correction, so the speed signs
		// must already point from startPos to targetPos.
		StopRepeat(stopDirectly);
		_originPosition = startPos;
		_destPosition = targetPos;
		_changePosSpeed = speed;
	}
}
