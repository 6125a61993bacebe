/*
 * Provides scene-wide runtime helpers through a static Instance. It clones objects under a shared
 * root and destroys them all in OnDestroy, converts between pixels and world units through
 * tk2dCamera, and sorts component lists by x. It plays particles and sprite animations and hides
 * them when done, and shakes or zooms the cameras collected in Awake. Two overlay sprites carry
 * the screen effects: a pulsing red emergency tint on the stage layer, a counted colored flash on
 * the UI layer, and a black dimming overlay on either. While a layer's black flag is set, the
 * emergency and warning coroutines stop writing that sprite's color and leave it shown when they
 * end.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class GameUtil : MonoBehaviour {

	static public GameUtil Instance { get; private set; }
	
	/// <summary>
	/// The first camera's position is the zoom origin. Cameras with an ObjectShake are shaken, and
	/// tk2dCameras whose names contain Camera_1 to Camera_4 are zoomed.
	/// </summary>
	[SerializeField] private Camera[] _gameCameras;

	[SerializeField] private UISprite _uiLayerEffect;
	[SerializeField] private UISprite _stageLayerEffect;
	
	[SerializeField] private GameObject _baseEmptyObject;
	
	/// <summary>
	/// Static, so it outlives any one instance. It holds every object made by the three instantiate
	/// helpers so that OnDestroy can destroy them.
	/// </summary>
	static private List<GameObject> _runtimeInstantiateObject = new List<GameObject>();
	
	/// <summary>
	/// Besides being the zoom home position, twice this value is the far edge the zoomed view is
	/// kept inside, with zero as the near edge.
	/// </summary>
	private Vector2 _cameraOriginPos = Vector2.zero;
	
	/// <summary>
	/// Counts the CheckParticleEndDeactive runs currently holding each particle, so that only the
	/// last one to finish stops it.
	/// </summary>
	private Dictionary<ParticleSystem, int> _playingParticle = new Dictionary<ParticleSystem, int>();
	
	private BetterList<ObjectShake> _shakeCameras = new BetterList<ObjectShake>();

	private BetterList<tk2dCamera> _zoomCameras = new BetterList<tk2dCamera>();
	private Vector2 _zoomTargetPos = Vector2.zero;
	private float _destZoomFactor = 1f;
	private float _currentZoomFactor = 1f;
	private float _zoomSpeed;

	private bool _stageLayerBlack = false;
	private bool _uiLayerBlack = false;

	private bool _emergencyOn = false;

	private bool _warningOn = false;
	private float _warningSpeed = 2f;
	private int _warningCount = 0;

	void Awake() {
		Instance = this;

		if(_gameCameras.Length >= 1 && _gameCameras[0] != null) {
			_cameraOriginPos = _gameCameras[0].transform.position;
		}

		for(int i = 0; i < _gameCameras.Length; ++i) {
			ObjectShake shake = _gameCameras[i].GetComponent<ObjectShake>();
			if(shake != null) {
				_shakeCameras.Add(shake);
			}

			tk2dCamera zoom = _gameCameras[i].GetComponent<tk2dCamera>();
			if(zoom != null) {
				if(zoom.name.Contains("Camera_1") || zoom.name.Contains("Camera_2")
					|| zoom.name.Contains("Camera_3") || zoom.name.Contains("Camera_4")) {
					_zoomCameras.Add(zoom);
				}
			}
		}

		_uiLayerEffect.gameObject.SetActive(false);
		_stageLayerEffect.gameObject.SetActive(false);
	}

	void OnDestroy() {
		if(_runtimeInstantiateObject != null) {
			foreach(GameObject go in _runtimeInstantiateObject)
				Destroy(go);

			_runtimeInstantiateObject.Clear();
		}

		Instance = null;
	}

	/// <summary>
	/// Scales a pixel length by world extent width per native pixel, then divides by the
	/// orthographic size; screenPosToPixelPos applies the inverse. Example: an extent width of 2, a
	/// native width of 1000 and a size of 1 map 500 pixels to 1.
	/// </summary>
	static public float pixelPosToScreenPos(float pixelValue) {
		return (((tk2dCamera.Instance.NativeScreenExtents.width / tk2dCamera.Instance.NativeResolution.x) * pixelValue) / tk2dCamera.Instance.CameraSettings.orthographicSize);
	}

	static public float screenPosToPixelPos(float screenValue) {
		return ((((tk2dCamera.Instance.NativeResolution.x / tk2dCamera.Instance.NativeScreenExtents.width) * screenValue) * tk2dCamera.Instance.CameraSettings.orthographicSize));
	}

	/// <summary>
	/// A null original returns null. The clone is tracked for destruction in OnDestroy and put
	/// under parent, or else under GameSetting's runtime root, so a GameSetting instance must
	/// exist. Only after that is it given its active state.
	/// </summary>
	static public GameObject SafeInstantiate(GameObject original, bool bActive, GameObject parent = null) {
		if(original != null) {
			GameObject ins_obj = Instantiate(original);
			if(ins_obj != null) {
				_runtimeInstantiateObject.Add(ins_obj);

				if(parent != null) {
					ins_obj.transform.parent = parent.transform;
				}
				else {
					ins_obj.transform.parent = GameSetting.Instance.runtimeGORoot.transform;
				}

				ins_obj.SetActive(bActive);
			}

			return ins_obj;
		}

		return null;
	}

	static public T SafeInstantiate<T>(T original, bool bActive = true, GameObject parent = null) where T : Component {
		if(original != null) {
			T comp = Instantiate(original);
			if(comp != null) {
				_runtimeInstantiateObject.Add(comp.gameObject);

				if(parent != null) {
					comp.transform.parent = parent.transform;
				}
				else {
					comp.transform.parent = GameSetting.Instance.runtimeGORoot.transform;
				}

				comp.gameObject.SetActive(bActive);
			}

			return comp;
		}

		return null;
	}

	static public GameObject EmptyGameObjectInstantiate(bool bActive, GameObject parent = null) {
		if(Instance._baseEmptyObject != null) {
			GameObject new_empty = Instantiate(Instance._baseEmptyObject, Vector3.zero, Quaternion.identity) as GameObject;
			if(new_empty != null) {
				_runtimeInstantiateObject.Add(new_empty);
				
				if(parent != null) {
					new_empty.transform.parent = parent.transform;
				}
				else {
					new_empty.transform.parent = GameSetting.Instance.runtimeGORoot.transform;
				}
				
				new_empty.SetActive(bActive);
			}
			
			return new_empty;
		}
		
		return null;
	}

	/// <summary>
	/// GameObject 리스트 혹은 스크립트 대상 리스트를 x 좌표를 기준으로 오름차순으로 정렬한다.
	/// </summary>
	static int SmallPosX<T> (T p1, T p2) where T : Component {
		if(p1.transform.position.x < p2.transform.position.x) {
			return -1;
		}
		else if(p1.transform.position.x > p2.transform.position.x) {
			return 1;
		}
		
		return 0;
	}

	/// <summary>
	/// GameObject 리스트 혹은 스크립트 대상 리스트를 x 좌표를 기준으로 내림차순으로 정렬한다.
	/// </summary>
	static int LargePosX<T> (T p1, T p2) where T : Component {
		if(p1.transform.position.x > p2.transform.position.x) {
			return -1;
		}
		else if(p1.transform.position.x < p2.transform.position.x) {
			return 1;
		}
		
		return 0;
	}

	static public void SortSmallOrderX<T>(ref BetterList<T> sortList) where T : Component {
		sortList.Sort(SmallPosX);
	}

	static public void SortBigOrderX<T>(ref BetterList<T> sortList) where T : Component {
		sortList.Sort(LargePosX);
	}

	public void PlayParticle(ParticleSystem particle) {
		if(particle != null) {
			particle.gameObject.SetActive(true);
			particle.Play();
		}
	}
	
	public void StopParticle(ParticleSystem particle) {
		if(particle != null) {
			particle.Stop();
			particle.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// StopAllCoroutines ends every coroutine of this component, not only the particle ones: zoom
	/// and screen effects end too. Their flags are left as they are; AllScreenEffectOff resets
	/// those. Then each active ParticleSystem in the scene is stopped and hidden.
	/// </summary>
	public void AllParticleStop() {
		StopAllCoroutines();
		_playingParticle.Clear();

		ParticleSystem[] active_particles = FindObjectsOfType(typeof(ParticleSystem)) as ParticleSystem[];
		foreach(ParticleSystem particle in active_particles) {
			particle.Stop();
			particle.gameObject.SetActive(false);
		}
	}

	public Coroutine PlayParticleEndDeactive(ParticleSystem particle, float delayTime = 0f) {
		return StartCoroutine(CheckParticleEndDeactive(particle, delayTime));
	}

	private IEnumerator CheckParticleEndDeactive(ParticleSystem particle, float delayTime) {
		if(particle != null) {
			if(delayTime > 0f) {
				yield return new WaitForSeconds(delayTime);
			}

			PlayParticle(particle);

			if(_playingParticle.ContainsKey(particle) == false) {
				_playingParticle.Add(particle, 1);
			}
			else {
				_playingParticle[particle]++;
			}

			// The wait lasts about one duration and ends early once the object is deactivated, for
			// example by DelayStopParticle, or is destroyed.
			float time = particle.duration;
			while(particle != null && (particle.gameObject.activeInHierarchy && time >= 0f)) {
				time -= Time.deltaTime;
				yield return null;
			}

			if(_playingParticle.ContainsKey(particle)) {
				// Example: two overlapping runs raise the count to 2. The first to finish leaves 1
				// and the particle keeps playing; the second reaches 0 and stops it.
				if(--_playingParticle[particle] == 0) {
					_playingParticle.Remove(particle);
					StopParticle(particle);
				}
			}
			
			yield break;
		}
	}

	/// <summary>
	/// Stops and hides the particle after the delay without touching its count. A
	/// CheckParticleEndDeactive run on the same particle then leaves its wait, because the object
	/// is inactive, and releases its count.
	/// </summary>
	public Coroutine DelayStopParticle(ParticleSystem particle, float delayTime) {
		return StartCoroutine(CheckDelayStopParticle(particle, delayTime));
	}

	private IEnumerator CheckDelayStopParticle(ParticleSystem particle, float delayTime) {
		if(particle != null) {
			if(delayTime > 0f) {
				yield return new WaitForSeconds(delayTime);
			}

			StopParticle(particle);
			
			yield break;
		}
	}

	public void AnimEndDeactive(tk2dSpriteAnimator animator, string animName) {
		StartCoroutine(CheckAnimEndDeactive(animator, animName));
	}

	/// <summary>
	/// The clip restarts from its first frame. Only Once, RandomFrame and Single clips are waited
	/// out; for any other wrap mode the coroutine reaches its end without yielding, so the object
	/// is hidden again within the same call.
	/// </summary>
	private IEnumerator CheckAnimEndDeactive(tk2dSpriteAnimator animator, string animName) {
		if(animator != null) {
			animator.gameObject.SetActive(true);
			animator.Stop();
			animator.Play(animName);

			if(animator.CurrentClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once
				|| animator.CurrentClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.RandomFrame
				|| animator.CurrentClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Single) {
				while(animator.Playing) {
					yield return null;
				}
			}

			animator.gameObject.SetActive(false);

			yield break;
		}
	}

	public void CameraShake(int intensity) {
		for(int i = 0; i < _shakeCameras.size; i++) {
			if(_shakeCameras[i] != null) {
				_shakeCameras[i].PlayShake(intensity);
			}
		}
	}

	/// <summary>
	/// Resetting first stops a running zoom and puts the cameras back at factor 1 on the origin, so
	/// every zoom starts from factor 1. A zero target means the origin. The coroutine is started by
	/// name so that ResetCameraZoom can stop it by name.
	/// </summary>
	public Coroutine CameraZoom(Vector2 targetPos, float zoomFactor, float zoomSpeed) {
		ResetCameraZoom();

		if(targetPos == Vector2.zero) {
			targetPos = _cameraOriginPos;
		}
		
		_zoomTargetPos = targetPos;
		_destZoomFactor = zoomFactor;
		_zoomSpeed = zoomSpeed;

		return StartCoroutine("PlayingCameraZoom");
	}

	public void ResetCameraZoom() {
		StopCoroutine("PlayingCameraZoom");

		_currentZoomFactor = 1f;

		for(int i = 0; i < _zoomCameras.size; i++) {
			if(_zoomCameras[i] != null) {
				_zoomCameras[i].ZoomFactor = _currentZoomFactor;
				_zoomCameras[i].transform.position = _cameraOriginPos;
			}
		}
	}

	/// <summary>
	/// The cameras jump to the target, then the factor moves toward _destZoomFactor at the absolute
	/// speed per second, with the sign set by direction. Example: going from 1 to 2 at speed 0.5
	/// takes 2 seconds.
	/// </summary>
	private IEnumerator PlayingCameraZoom() {
		for(int i = 0; i < _zoomCameras.size; i++) {
			if(_zoomCameras[i] != null) {
				_zoomCameras[i].transform.position = _zoomTargetPos;
			}
		}
		
		_zoomSpeed = Mathf.Abs(_zoomSpeed);
		
		if(_destZoomFactor < _currentZoomFactor) {
			_zoomSpeed *= -1f;
		}
		
		while(_currentZoomFactor != _destZoomFactor) {
			_currentZoomFactor += (Time.deltaTime * _zoomSpeed);
			
			if((_zoomSpeed > 0f && _currentZoomFactor >= _destZoomFactor) || (_zoomSpeed < 0f && _currentZoomFactor <= _destZoomFactor)) {
				_currentZoomFactor = _destZoomFactor;
			}
			
			// Half the native resolution divided by the factor is half the visible area in pixels;
			// it is converted to world units for the edge checks.
			float currentResolutionX = (tk2dCamera.Instance.NativeResolution.x / 2) / _currentZoomFactor;
			float currentResolutionY = (tk2dCamera.Instance.NativeResolution.y / 2) / _currentZoomFactor;
			float posX = pixelPosToScreenPos(currentResolutionX);
			float posY = pixelPosToScreenPos(currentResolutionY);
			
			Vector2 offset = Vector2.zero;
			
			// The view is shifted so the visible area stays between zero and twice the origin on
			// each axis. Example: with origin x 5 and half width 2.5, a target x of 1 gives offset
			// 1.5 and view x 2.5; a target x of 9 gives offset -1.5 and view x 7.5.
			if((_zoomTargetPos.x - posX) < 0f) {
				offset.x = posX - _zoomTargetPos.x;
			}
			else if((_zoomTargetPos.x + posX) > (_cameraOriginPos.x * 2f)) {
				offset.x = (_cameraOriginPos.x * 2f) - (_zoomTargetPos.x + posX);
			}
			
			if((_zoomTargetPos.y - posY) < 0f) {
				offset.y = posY - _zoomTargetPos.y;
			}
			else if((_zoomTargetPos.y + posY) > (_cameraOriginPos.y * 2f)) {
				offset.y = (_cameraOriginPos.y * 2f) - (_zoomTargetPos.y + posY);
			}

			Vector2 viewTargetPos = _zoomTargetPos;
			viewTargetPos += offset;

			for(int i = 0; i < _zoomCameras.size; i++) {
				if(_zoomCameras[i] != null) {
					_zoomCameras[i].ZoomFactor = _currentZoomFactor;
					_zoomCameras[i].transform.position = viewTargetPos;
				}
			}
			
			yield return null;
		}
	}

	public void EmergencyScreenOn() {
		// The flag prevents a second pulse coroutine. Turning it off only clears the flag, and the
		// coroutine ends at its next loop check; turned on again before that, the old one is
		// stopped by name.
		if(_emergencyOn == false) {
			_emergencyOn = true;
			StopCoroutine("EmergencyScreenEffect");
			StartCoroutine("EmergencyScreenEffect");
		}
	}

	public void EmergencyScreenOff() {
		_emergencyOn = false;
	}

	/// <summary>
	/// Pulses the stage overlay red, with alpha going between 0 and 0.2 at 1 per second, then rests
	/// 0.5 seconds at zero, making about 0.9 seconds per cycle. While the stage layer is black, the
	/// color is not written and the rest becomes a wait until the black overlay clears.
	/// </summary>
	private IEnumerator EmergencyScreenEffect() {
		_stageLayerEffect.gameObject.SetActive(true);
		Color deltaColor = Color.red;
		deltaColor.a = 0f;

		float alphaSpeed = 1f;
		float destAlpha = 0.2f;

		while(_emergencyOn) {
			deltaColor.a += alphaSpeed * Time.deltaTime;

			if(deltaColor.a >= destAlpha) {
				deltaColor.a = destAlpha;
				alphaSpeed *= -1f;
			}
			else if(deltaColor.a <= 0f) {
				deltaColor.a = 0f;
				alphaSpeed *= -1f;
			}

			if(_stageLayerBlack == false) {
				_stageLayerEffect.color = deltaColor;
			}

			if(deltaColor.a == 0f) {
				if(_stageLayerBlack == false) {
					yield return new WaitForSeconds(0.5f);
				}
				else {
					while(_stageLayerBlack) {
						yield return null;
					}
				}
			}
			else {
				yield return null;
			}

			if(_stageLayerEffect.gameObject.activeSelf == false) {
				_stageLayerEffect.gameObject.SetActive(true);
			}
		}

		if(_stageLayerBlack == false) {
			_stageLayerEffect.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// The first call starts the flash with this color and count. Calls made while it runs keep the
	/// color and raise the remaining count to the larger of the two. The speed is overwritten on
	/// every call, sign included, and the coroutine flips that sign at each end of a fade.
	/// </summary>
	public void WarningScreen(int count, Color color, float alphaSpeed = 2f) {
		if(_warningOn == false) {
			_warningOn = true;
			_warningCount = count;
			StartCoroutine(WarningScreenEffect(color));
		}
		else {
			_warningCount = Mathf.Max(_warningCount, count);
		}

		_warningSpeed = alphaSpeed;
	}

	/// <summary>
	/// Fades alpha between 0 and 0.5, and each return to zero spends one count. Example: a count of
	/// 2 at speed 2 gives two flashes of 0.5 seconds each. A count of zero or less ends at once and
	/// hides the sprite.
	/// </summary>
	private IEnumerator WarningScreenEffect(Color color) {
		_uiLayerEffect.gameObject.SetActive(true);
		Color deltaColor = color;
		deltaColor.a = 0f;
		
		float destAlpha = 0.5f;
		
		while(_warningCount > 0) {
			deltaColor.a += _warningSpeed * Time.deltaTime;
			
			if(deltaColor.a >= destAlpha) {
				deltaColor.a = destAlpha;
				_warningSpeed *= -1f;
			}
			else if(deltaColor.a <= 0f) {
				deltaColor.a = 0f;
				_warningSpeed *= -1f;
				
				--_warningCount;
			}

			if(_uiLayerBlack == false) {
				_uiLayerEffect.color = deltaColor;
			}

			if(_uiLayerEffect.gameObject.activeSelf == false) {
				_uiLayerEffect.gameObject.SetActive(true);
			}

			yield return null;
		}

		_warningOn = false;

		if(_uiLayerBlack == false) {
			_uiLayerEffect.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// With characterFront, the player character moves to the DRARINOR_UIForward layer; the off
	/// path and the end of a fade to zero put it back on DRARINOR_Unit. With fade, alpha rises from
	/// 0 and the coroutine is returned; otherwise alpha jumps to alphaBlack and null is returned.
	/// </summary>
	public Coroutine ScreenBlackEffectOn(EScreenEffectLayer type, float alphaBlack, bool characterFront, bool fade) {
		if(characterFront) {
			PlayerCharacter.Instance.character.gameObject.layer = LayerMask.NameToLayer("DRARINOR_UIForward");
		}

		UISprite black_effect = null;
		
		if(type == EScreenEffectLayer.STAGE_LAYER) {
			_stageLayerBlack = true;
			black_effect = _stageLayerEffect;
		}
		else if(type == EScreenEffectLayer.UI_LAYER) {
			_uiLayerBlack = true;
			black_effect = _uiLayerEffect;
		}

		black_effect.color = Color.black;
		black_effect.gameObject.SetActive(true);

		if(fade) {
			black_effect.alpha = 0f;
			return StartCoroutine(ScreenBlackEffect(black_effect, alphaBlack));
		}
		else {
			black_effect.alpha = alphaBlack;
		}

		return null;
	}

	/// <summary>
	/// Keeps the current alpha so that a fade out starts from the level shown. With fade, the
	/// coroutine clears the flag and restores the layer once alpha reaches 0.
	/// </summary>
	public Coroutine ScreenBlackEffectOff(EScreenEffectLayer type, bool fade) {
		UISprite black_effect = null;

		if(type == EScreenEffectLayer.STAGE_LAYER) {
			black_effect = _stageLayerEffect;
		}
		else if(type == EScreenEffectLayer.UI_LAYER) {
			black_effect = _uiLayerEffect;
		}

		black_effect.color = new Color(0f, 0f, 0f, black_effect.alpha);
		black_effect.gameObject.SetActive(true);

		if(fade) {
			return StartCoroutine(ScreenBlackEffect(black_effect, 0f));
		}
		else {
			black_effect.gameObject.SetActive(false);
			PlayerCharacter.Instance.character.gameObject.layer = LayerMask.NameToLayer("DRARINOR_Unit");
			// As at the end of a fade, the overlay is no longer black.
			if(type == EScreenEffectLayer.STAGE_LAYER) {
				_stageLayerBlack = false;
			}
			else if(type == EScreenEffectLayer.UI_LAYER) {
				_uiLayerBlack = false;
			}
		}

		return null;
	}

	/// <summary>
	/// Moves alpha toward the target at 1 per second, in a direction fixed at the start, and clamps
	/// on arrival so the Approximately test ends the loop. Example: going from 0 to 0.6 takes 0.6
	/// seconds.
	/// </summary>
	private IEnumerator ScreenBlackEffect(UISprite blackEffect, float alphaBlack) {
		float direction = 1f;

		if(blackEffect.alpha > alphaBlack) {
			direction = -1f;
		}

		while(Mathf.Approximately(blackEffect.alpha, alphaBlack) == false) {
			blackEffect.alpha += (Time.deltaTime * direction);
			
			if(direction > 0f && blackEffect.alpha >= alphaBlack) {
				blackEffect.alpha = alphaBlack;
			}
			else if(direction < 0f && blackEffect.alpha <= alphaBlack) {
				blackEffect.alpha = alphaBlack;
			}
			
			yield return null;
		}

		// Only a fade to zero hides the sprite, restores the character's layer and clears the flag
		// of whichever overlay it was.
		if(Mathf.Approximately(alphaBlack, 0f)) {
			blackEffect.gameObject.SetActive(false);
			PlayerCharacter.Instance.character.gameObject.layer = LayerMask.NameToLayer("DRARINOR_Unit");

			if(blackEffect == _stageLayerEffect) {
				_stageLayerBlack = false;
			}
			else if(blackEffect == _uiLayerEffect) {
				_uiLayerBlack = false;
			}
		}
	}

	/// <summary>
	/// Hides both overlays and clears every flag and the warning count. Running emergency and
	/// warning coroutines then exit at their next check and, with the black flags cleared, hide
	/// their sprites.
	/// </summary>
	public void AllScreenEffectOff() {
		_uiLayerEffect.gameObject.SetActive(false);
		_stageLayerEffect.gameObject.SetActive(false);
		_stageLayerBlack = false;
		_uiLayerBlack = false;
		_emergencyOn = false;
		_warningOn = false;
		_warningCount = 0;
	}
}
