/*
 * Base for rhythm notes judged by their horizontal distance from a check point. InitKeyNote
 * activates the note at its spawn x and lane y, resets its state, and picks an exit x beyond the
 * screen edge it heads for. Each LateUpdate, TickKeyNote auto-presses in auto mode, reports a miss
 * once the note is past outRange, starts the ghost fade, and stops judging at the exit.
 * KeyNotePressed turns distance into a result through nested ranges. NoteEnd and Finished end the
 * note once and report it to KeyNoteManager. Subclasses provide normal, hold and drag behavior.
 */
using UnityEngine;

public abstract class KeyNote : MonoBehaviour {
	
	[SerializeField] protected tk2dSpriteAnimator _keyNote;
	[SerializeField] protected tk2dSprite _specialMark;

	/// <summary>
	/// Set when the ghost fade starts, so it runs once per spawn.
	/// </summary>
	bool _checkedGhost;
	/// <summary>
	/// True while the note can still be judged; cleared on a press result, on finish, or at the
	/// exit x.
	/// </summary>
	protected bool _noteChecking;
	/// <summary>
	/// Sign from the manager that turns x differences into a gap ahead of (positive) or past
	/// (negative) the check point.
	/// </summary>
	protected float _moveDirection;
	/// <summary>
	/// Arrival time is the BGM time at which the note should reach the check point; spawn time
	/// detects a BGM loop.
	/// </summary>
	protected float _noteDestPosX, _noteArrivalTime, _noteSpawnedBGMTime;
	protected KeyNoteManager _keyNoteManager;
	protected RuntimeTranslucent _translucentor;

	public TypeDef.ENotePositionType notePositionType { get; protected set; }
	public TypeDef.ENoteColorType noteColorType { get; protected set; }
	public TypeDef.ENoteSpecialType noteSpecialType { get; protected set; }
	public bool firstNote { get; protected set; }
	public bool lastNote { get; protected set; }
	public int pressedFingerID { get; protected set; }
	public bool finished {get; protected set;}
	public Transform noteTransform { get; protected set; }

	public virtual bool isNormal { get { return false; } }
	public virtual bool isHold { get { return false; } }
	public virtual bool isDrag { get { return false; } }
	public Color spriteColor { get { return _keyNote.Sprite.color;}}

	public float noteArrivalRemainTime {
		get{
			float bgmTime = AudioManager.Instance.bgmTime;
			// If the BGM has looped since spawn, the track length is added. For example, with
			// total 120, spawn 118, arrival 122 and now 1, this gives 121 and 1 second remaining.
			if(bgmTime < _noteSpawnedBGMTime) {bgmTime = StageManager.Instance.currentBGMSetting.bgmTotalTime + AudioManager.Instance.bgmTime;}
			return _noteArrivalTime - bgmTime;
		}
	}

	void Awake()
	{
		_keyNoteManager = KeyNoteManager.Instance;
		_translucentor = GetComponent<RuntimeTranslucent>();
		noteTransform = transform;
	}

	void LateUpdate()
	{
		if(!finished)
		{
			TickKeyNote();
		}
	}

	protected virtual void TickKeyNote()
	{
		if(_noteChecking)
		{
			if(_keyNoteManager.autoMode)
			{
				Vector3 pos = noteTransform.position;
				// In auto mode, the note is pressed on the frame it reaches or passes the check
				// point, after snapping onto it.
				if ((_keyNoteManager.noteCheckPointX - pos.x) * _moveDirection <= 0f) 
				{
					pos.x = _keyNoteManager.noteCheckPointX;
					noteTransform.position = pos;
					TypeDef.ENoteResult result = KeyNotePressed (100, Vector2.zero);
					GameScript.Instance.UseAutoItem ();
					GameMainInput.Instance.AreaInputAction (result, notePositionType, noteColorType, 0f);
					if(isDrag==true)
					{
						KeyNote_Drag drag = this as KeyNote_Drag;
						drag.DragEnd(result, pos);
					}
				}
			}
			else if ((noteTransform.position.x - _keyNoteManager.noteCheckPointX) * _moveDirection > KeyNoteManager.Instance.outRange) {
				if(isNormal || isDrag) { NoteEnd (TypeDef.ENoteResult.MISS, false); }
				else if(isHold) { KeyNote_Hold hold = this as KeyNote_Hold; hold.HoldMiss(); }
			}

			if(GameMainInput.Instance.ghostMode || StageManager.Instance.challengeGhostMode)
			{
				if(!_checkedGhost)
				{
					// Starts fading within 1.5 units before the check point, or anywhere past it.
					if((_keyNoteManager.noteCheckPointX - noteTransform.position.x) * _moveDirection <= 1.5f)
					{
						_checkedGhost = true;
						_translucentor.TranslucentOut(false, false, StageManager.Instance.stageNoteSpeed);
					}
				}
			}
		}

		// At the exit x, judging stops and the note is detached, but it still ticks until
		// finished.
		if((_moveDirection > 0 && noteTransform.position.x >= _noteDestPosX) ||
		   (_moveDirection < 0 && noteTransform.position.x <= _noteDestPosX))
		{
			transform.parent = null;
			_noteChecking = false;
		}
	}

	protected void NoteEnd(TypeDef.ENoteResult result, bool stopMove)
	{
		// Only the first end reports to the manager; later calls do nothing.
		if(!finished)
		{
			Finished(stopMove);
			_keyNoteManager.NoteFinished(this, result);
		}
	}

	public void Finished(bool stopMove)
	{
		if(!finished)
		{
			_translucentor.TranslucentOut(false, true, 2f);
			_noteChecking = false;
			// Marking the note finished stops LateUpdate from ticking it.
			finished = true;
			if(stopMove) { transform.parent = null; }
		}
	}

	public virtual void InitKeyNote(float noteBGMTime, float spawnX, TypeDef.ENoteType noteType, TypeDef.ENoteColorType colorType,
	                               TypeDef.ENoteSpecialType specialType, TypeDef.ENotePositionType notePosType, bool first, bool last)
	{
		gameObject.SetActive (true);
		_noteArrivalTime = noteBGMTime;
		_noteSpawnedBGMTime = AudioManager.Instance.bgmTime;
		
		Vector3 notePos = noteTransform.position;
		notePos.x = spawnX;
		notePositionType = notePosType;
		// Other position types keep their current y.
		if(notePositionType == TypeDef.ENotePositionType.UP) {notePos.y = _keyNoteManager.noteCheckPointUpY; }
		else if(notePositionType == TypeDef.ENotePositionType.DOWN) { notePos.y = _keyNoteManager.noteCheckPointDwY; }
		noteTransform.position = notePos;
		
		firstNote = first;
		lastNote = last;
		
		ResetKeyNoteData (colorType, specialType);

		// The first note is drawn 10% larger.
		if(firstNote) {_keyNote.transform.localScale = new Vector3 (1.1f, 1.1f, 1f);}
		else { _keyNote.transform.localScale = Vector3.one; }

		float screenCenterX =  PlayInfomation.Instance.topmostUI.screenWidth/2;
		// The exit x lies 0.3 of half the screen width beyond the far edge. With width 1000, a
		// note spawned at 900 exits at 500 - 650 = -150, and one spawned at 100 exits at 1150.
		float outDirection = 1.3f;
		if(notePos.x > screenCenterX) {outDirection *= -1;}
		_noteDestPosX = (screenCenterX + (screenCenterX*outDirection));
		// Notes spawned left of center get x scale -1, and the others get 1.
		if(outDirection > 0) {Vector3 scale = noteTransform.localScale; scale.x = -1; noteTransform.localScale = scale;}
		else {Vector3 scale = noteTransform.localScale; scale.x = 1; noteTransform.localScale = scale;}
		_checkedGhost = false;
	}

	public void ResetKeyNoteData(TypeDef.ENoteColorType colorType, TypeDef.ENoteSpecialType specialType = TypeDef.ENoteSpecialType.NONE)
	{
		noteColorType = colorType;
		noteSpecialType = specialType;
		
		SetKeyNoteAlpha (1f);
		SetKeyNoteColorType (noteColorType);
		SetKeyNoteSpecialMark (noteSpecialType);
		
		// No finger yet; judging restarts and the direction is re-read from the manager.
		pressedFingerID = -1;
		_noteChecking = true;
		_moveDirection = _keyNoteManager.moveDirection;
		finished = false;
	}

	public void SetKeyNoteAlpha(float alphaValue)
	{
		if(_translucentor != null)
		{
			_translucentor.SetTranslucent(alphaValue);
		}
	}

	public bool CheckScreenIn(float screenRate)
	{
		// Tests whether the note lies in the screenRate fraction of the screen on the side it
		// heads for. For example, with width 1000, rate 0.5 and a leftward direction, this is true
		// once x is below 500.
		if(_moveDirection < 0)
		{
			if(noteTransform.position.x < PlayInfomation.Instance.topmostUI.screenWidth * screenRate) { return true; }
		}
		else {
			if(noteTransform.position.x > PlayInfomation.Instance.topmostUI.screenWidth * (1-screenRate)) { return true; }
		}
		return false;
	}
	
	public void ChangeNotePositionType()
	{
		// Swaps the lane between UP and DOWN; finished notes and other position types are left as
		// they are.
		if(!finished)
		{
			Vector3 pos = noteTransform.position;
			if(notePositionType == TypeDef.ENotePositionType.UP)
			{
				notePositionType = TypeDef.ENotePositionType.DOWN;
				pos.y = _keyNoteManager.noteCheckPointDwY; noteTransform.position = pos;
			}
			else if(notePositionType == TypeDef.ENotePositionType.DOWN) 
			{
				notePositionType = TypeDef.ENotePositionType.UP;
				pos.y = _keyNoteManager.noteCheckPointUpY; noteTransform.position = pos;
			}
		}
	}

	public virtual TypeDef.ENoteResult KeyNotePressed(int fingerID, Vector2 pressPos)
	{
		pressedFingerID = fingerID;
		TypeDef.ENoteResult result = TypeDef.ENoteResult.MAX;
		// Auto mode ignores position. The result is AUTO by default and PERFECT for challenge auto
		// items. For other auto items, a roll below the item's value upgrades the result to that
		// item's grade.
		if(_keyNoteManager.autoMode)
		{
			result = TypeDef.ENoteResult.AUTO;
			if(GameScript.Instance.autoItem != null)
			{
				if(GameScript.Instance.autoItem.itemType == TypeDef.EInGameItemType.CHALLENGE_AUTO1 ||
				   GameScript.Instance.autoItem.itemType == TypeDef.EInGameItemType.CHALLENGE_AUTO2 ||
				   GameScript.Instance.autoItem.itemType == TypeDef.EInGameItemType.CHALLENGE_AUTO3)
				{
					result = TypeDef.ENoteResult.PERFECT;
				}
				else if(UnityEngine.Random.Range(0, 100) < GameScript.Instance.autoItem.value)
				{
					if(GameScript.Instance.autoItem.itemType == TypeDef.EInGameItemType.AUTO_GOOD) { result = TypeDef.ENoteResult.GOOD; }
					else if(GameScript.Instance.autoItem.itemType == TypeDef.EInGameItemType.AUTO_GREAT) { result = TypeDef.ENoteResult.GREAT; }
					else if(GameScript.Instance.autoItem.itemType == TypeDef.EInGameItemType.AUTO_PERPECT) { result = TypeDef.ENoteResult.PERFECT; }
				}
			}
		}
		else
		{
			// A positive gap means the note hasn't reached the check point yet; a negative gap
			// means it has passed.
			float noteToCheckLineGap = (_keyNoteManager.noteCheckPointX - noteTransform.position.x)*_moveDirection;
			// Farther ahead than inputRange leaves MAX: the press is ignored and the note keeps
			// being judged.
			if(noteToCheckLineGap <= KeyNoteManager.Instance.inputRange)
			{
				// Bands nest from the tightest: |gap| within perfectRange gives PERFECT, within
				// greatRange GREAT, within goodRange GOOD, and beyond that MISS. For example, with
				// ranges 0.1, 0.3 and 0.5, a gap of -0.2 gives GREAT.
				if(noteToCheckLineGap < -KeyNoteManager.Instance.outRange) { result = TypeDef.ENoteResult.MISS; }
				else if(noteToCheckLineGap <= KeyNoteManager.Instance.goodRange && noteToCheckLineGap >= -KeyNoteManager.Instance.goodRange)
				{
					if(noteToCheckLineGap <= KeyNoteManager.Instance.greatRange && noteToCheckLineGap >= -KeyNoteManager.Instance.greatRange)
					{
						if(noteToCheckLineGap <= KeyNoteManager.Instance.perfectRange && noteToCheckLineGap >= -KeyNoteManager.Instance.perfectRange)
						{ result = TypeDef.ENoteResult.PERFECT; }
						else { result = TypeDef.ENoteResult.GREAT; }
					}
					else { result = TypeDef.ENoteResult.GOOD; }
				}
				else { result = TypeDef.ENoteResult.MISS; }
			}
		}
		
		// Any real result detaches the note and stops judging, so TickKeyNote won't also report a
		// miss.
		if(result != TypeDef.ENoteResult.MAX)
		{
			transform.parent = null;
			_noteChecking = false;
		}
		return result;
	}

	public virtual void KeyNoteReleased(int fingerID, Vector3 releasedPoint)
	{
	}

    public virtual void SetKeyNoteColorType(TypeDef.ENoteColorType changeColorType)
    {
		// The animation name is the color's base name followed by the manager's skin set name.
		string animName = ConstVar.toKeyNoteAimName (changeColorType) + _keyNoteManager.skinSetName;
		if(!string.IsNullOrEmpty(animName))
		{
			_keyNote.Play (animName);
		}
    }

	public void SetKeyNoteSpecialMark(TypeDef.ENoteSpecialType specialType)
	{
		noteSpecialType = specialType;
		if(_specialMark != null)
		{
			bool bActive = true;
			// A special type without a case keeps the current sprite but still shows the mark;
			// only NONE hides it.
			switch(noteSpecialType)
			{
			case TypeDef.ENoteSpecialType.ATTACK_UP:
				_specialMark.SetSprite ("Note_Special_Attack"); break;
			case TypeDef.ENoteSpecialType.HP_UP:
				_specialMark.SetSprite ("Note_Special_Hp"); break;
			case TypeDef.ENoteSpecialType.RANGE_UP:
				_specialMark.SetSprite ("Note_Special_Speed"); break;
			case TypeDef.ENoteSpecialType.FEVER_UP:
				_specialMark.SetSprite ("Note_Special_Fever"); break;
			case TypeDef.ENoteSpecialType.GOLD_UP:
				_specialMark.SetSprite ("Note_Special_Gold"); break;
			case TypeDef.ENoteSpecialType.TIME_UP:
				_specialMark.SetSprite ("Note_Special_Time"); break;
			case TypeDef.ENoteSpecialType.NONE:
				bActive = false; break;
			}
			_specialMark.gameObject.SetActive (bActive);
		}
	}
}
