/*
 * Parses the orderScript lines into one MonsterSkillInfo. Each line has its spaces removed and '='
 * turned into ',', and is then split on commas. The first token, in any case, picks a command and
 * the rest are its arguments. CON and CONHP create the info if needed and append integers; TYPE,
 * NOTESET and NOTEPLAY write into an existing info, so a CON or CONHP line must come before them.
 * Unknown commands are skipped, and null is returned when no line creates the info.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class MonsterSkillOrder : MonoBehaviour
{
    public string[] orderScript;

    private static Dictionary<string, int> toIntList;

    public TypeDef.MonsterSkillInfo GenerateSkillInfo()
    {
        TypeDef.MonsterSkillInfo monsterSkillInfo = null;

        for( int i = 0; i < orderScript.Length; ++i )
        {
            // Example: "CON = 3, 5" becomes ["CON","3","5"]; an empty token such as one from a
            // trailing comma makes int.Parse throw.
            string[] splitText = orderScript[i].Replace( " ", string.Empty ).Replace( "=", "," ).Split( ',' );

            switch( splitText[0].ToUpper() )
            {
                case "CON":
                {
                    if( monsterSkillInfo == null ){ monsterSkillInfo = new TypeDef.MonsterSkillInfo(); }
                    for( int j = 1; j < splitText.Length; ++j )
                    {
                        // Each value after the command is appended, so repeated CON lines
                        // accumulate.
                        monsterSkillInfo.defenceCount.Add( int.Parse( splitText[j] ) );
                    }
                }
                break;

                case "CONHP":
                {
                    if( monsterSkillInfo == null ){ monsterSkillInfo = new TypeDef.MonsterSkillInfo(); }
                    for( int j = 1; j < splitText.Length; ++j )
                    {
                        monsterSkillInfo.hpCondition.Add( int.Parse( splitText[j] ) );
                    }
                }
                break;

                case "TYPE" :
                {
                    monsterSkillInfo.skillType = ConstVar.toBossSkillType( splitText[1] );

                    if( monsterSkillInfo.skillType == TypeDef.EBossSkillType.NOTE_CONNECTION )
                    {
                        // Default rate when no percentage is given.
                        monsterSkillInfo.attackRate = 1f;

                        // Five or more tokens read an appear type and two stat IDs; three or four
                        // read a percentage, e.g. 50 becomes 0.5.
                        if( splitText.Length >= 5 )
                        {
                            monsterSkillInfo.monsterAppearType  = ConstVar.toMonsterAppearType( splitText[2] );
                            monsterSkillInfo.monsterNormalStatID  = splitText[3];
                            monsterSkillInfo.monsterHardStatID  = splitText[4];
                        }
                        else if( splitText.Length >= 3 )
                        {
                            monsterSkillInfo.attackRate = float.Parse( splitText[2] ) / 100f;
                        }

                    }
                    else if( monsterSkillInfo.skillType == TypeDef.EBossSkillType.CONDITION_SATISFY )
                    {
                        // Needs five tokens; unlike NOTE_CONNECTION, these rates are stored as
                        // written, not divided by 100.
                        if( splitText.Length >= 5 )
                        {
                            monsterSkillInfo.conditionType  = ConstVar.toBossSkillConditionType( splitText[2] );
                            monsterSkillInfo.conditionRate  = float.Parse( splitText[3] );
                            monsterSkillInfo.attackRate     = float.Parse( splitText[4] );
                        }
                    }
                }
                break;

                case "NOTESET" :
                {
                    // Needs two numeric arguments; fewer tokens throw.
                    monsterSkillInfo.noteSpawnCount = int.Parse( splitText[1] );
                    monsterSkillInfo.notePlayCount   = int.Parse( splitText[2] );
                }
                break;

                case "NOTEPLAY" :
                {
                    TypeDef.EBossSkillNotePlay notePly = ConstVar.toBossSkillNotePlayType( splitText[1] );
                    monsterSkillInfo.notePlayTypes.Add( notePly );

                    // Direction-change arguments are read only when exactly two follow the play
                    // type; OBSTRUCTION always needs an angle token.
                    if( notePly == TypeDef.EBossSkillNotePlay.DIRECTION_CHANGE && splitText.Length == 4 )
                    {
                        monsterSkillInfo.positionChangeType = ConstVar.toBossSkillChangePosition( splitText[2] );
                        monsterSkillInfo.positionChangeTime = float.Parse( splitText[3] );
                    }
                    else if( notePly == TypeDef.EBossSkillNotePlay.OBSTRUCTION )
                    {
                        monsterSkillInfo.obstructionAngle = float.Parse( splitText[2] );
                    }
                }
                break;
            }
        }
        return monsterSkillInfo;
    }

}
