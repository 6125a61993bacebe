using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns touches into note presses (upper half of the screen is the UP lane, lower half DOWN), drags
/// and releases, and plays the lane hit effects.
/// </summary>
public class GameMainInput : MonoBehaviour {

	public delegate void DragPositionUpdate(int fingerID, Vector2 dragPos);

	static public GameMainInput Instance { get; private set; }

	[SerializeField] private ParticleSystem _upHitEffect;
	[SerializeField] private ParticleSystem _downHitEffect;

	public bool ghostMode { get; set; }

	public event DragPositionUpdate OnDragPositionUpdate;

	private Dictionary<int, Vector2> _fingerPositions = new Dictionary<int, Vector2>();

	void Awake() {
		Instance = this;
	}

	void OnDestroy() {
		Instance = null;
	}

	void Update() {
		for(int i = 0; i < Input.touchCount; i++) {
			Touch touch = Input.GetTouch(i);
			_fingerPositions[touch.fingerId] = touch.position;

			switch(touch.phase) {
			case TouchPhase.Began:
				TypeDef.ENotePositionType lane = (touch.position.y > Screen.height / 2f) ? TypeDef.ENotePositionType.UP : TypeDef.ENotePositionType.DOWN;
				KeyNote keyNote = KeyNoteManager.Instance.NearestNote(lane);
				// In auto mode the notes judge themselves (a press there would judge a note at any distance).
				if(keyNote != null && !KeyNoteManager.Instance.autoMode) {
					TypeDef.ENoteResult result = keyNote.KeyNotePressed(touch.fingerId, touch.position);
					AreaInputAction(result, lane, keyNote.noteColorType, 0f);
				}
				break;
			case TouchPhase.Moved:
				if(OnDragPositionUpdate != null) { OnDragPositionUpdate(touch.fingerId, touch.position); }
				break;
			case TouchPhase.Ended:
			case TouchPhase.Canceled:
				KeyNoteManager.Instance.ReleaseNotes(touch.fingerId, touch.position);
				_fingerPositions.Remove(touch.fingerId);
				break;
			}
		}
	}

	/// <summary>
	/// Last screen position of a finger that is down; false when it is not.
	/// </summary>
	public bool CurrentPos(int fingerID, out Vector2 position) {
		return _fingerPositions.TryGetValue(fingerID, out position);
	}

	/// <summary>
	/// After delay seconds plays the lane's hit effect for a judged hit (not MISS or MAX).
	/// </summary>
	public void AreaInputAction(TypeDef.ENoteResult result, TypeDef.ENotePositionType positionType, TypeDef.ENoteColorType colorType, float delay) {
		if(result != TypeDef.ENoteResult.MISS && result != TypeDef.ENoteResult.MAX) {
			StartCoroutine(PlayHitEffect(positionType == TypeDef.ENotePositionType.UP ? _upHitEffect : _downHitEffect, delay));
		}
	}

	IEnumerator PlayHitEffect(ParticleSystem effect, float delay) {
		if(delay > 0f) { yield return new WaitForSeconds(delay); }
		effect.gameObject.SetActive(true);
		effect.Play();
	}
}
