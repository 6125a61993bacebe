using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns the notes, moves the ones still travelling, keeps the notes pressed and waiting for a
/// swipe or a hold end, plays the note effects and reports each judged note.
/// </summary>
public class KeyNoteManager : MonoBehaviour {

	public delegate void CheckedNoteResult(TypeDef.ENoteResult noteResult);

	static public KeyNoteManager Instance { get; private set; }

	[SerializeField] private bool _autoMode;
	public bool autoMode { get { return _autoMode; } set { _autoMode = value; } }

	[SerializeField] private float _perfectRange = 0.1f;
	public float perfectRange { get { return _perfectRange; } }

	[SerializeField] private float _greatRange = 0.2f;
	public float greatRange { get { return _greatRange; } }

	[SerializeField] private float _goodRange = 0.3f;
	public float goodRange { get { return _goodRange; } }

	[SerializeField] private float _inputRange = 0.5f;
	public float inputRange { get { return _inputRange; } }

	[SerializeField] private float _outRange = 0.3f;
	public float outRange { get { return _outRange; } }

	[SerializeField] private float _moveDirection = 1f;
	public float moveDirection { get { return _moveDirection; } }

	[SerializeField] private float _noteCheckPointX;
	public float noteCheckPointX { get { return _noteCheckPointX; } }

	[SerializeField] private float _noteCheckPointUpY;
	public float noteCheckPointUpY { get { return _noteCheckPointUpY; } }

	[SerializeField] private float _noteCheckPointDwY;
	public float noteCheckPointDwY { get { return _noteCheckPointDwY; } }

	[SerializeField] private float _noteInterval = 0.5f;
	public float noteInterval { get { return _noteInterval; } }

	[SerializeField] private string _skinSetName = "";
	public string skinSetName { get { return _skinSetName; } }

	[SerializeField] private KeyNote_Normal _normalNotePrefab;
	[SerializeField] private KeyNote_Drag _dragNotePrefab;
	[SerializeField] private KeyNote_Hold _holdNotePrefab;

	[SerializeField] private ParticleSystem _dragEffect;
	[SerializeField] private ParticleSystem _holdEffect;

	public event CheckedNoteResult OnCheckedNoteResult;

	// Parent of the travelling notes; a note detaches from it to stop.
	private Transform _noteRoot;
	private List<KeyNote> _keyNotes = new List<KeyNote>();
	private List<KeyNote> _pressingKeyNotes = new List<KeyNote>();

	void Awake() {
		Instance = this;
		_noteRoot = new GameObject("KeyNoteRoot").transform;
		_noteRoot.parent = transform;
	}

	void OnDestroy() {
		Instance = null;
	}

	void Update() {
		if(_noteRoot.childCount > 0) {
			_noteRoot.position += new Vector3(_moveDirection * StageManager.Instance.stageNoteSpeed * Time.deltaTime, 0f, 0f);
		}
	}

	/// <summary>
	/// Spawns a note that reaches the check line at noteBGMTime (BGM clock) at the stage note speed.
	/// holdNoteCount and holdEndType are used by hold notes only.
	/// </summary>
	public KeyNote SpawnNote(TypeDef.ENoteType noteType, TypeDef.ENotePositionType positionType, TypeDef.ENoteColorType colorType, float noteBGMTime,
	                         int holdNoteCount = 0, TypeDef.ENoteType holdEndType = TypeDef.ENoteType.HOLD_END,
	                         TypeDef.ENoteSpecialType specialType = TypeDef.ENoteSpecialType.NONE, bool first = false, bool last = false) {
		KeyNote prefab = _normalNotePrefab;
		if(noteType >= TypeDef.ENoteType.DRAG) { prefab = _dragNotePrefab; }
		else if(noteType >= TypeDef.ENoteType.HOLD && noteType <= TypeDef.ENoteType.HOLD_R) { prefab = _holdNotePrefab; }

		// A note that has faded out (inactive) is reused.
		KeyNote keyNote = null;
		foreach(KeyNote note in _keyNotes) {
			if(!note.gameObject.activeSelf && note.GetType() == prefab.GetType()) { keyNote = note; break; }
		}
		if(keyNote == null) {
			keyNote = Instantiate(prefab);
			_keyNotes.Add(keyNote);
		}
		keyNote.transform.parent = _noteRoot;

		float spawnX = _noteCheckPointX - _moveDirection * StageManager.Instance.stageNoteSpeed * (noteBGMTime - AudioManager.Instance.bgmTime);
		keyNote.InitKeyNote(noteBGMTime, spawnX, noteType, colorType, specialType, positionType, first, last);
		if(keyNote.isHold) {
			((KeyNote_Hold)keyNote).HoldSetting(holdNoteCount, holdEndType);
		}
		return keyNote;
	}

	/// <summary>
	/// The unfinished note of the lane nearest to the check line, leaving out pressed notes; null when none.
	/// </summary>
	public KeyNote NearestNote(TypeDef.ENotePositionType positionType) {
		KeyNote nearest = null;
		float nearestGap = 0f;
		foreach(KeyNote note in _keyNotes) {
			if(note.gameObject.activeSelf && !note.finished && note.notePositionType == positionType && !_pressingKeyNotes.Contains(note)) {
				float gap = Mathf.Abs(note.noteTransform.position.x - _noteCheckPointX);
				if(nearest == null || gap < nearestGap) { nearest = note; nearestGap = gap; }
			}
		}
		return nearest;
	}

	/// <summary>
	/// Lifting a finger releases the pressed notes (each note checks the finger itself).
	/// </summary>
	public void ReleaseNotes(int fingerID, Vector3 releasePos) {
		foreach(KeyNote note in _pressingKeyNotes.ToArray()) {
			note.KeyNoteReleased(fingerID, releasePos);
		}
	}

	public void AddPressingKeyNote(KeyNote keyNote) {
		_pressingKeyNotes.Add(keyNote);
	}

	public void NoteFinished(KeyNote keyNote, TypeDef.ENoteResult result) {
		// A held note that ends stops the hold effect and the charge.
		if(_pressingKeyNotes.Remove(keyNote) && keyNote.isHold) { NoteHoldStop(keyNote.noteTransform.position); }
		if(OnCheckedNoteResult != null) { OnCheckedNoteResult(result); }
	}

	public void NoteHoldStart(KeyNote_Hold keyNote, TypeDef.ENoteResult result) {
		_pressingKeyNotes.Add(keyNote);
		PlayEffect(_holdEffect, keyNote.noteTransform.position, 0f);
		if(PlayerCharacter.Instance != null) { PlayerCharacter.Instance.character.StartCharge(); }
	}

	public void NoteHoldStop(Vector3 position) {
		_holdEffect.transform.position = position;
		_holdEffect.Stop();
		if(PlayerCharacter.Instance != null) { PlayerCharacter.Instance.character.CancelCharage(); }
	}

	public void PlayDragEffect(TypeDef.ENoteResult result, Vector3 effectPos, float angle) {
		PlayEffect(_dragEffect, effectPos, angle);
	}

	void PlayEffect(ParticleSystem effect, Vector3 position, float angle) {
		effect.transform.position = position;
		effect.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
		effect.gameObject.SetActive(true);
		effect.Play();
	}
}
