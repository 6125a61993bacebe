/*
 * Implements a drag note. A press judged by the base KeyNote opens a drag window, and the note
 * then follows drag position updates from GameMainInput. It succeeds only if the finger moves far
 * enough within 45 degrees of the note's base direction before _draggingTime runs out or the
 * finger lifts. InitKeyNote derives that base direction from the note type and position type and
 * rotates the arrow to match. KeyNotePressed records the press and subscribes OnDragUpdate;
 * CheckDrag judges the movement, and DragEnd unsubscribes, plays the effect on success and always
 * ends the note. ENoteResult.MAX serves throughout as "no result yet".
 */
using UnityEngine;

public class KeyNote_Drag : KeyNote
{
    [SerializeField]
    private tk2dSprite _arrowSprite     = null;

	/// <summary>
	/// Seconds after a successful press before TickKeyNote ends the note as MISS.
	/// </summary>
	[SerializeField]
	private float _draggingTime			= 0.1f;

    /// <summary>
    /// Press judgement, later reused as the drag's result when the direction matches.
    /// </summary>
    private TypeDef.ENoteResult _dragResultType;
	/// <summary>
	/// 0 means no drag is open; otherwise the Time.time of the press.
	/// </summary>
	private float				_dragStartTime    = 0f;

    /// <summary>
    /// Screen position of the press; the drag vector is measured from here and the effect is placed
    /// here.
    /// </summary>
    private Vector2             _pressPos         = Vector2.zero;
    private Vector2             _baseDirection    = Vector2.zero;
    private Vector2             _dragDirection    = Vector2.zero;

    public override bool isDrag
    {
        get { return true; }
    }

    protected override void TickKeyNote()
    {
		base.TickKeyNote();

		// Timeout, e.g. pressed at 10.00 with _draggingTime 0.1: from 10.10 on the note ends as
		// MISS at the press point.
		if( _dragStartTime > 0f )
		{
			float	dragElapsedTime = Time.time - _dragStartTime;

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
		// Clears drag state before base init so no judgement, timing or direction carries into
		// this note.
		_dragResultType   = TypeDef.ENoteResult.MAX;
		_dragStartTime    = 0f;
        
        _pressPos       = Vector2.zero;
        _baseDirection  = Vector2.zero;
        _dragDirection  = Vector2.zero;

		base.InitKeyNote( noteBGMTime, spawnX, noteType, colorType, specialType, notePosType, first, last );

        if( _arrowSprite != null )
        {
            string colorName = ConstVar.toNoteColorTypeName( colorType );
            _arrowSprite.SetSprite( "Arrow_" + colorName );      
        }

        // 방향 setting
        float direction = this._moveDirection;

        // The _L and _R types fix the direction, while the plain types choose it by position: UP
        // takes the L form and DOWN the R form; an unmatched type leaves the base direction zero.
        if( noteType == TypeDef.ENoteType.DRAG_UP_L ||
            ( noteType == TypeDef.ENoteType.DRAG_UP && notePosType == TypeDef.ENotePositionType.UP ) )
        {
            _baseDirection = Vector2.up + Vector2.right * direction;
        }
        else if( noteType == TypeDef.ENoteType.DRAG_UP_R ||
                 ( noteType == TypeDef.ENoteType.DRAG_UP && notePosType == TypeDef.ENotePositionType.DOWN ) )
        {
            _baseDirection = Vector2.up - Vector2.right * direction;
        }
        else if( noteType == TypeDef.ENoteType.DRAG_MID_L ||
                 ( noteType == TypeDef.ENoteType.DRAG_MID && notePosType == TypeDef.ENotePositionType.UP ) )
        {
            _baseDirection = Vector2.right * direction;
        }
        else if( noteType == TypeDef.ENoteType.DRAG_MID_R ||
                 ( noteType == TypeDef.ENoteType.DRAG_MID && notePosType == TypeDef.ENotePositionType.DOWN ) )
        {
            _baseDirection = - Vector2.right * direction;
        }
        else if( noteType == TypeDef.ENoteType.DRAG_DOWN_L ||
                 ( noteType == TypeDef.ENoteType.DRAG_DOWN && notePosType == TypeDef.ENotePositionType.UP ) )
        {
            _baseDirection = - Vector2.up + Vector2.right * direction;
        }
        else if( noteType == TypeDef.ENoteType.DRAG_DOWN_R ||
                 ( noteType == TypeDef.ENoteType.DRAG_DOWN && notePosType == TypeDef.ENotePositionType.DOWN ) )
        {
            _baseDirection = - Vector2.up - Vector2.right * direction;
        }

        _dragDirection = _baseDirection;

        // 화살표 회전
        Vector2 originDir = ( direction < 0f ) ? Vector2.right : -Vector2.right;
        float   degree    = 0f;

        if( _dragDirection.y > 0f )
        {
            degree = Vector2.Angle( originDir, _baseDirection );
        }
        else
        {
            degree = Vector2.Angle( -originDir, _baseDirection ) + 180f;
        }

        _arrowSprite.transform.rotation = Quaternion.AngleAxis( degree, Vector3.forward ); // z축 회전
	}

	public override TypeDef.ENoteResult KeyNotePressed( int            fingerID,
                                                        Vector2        pressPos )
	{
		// A MAX result means the press produced no judgement, so nothing is recorded or
		// subscribed.
		_dragResultType = base.KeyNotePressed( fingerID, pressPos );

        if( _dragResultType != TypeDef.ENoteResult.MAX )
        {
            if( _dragResultType == TypeDef.ENoteResult.MISS )
            {
                // A missed press ends the note at once without opening a drag window.
                NoteEnd( _dragResultType, true );
            }
            else
            {
                _dragStartTime = Time.time;
                _pressPos      = pressPos;

                _keyNoteManager.AddPressingKeyNote( this );

                // 드래그에 대한 이벤트 등록
                GameMainInput.Instance.OnDragPositionUpdate += OnDragUpdate;
            }
        }

		return _dragResultType;
	}

	public override void KeyNoteReleased( int		 fingerID, 
                                          Vector3	 releasePos )
	{
		// 손가락을때어 필드에 남은 노트가 있을경우 강한손실처리
        if( pressedFingerID == fingerID )
        {
            // Lifting the finger is a final check: it ends as MISS unless the movement to
            // releasePos already qualifies.
            CheckDrag( releasePos, true );
        }
	}

    public void OnDragUpdate( int   fingerID, 
                              Vector2 dragPos )
    {
        if( pressedFingerID == fingerID )
        {
            CheckDrag( dragPos, false ); 
        }
    }

    /// <summary>
    /// During a drag update a short move keeps MAX, so the note keeps waiting; on release the same
    /// short move becomes MISS.
    /// </summary>
    private void CheckDrag( Vector2 dragPos, bool finalCheck )
    {
        TypeDef.ENoteResult dragResultType = TypeDef.ENoteResult.MAX;

        if( finalCheck )
        {
            dragResultType = TypeDef.ENoteResult.MISS;   
        }

        if( _dragStartTime > 0f )
        {
            // Kept in the field because DragEnd uses it for the effect angle.
            _dragDirection = dragPos - _pressPos;

            // Squared-length test, so the move must exceed about 31.6 units, since sqrt(1000) is
            // about 31.6.
            if( _dragDirection.sqrMagnitude > 1000f )
            {
                _dragDirection.Normalize();

                float angle = Vector2.Angle( _baseDirection, _dragDirection );

                if( angle <= 45.0f )
                {
                    dragResultType = _dragResultType;
                }
                else
                {
                    dragResultType = TypeDef.ENoteResult.MISS;
                }
            }
        }

        if( dragResultType != TypeDef.ENoteResult.MAX )
        {
            // The effect sits at the press point converted to world space, not at the current
            // finger position.
            DragEnd( dragResultType, UICamera.currentCamera.ScreenToWorldPoint( _pressPos ) );
        }
    }

    public void DragEnd( TypeDef.ENoteResult resultType, Vector3 effectPos )
    {
        // 드래그에 대한 이벤트 해제
        GameMainInput.Instance.OnDragPositionUpdate -= OnDragUpdate;

        // Only a real hit plays the effect, placed one unit below the note's z.
        if( resultType != TypeDef.ENoteResult.MAX && resultType != TypeDef.ENoteResult.MISS )
        {
            effectPos.z = noteTransform.position.z - 1f;

            float   angle = 0f;
            // Angle measured from +x over the full circle, e.g. a drag straight down (0,-1) gives
            // 90 + 180 = 270.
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

        // Runs for every result, including MISS and MAX.
        NoteEnd( resultType, true );
    }
}
