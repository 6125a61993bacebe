/*
 * Implements a tap note: any press the base KeyNote judges, meaning anything but MAX, ends the
 * note at once, and that result is returned to the caller.
 */
using UnityEngine;

public class KeyNote_Normal : KeyNote
{
    public override bool isNormal
    {
        get { return true; }
    }

   	public override TypeDef.ENoteResult KeyNotePressed( int		fingerID,
                                                        Vector2 pressPos )
	{
        TypeDef.ENoteResult noteResultType = base.KeyNotePressed( fingerID, pressPos );

        if( noteResultType != TypeDef.ENoteResult.MAX )
        {
            NoteEnd( noteResultType, true );
        }

        return noteResultType;
	}
}
