/*
 * Implements a hold note: a head, a band and an end note, optionally finished by a directional
 * drag. HoldSetting sets the band length from noteInterval × holdNoteCount and, for end-drag
 * types, the drag direction and arrow. KeyNotePressed judges the first press, pins the band at the
 * head and reports the hold start. Each tick after the press, the end note slides toward the head
 * at stage note speed and the band shrinks to the remaining distance. When the end reaches the
 * check point, the note ends with the press result, or for end-drag holds opens a drag window
 * judged like KeyNote_Drag. Letting go early turns the result into MISS and greys the note through
 * FailedHoldNote.
 */
using UnityEngine;

public class KeyNote_Hold : KeyNote
{
    [SerializeField]
    private tk2dTiledSprite         _holdBand           = null;

    [SerializeField]
    private tk2dSpriteAnimator      _holdEndNote        = null;

    [SerializeField]
    private tk2dSprite              _arrowSprite        = null;

	[SerializeField]
	private float					_draggingTime		= 0.1f;

	/// <summary>
	/// True from a judged, non-missed press until release or the end reaching the check point.
	/// </summary>
	private bool					_holding			= false;
	/// <summary>
	/// Set on any judged press, including MISS; only InitKeyNote clears it.
	/// </summary>
	private bool					_holdPositionFixed	= false;
	private bool					_holdingLastDrag	= false;
	/// <summary>
	/// Remaining world distance between head and end note; HoldSetting sets it and TickKeyNote
	/// shrinks it.
	/// </summary>
	private float					_holdDistance		= 0f;
	/// <summary>
	/// 0 means no end drag is open; otherwise the Time.time the end-drag window opened.
	/// </summary>
	private float					_dragStartTime		= 0f;
	/// <summary>
	/// MAX until the first judged press, then that press's judgement, or MISS after a failure.
	/// </summary>
	private TypeDef.ENoteResult		_holdingResultType	= TypeDef.ENoteResult.MAX;

    private Vector2                 _pressPos           = Vector2.zero;
    private Vector2                 _baseDirection      = Vector2.zero;
    private Vector2                 _dragDirection      = Vector2.zero;

	private Transform				_endNoteTransform	= null;

    public override bool isHold
    {
        get { return true; }
    }

	public bool holding
	{
		get { return _holding; }
	}

	public float holdPositionX
	{
		get { return noteTransform.position.x; }
	}

    protected override void TickKeyNote()
    {
		base.TickKeyNote();

		if( _holdPositionFixed == true && _holdDistance > 0f )
		{
			// 움직이는 속도가 다르더라도 HOLDING 판정 및 HOLD depth 에서는 홀드 길이가 유지되어야 함. 이를 위해 보드 에디터상 정해진 거리만큼 Holding이 이루어 지도록 하기 위해 Tick중인 KeyNote를 Current Move Speed로 Moving 시킨후 Move한 거리만큼 Hold End Note를 보정해줌. 
			// BandStart 에서 End 까지 _holdDistance만큼 움직였어야 함.
			// 실제로 movement로 움직인 거리만큼을 _holdDistance에서 빼줌. end가 된다면 쉬어줄 필요가 없음.
			var endPos = _endNoteTransform.localPosition;
			// Example: stageNoteSpeed 4 and deltaTime 0.02 move the end note 0.08 in local x this
			// frame.
			endPos.x -= StageManager.Instance.stageNoteSpeed * Time.deltaTime;
			_endNoteTransform.localPosition = endPos;

			if( _moveDirection < 0f )
			{
				// Distance is re-measured in world space with its sign set by the move direction,
				// so it shrinks toward 0 either way.
				_holdDistance = _endNoteTransform.position.x - noteTransform.position.x;
			}
			else
			{
				_holdDistance = noteTransform.position.x - _endNoteTransform.position.x;
			}
			
			// Clamped so the band width never goes negative once the end passes the head.
			_holdDistance = Mathf.Max( _holdDistance, 0f );

			var bandDim = _holdBand.dimensions;
            bandDim.x = GameUtil.screenPosToPixelPos( _holdDistance );
            _holdBand.dimensions = bandDim;

			if( _holdDistance <= 0f )
			{
				// Once fully consumed, the end note is snapped onto the head.
				_endNoteTransform.position = noteTransform.position;
			}
		}

		// The end has arrived when no distance is left or (checkX - endX) × moveDirection ≤ 0,
		// e.g. checkX 0, endX -0.5 and moveDirection -1 give -0.5.
		if( _dragStartTime == 0f )
		{
			// 홀드가 끝까지 성공한 경우 홀드의 끝으로 체크 넘어감
			// Normal 노트 홀드
			if( _holdDistance <= 0f ||
				( _keyNoteManager.noteCheckPointX - _endNoteTransform.position.x ) * _moveDirection <= 0f )
			{
				// Only an end-drag hold still being held opens the drag window; clearing _holding
				// makes release go through CheckDrag instead.
				if( _holding == true &&
					_holdingLastDrag == true )
				{
					_holding		 = false;
					_dragStartTime	 = Time.time;

					if( _keyNoteManager.autoMode == true )
					{
						// Auto mode skips the gesture and ends with the press result at the end
						// note.
						DragEnd( _holdingResultType, _endNoteTransform.position );
					}
					else
					{
						// The drag origin is the finger's position at this moment, not the
						// original press point.
						GameMainInput.Instance.CurrentPos( pressedFingerID, out _pressPos );
						GameMainInput.Instance.OnDragPositionUpdate += OnDragUpdate;						
					}
				}
				else
				{
					// MISS 없이 오토모드가 되는 경우가 발생하므로.
					if( _holdingResultType == TypeDef.ENoteResult.MAX )
					{
						_holdingResultType = TypeDef.ENoteResult.MISS;
					}
					NoteEnd( _holdingResultType, true );
				}

				// Returning skips the timeout check in the frame the window opens.
				return;
			}
		}

		if( _dragStartTime > 0f )
		{
			float	dragElapsedTime = Time.time - _dragStartTime;

			// Same timeout as KeyNote_Drag, counted from when the end reached the check point.
			if( dragElapsedTime >= _draggingTime )
			{
                DragEnd( TypeDef.ENoteResult.MISS, UICamera.currentCamera.ScreenToWorldPoint( _pressPos ) );
			}
		}
    }

	public override void InitKeyNote(	float					    noteBGMTime,
										float					    spawnX,
										TypeDef.ENoteType 		    noteType,
										TypeDef.ENoteColorType 	    colorType,
										TypeDef.ENoteSpecialType    specialType,
                                        TypeDef.ENotePositionType   notePosType,
										bool				        first,
										bool				        last )
	{
		_holdingResultType   = TypeDef.ENoteResult.MAX;
		_holding			 = false;
		_holdPositionFixed	 = false;
		_holdingLastDrag	 = false;
		_holdDistance		 = 0f;
		_dragStartTime		 = 0f;
        
        _pressPos            = Vector2.zero;
        _baseDirection       = Vector2.zero;
        _dragDirection       = Vector2.zero;

		// White undoes the grey applied by FailedHoldNote.
		Color color = Color.white;
        _keyNote.Sprite.color      = color;
        _holdEndNote.Sprite.color  = color;
        _holdBand.color            = color;
        _arrowSprite.color         = color;

		// Cached before base init because TickKeyNote and HoldSetting work through this transform.
		_endNoteTransform   = _holdEndNote.transform;

		base.InitKeyNote( noteBGMTime, spawnX, noteType, colorType, specialType, notePosType, first, last );
	}

	public override void SetKeyNoteColorType( TypeDef.ENoteColorType    changeColorType )
	{
		base.SetKeyNoteColorType( changeColorType );
		
		// The stay animation name combines the color's animation name with the manager's skin set.
		var stayAnimName = ConstVar.toKeyNoteAimName( changeColorType ) + _keyNoteManager.skinSetName;
		if( string.IsNullOrEmpty( stayAnimName ) == false )
		{
			_holdEndNote.Play( stayAnimName );
		}

        string colorName = ConstVar.toNoteColorTypeName( changeColorType );
        _holdBand.SetSprite( "HoldBand_"  + colorName );
        _arrowSprite.SetSprite( "Arrow_"  + colorName );
	}

	public void HoldSetting( int                 holdNoteCount,
							 TypeDef.ENoteType   holdEndType )
	{
		// Uses _moveDirection and _endNoteTransform, so this must run after InitKeyNote.
		float	direction = this._moveDirection;
		
		// 홀드 노트 HOLD 길이 셋팅
		_holdDistance = Mathf.Abs( _keyNoteManager.noteInterval * holdNoteCount );
		var holdEndPos = _endNoteTransform.position;
		holdEndPos.x = noteTransform.position.x - _holdDistance * direction;
		_endNoteTransform.position = holdEndPos;

		var haldBandDim = _holdBand.dimensions;
        haldBandDim.x = GameUtil.screenPosToPixelPos( _holdDistance );
        _holdBand.dimensions = haldBandDim;

        if( holdEndType == TypeDef.ENoteType.HOLD_END_DRAG ||
            holdEndType == TypeDef.ENoteType.HOLD_END_DRAG_UP ||
			holdEndType == TypeDef.ENoteType.HOLD_END_DRAG_MID ||
			holdEndType == TypeDef.ENoteType.HOLD_END_DRAG_DOWN )
        {
			_holdingLastDrag = true;

			if( holdEndType == TypeDef.ENoteType.HOLD_END_DRAG )
			{
				// Random.Range with ints excludes the maximum, so index is 0, 1 or 2 and one of
				// the three drag kinds is always chosen.
				int index = UnityEngine.Random.Range( 0, 3 );

				if( index == 0 )
				{
					holdEndType = TypeDef.ENoteType.HOLD_END_DRAG_UP;
				}
				else if( index == 1 )
				{
					holdEndType = TypeDef.ENoteType.HOLD_END_DRAG_MID;
				}
				else if( index == 2 )
				{
					holdEndType = TypeDef.ENoteType.HOLD_END_DRAG_DOWN;
				}
			}

			// Same mapping as KeyNote_Drag: UP position takes the L form and DOWN the R form; any
			// other position leaves the direction zero.
			switch( holdEndType )
			{
				case TypeDef.ENoteType.HOLD_END_DRAG_UP :
				{
					if( notePositionType == TypeDef.ENotePositionType.UP )
					{
						_baseDirection = Vector2.up + Vector2.right * direction;
					}
					else if( notePositionType == TypeDef.ENotePositionType.DOWN )
					{
						_baseDirection = Vector2.up - Vector2.right * direction;
					}
				}
				break;

				case TypeDef.ENoteType.HOLD_END_DRAG_MID :
				{
					if( notePositionType == TypeDef.ENotePositionType.UP )
					{
						_baseDirection = Vector2.right * direction;
					}
					else if( notePositionType == TypeDef.ENotePositionType.DOWN )
					{
						_baseDirection = -Vector2.right * direction;
					}
				}
				break;

				case TypeDef.ENoteType.HOLD_END_DRAG_DOWN :
				{
					if( notePositionType == TypeDef.ENotePositionType.UP )
					{
						_baseDirection = -Vector2.up + Vector2.right * direction;
					}
					else if( notePositionType == TypeDef.ENotePositionType.DOWN )
					{
						_baseDirection = -Vector2.up - Vector2.right * direction;
					}
				}
				break;
			}

			_dragDirection = _baseDirection;

			// 화살표 회전
			Vector2 originDir = ( direction < 0f ) ? Vector2.right : -Vector2.right;
			float   degree    = 0f;

			// Unsigned angles again: downward directions get 180 added from the opposite axis.
			if( _dragDirection.y > 0f )
			{
				degree = Vector2.Angle( originDir, _baseDirection );
			}
			else
			{
				degree = Vector2.Angle( -originDir, _baseDirection ) + 180f;
			}

			_arrowSprite.transform.rotation = Quaternion.AngleAxis( degree, Vector3.forward ); // z축 회전

			// The arrow is shown only for holds that end with a drag.
			_arrowSprite.gameObject.SetActive( true );
        }
		else
		{
			_arrowSprite.gameObject.SetActive( false );
		}
	}

	public override TypeDef.ENoteResult KeyNotePressed( int		 fingerID,
                                                        Vector2  pressPos )
	{
		// 이미 홀딩 노트가 지나가고 있을 경우는 리턴 시킴. 키노트매니져에서 산출.
		if( _holding == false &&
			_holdingResultType == TypeDef.ENoteResult.MAX )
		{
			_holdingResultType = base.KeyNotePressed( fingerID, pressPos );
			
			if( _holdingResultType != TypeDef.ENoteResult.MAX )
			{
				_holding = true;
				_holdPositionFixed = true;
				
				var   position = _holdBand.transform.position;
				// The band is moved onto the head so its shrinking width starts from where the
				// press landed.
				position.x = noteTransform.position.x;
				_holdBand.transform.position = position;
				
				if( _holdingResultType == TypeDef.ENoteResult.MISS )
				{
					// A missed press ends the hold at once.
					HoldMiss();
				}
				else
				{
					_keyNoteManager.NoteHoldStart( this, _holdingResultType );
				}
			}

			return _holdingResultType;
		}
		else
		{
			return TypeDef.ENoteResult.MAX;
		}
	}

	public override void KeyNoteReleased( int		 fingerID, 
                                          Vector3	 releasePos )
	{
		if(	_holding == true ||
			_dragStartTime > 0f )
		{
			if( pressedFingerID == fingerID )
			{
				// Cleared first so TickKeyNote no longer treats the note as held.
				_holding = false;

				if( _dragStartTime > 0f )
				{
                    // A release during the end-drag window is a final check: a short or off-angle
                    // move ends as MISS.
                    CheckDrag( releasePos, true );
				}
				else
				{
					// Letting go before the end reaches the check point ends as MISS; otherwise the
					// press judgement stands.
					if( _holdDistance > 0f )
					{
						// 이전 프레임에서 int MISS. CHECHPOINT 이동 시 파괴되지 않아 홀드 바 남아 있는 경우 존재.
						if( (( _keyNoteManager.noteCheckPointX - _endNoteTransform.position.x ) * _moveDirection) >= 0.0f )
						{
							_holdingResultType = TypeDef.ENoteResult.MISS;
							FailedHoldNote();
						}
					}

					// Ends with the stored result, which may have just been set to MISS above.
					NoteEnd( _holdingResultType, false );
				}
			}
		}
	}

	/// <summary>
	/// Marks the hold failed and ends it as MISS regardless of the stored judgement.
	/// </summary>
	public void HoldMiss()
	{
		_holdingResultType = TypeDef.ENoteResult.MISS;
		FailedHoldNote();

		NoteEnd( TypeDef.ENoteResult.MISS, false );
	}

    private void OnDragUpdate( int   fingerID, 
                               Vector2 dragPos )
    {
        if( pressedFingerID == fingerID )
        {
            CheckDrag( dragPos, false ); 
        }
    }
	
    private void CheckDrag( Vector2 dragPos, bool finalCheck )
    {
        TypeDef.ENoteResult dragResultType = TypeDef.ENoteResult.MAX;

        if( finalCheck )
        {
            dragResultType = TypeDef.ENoteResult.MISS;   
        }

        if( _dragStartTime > 0f )
        {
            _dragDirection = dragPos - _pressPos;

            if( _dragDirection.sqrMagnitude > 1000f )
            {
                _dragDirection.Normalize();

                float angle = Vector2.Angle( _baseDirection, _dragDirection );

                if( angle <= 45.0f )
                {
                    // A correct drag keeps the press judgement as the note's result.
                    dragResultType = _holdingResultType;
                }
                else
                {
                    dragResultType = TypeDef.ENoteResult.MISS;
                }
            }
        }

        if( dragResultType != TypeDef.ENoteResult.MAX )
        {
            DragEnd( dragResultType, UICamera.currentCamera.ScreenToWorldPoint( _pressPos ) );
        }
    }

    public void DragEnd( TypeDef.ENoteResult resultType, Vector3 effectPos )
    {
        // Cleared first so neither the timeout nor a later release judges the drag again.
        _dragStartTime = 0f;

        // 드래그에 대한 이벤트 해제
        GameMainInput.Instance.OnDragPositionUpdate -= OnDragUpdate;

        if( resultType != TypeDef.ENoteResult.MAX && resultType != TypeDef.ENoteResult.MISS )
        {
            effectPos.z = noteTransform.position.z - 1f;

            float   angle = 0f;
            if( _dragDirection.y > 0f )
            {
                angle = Vector2.Angle( Vector2.right, _dragDirection );
            }
            else
            {
                angle = Vector2.Angle( -Vector2.right, _dragDirection ) + 180f;
            }

            _keyNoteManager.PlayDragEffect( resultType, effectPos, angle );
        }

        NoteEnd( resultType, true );
    }

	private void FailedHoldNote()
	{
        // Uniform grey marks a failed hold; InitKeyNote restores white.
        Color failedColor = new Color( 0.7f, 0.7f, 0.7f );
        _keyNote.Sprite.color      = failedColor;
        _holdEndNote.Sprite.color  = failedColor;
        _holdBand.color            = failedColor;
        _arrowSprite.color         = failedColor;

		// Reports the stop at the head's current position.
		_keyNoteManager.NoteHoldStop( noteTransform.position );
	}
}
