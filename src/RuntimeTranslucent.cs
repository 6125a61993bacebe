using UnityEngine;

// 반투명 효과 컴포넌트입니다.
// 오브젝트의 투명도를 변경합니다.
public class RuntimeTranslucent : MonoBehaviour {
	[SerializeField]
	private tk2dBaseSprite[] _tk2dSprites;												// 투명도 변경에 사용할 tk2dSprite 컴포넌트
	[SerializeField]
	private UISprite[] _nguiSprites;													// 투명도 변경에 사용할 UISprite 컴포넌트
	[SerializeField]
	private GameObject[] _models;														// 투명도 변경에 사용할 모델
	private BetterList<Material> _materials = new BetterList<Material>();				// 모델에 적용되어 있는 모든 Material

	[SerializeField]
	private float _translucentSpeed = 1f;												// 투명도 변경 속도
	private float _targetAlpha = 1f;													// 목표 투명도
	private float _currentAlpha = 1f;													// 현재 투명도

	[SerializeField]
	private bool _playAutomatically;													// 활성화되면 자동으로 플레이할 것인가?
	[SerializeField]
	private bool _afterDestroy;															// 애니메이션 종료 후 오브젝트를 제거할 것인가?
	[SerializeField]
	private bool _afterDeactive;														// 애니메이션 종료 후 오브젝트를 비활성화할 것인가?

	private bool _playing;																// 반투명 효과 진행중인가?

	public bool playing {
		get { return (_playing && !Mathf.Approximately(_translucentSpeed, 0f)); }
	}
	
	void Awake() {
		// 설정되어 있는 모델에 대해 렌더러로부터 Material 수집
		foreach (GameObject model in _models) {
			if (model != null) {
				SkinnedMeshRenderer[] skinnedSpriteAnis = model.GetComponentsInChildren<SkinnedMeshRenderer>();
				if (skinnedSpriteAnis != null) {
					foreach (SkinnedMeshRenderer skinnedSpriteAni in skinnedSpriteAnis) {
						// Renderer.materials returns per-renderer instances, so alpha changes do
						// not affect shared materials.
						for (int i = 0; (skinnedSpriteAni != null && i < skinnedSpriteAni.materials.Length); ++i) {
							_materials.Add(skinnedSpriteAni.materials[i]);
						}
					}
				}

				MeshRenderer[] meshspriteAnis = model.GetComponentsInChildren<MeshRenderer>();
				if (meshspriteAnis != null) {
					foreach (MeshRenderer meshspriteAni in meshspriteAnis) {
						for (int i = 0; (meshspriteAni != null && i < meshspriteAni.materials.Length); ++i) {
							_materials.Add(meshspriteAni.materials[i]);
						}
					}
				}
			}
		}
	}
	
	void OnEnable() {
		// 활성화되면 자동으로 재생
		if (_playAutomatically && !Mathf.Approximately(_translucentSpeed, 0f)) {
			// A positive speed fades in from 0 to 1, a negative one out from 1 to 0, as in
			// TranslucentIn/TranslucentOut.
			_targetAlpha = (_translucentSpeed > 0f ? 1f : 0f);
			SetAlpha(_targetAlpha == 0f ? 1f : 0f);
			_playing = true;

		} else {
			_playing = false;
		}
	}

	// 알파값 직접 적용
	void SetAlpha(float alphaValue) {
		_currentAlpha = alphaValue;

		// tk2d 이미지 알파값 적용
		Color color = Color.white;
		if (_tk2dSprites != null) {
			for (int i = 0; i < _tk2dSprites.Length; i++) {
				if (_tk2dSprites[i] != null) {
					color = _tk2dSprites[i].color;
					color.a = alphaValue;
					_tk2dSprites[i].color = color;
				}
			}
		}

		// ngui 이미지 알파값 적용
		if (_nguiSprites != null) {
			for (int i = 0; i < _nguiSprites.Length; i++) {
				if (_nguiSprites[i] != null) {
					_nguiSprites[i].alpha = alphaValue;
				}
			}
		}

		// material 알파값 적용
		for (int i = 0; i < _materials.size; i++) {
			if (_materials[i] != null) {
				// Every collected material must have a "_Color" property.
				color = _materials[i].GetColor("_Color");
				color.a = alphaValue;
				_materials[i].SetColor("_Color", color);
			}
		}
	}

	// 실제 알파값 업데이트
	void Update() {
		if (playing && !Mathf.Approximately(_translucentSpeed, 0f)) {
			_currentAlpha += _translucentSpeed * Time.deltaTime;

			// 목표치에 도달했으면 종료
			if ((_translucentSpeed > 0f && _currentAlpha >= _targetAlpha) ||
				(_translucentSpeed < 0f && _currentAlpha <= _targetAlpha)) {

				_currentAlpha = _targetAlpha;
				_playing = false;
			}

			// 목표치에 따른 알파값 적용
			SetAlpha(_currentAlpha);

			// 목표 투명도 도달 후 플레이일 동작 여부(디폴트로 아무것도 설정 안되어 있다)
			if (!_playing) {
				// 옵션에 따라 후처리
				if (_afterDestroy) {
					Destroy(gameObject);
				} else if (_afterDeactive) {
					gameObject.SetActive(false);
				}
			}
		}
	}
	
	// 서서히 투명하게 되는 것을 플레이
	// 목표치 투명도는 0이다, 투명하게 된 다음의 옵션에 대해 정의해 준다
	public void TranslucentOut(bool destroy, bool deactive, float speedRate) {
		// Once a destroying fade has been requested, every later fade or alpha call is ignored.
		if (!_afterDestroy) {
			_targetAlpha = 0f;
			_afterDestroy = destroy;
			_afterDeactive = deactive;
			// speedRate is taken as positive; the sign is flipped here so alpha goes down.
			_translucentSpeed = -speedRate;
			_playing = true;
		}
	}

	// 서서히 불투명하게 되는 것을 플레이
	// 디폴트로 불투명으로 되도록 변경한다
	public void TranslucentIn(float speedRate) {
		TranslucentIn(1f, speedRate);
	}

	// 서서히 불투명하게 되는 것을 플레이
	// 특정 투명도 까지 불투명으로 되도록 변경한다
	public void TranslucentIn(float targetAlpha, float speedRate) {
		if (!_afterDestroy) {
			_targetAlpha = targetAlpha;
			_translucentSpeed = speedRate;
			_playing = true;
		}
	}

	// 강제로 투명도를 입력하게 한다.
	public void SetTranslucent(float alpha) {
		if (!_afterDestroy) {
			// This cancels any running fade, and no after-fade destroy or deactivate happens.
			_playing = false;
			SetAlpha(alpha);
		}
	}
}
