/*
 * Supplies the monster for a boss skill. When a stat row was found, it takes a monster from the
 * stage info, sets its attack, dex and hp from that row, and places it by appear type. NORMAL
 * monsters go at a distance from the note check point, and the other listed types go at a random
 * point between the boss's attack and back positions. It then starts the monster's appearance move
 * toward the player's boss-battle attack X. The boss itself is returned whenever no stat row or no
 * stage monster is available.
 */
using UnityEngine;

public class BossSkillSpawnManager : MonsterSpawnManager
{
    private StageInfoBase               _stageInfo;
    private BossMonster                 _boss;
    private TableDataDef.MonsterStat    _statData;
    private TypeDef.EMonsterAppearType  _mosnterAppearType;

    public BossSkillSpawnManager( BossMonster boss, string statID, TypeDef.EMonsterAppearType appearType )
    {
        _stageInfo      = StageManager.Instance.stageInfoBase;
        _boss           = boss;
        _statData           = DataManager.Instance.monsterStatTable[statID];
        _mosnterAppearType  = appearType;
    }

    public override MonsterBase GetMonsterSpawn( float reactionTime )
    {
        // Starts as the boss so the method still returns something when no stat row was found.
        MonsterBase monster = _boss;

        if( _statData != null )
        {
            // A missing stage info makes this null, which the final return turns back into the
            // boss.
            monster = ( _stageInfo != null ) ? _stageInfo.GetMonster() : null;

            if( monster != null )
            {
                monster.gameObject.SetActive( true );

                // 몬스터 능력치 설정
                monster.InitMonster( _statData.atack, _statData.dex, _statData.hp );

                // 위치 산출
                float spawnDistance = GameSetting.Instance.defaultMonSpeed * reactionTime;

                // Distance the note covers in the reaction time, e.g. speed 5 and reactionTime 2
                // give 10; it is flipped to -10 when the check point sits in the right half of the
                // screen, so NORMAL monsters spawn on the other side of it.
                if( KeyNoteManager.Instance.noteCheckPointX > PlayInfomation.Instance.topmostUI.screenWidth * 0.5f ) // 노트가 오른쪽으로 움직임 그 중심 기준
                {
                    spawnDistance *= -1f;
                }

                // Stays 0 for NORMAL and for any appear type not listed below.
                float time = 0;

                // target position
                Vector3 pos = monster.unitTransform.position;  // type 별 다른 값이 됨.
                // The target keeps the monster's current y; only x is moved to the player's attack
                // position.
                Vector2 targetPos = pos;
                targetPos.x = PlayerCharacter.Instance.character.BossBattleAttackPosX;

                if( _mosnterAppearType == TypeDef.EMonsterAppearType.NORMAL )
                {
                    pos.x = KeyNoteManager.Instance.noteCheckPointX + spawnDistance;
                }
                    
                else if( _mosnterAppearType == TypeDef.EMonsterAppearType.TRANSLUCENT || 
                         _mosnterAppearType == TypeDef.EMonsterAppearType.LANDCOMEUP ||
                         _mosnterAppearType == TypeDef.EMonsterAppearType.SKYDROPDOWN ||
                         _mosnterAppearType == TypeDef.EMonsterAppearType.BACKENTRANCE )
                {
                    // Travel time is distance over speed, e.g. target x 2, spawn x 6 and speed 4
                    // give 1 second.
                    pos.x = UnityEngine.Random.Range( _boss.BossBattleAttackPosX, _boss.backPositionX ); 
                    time = Mathf.Abs( targetPos.x - pos.x ) / GameSetting.Instance.defaultMonSpeed;
                }
                
                // Depth is set one unit below the boss's z, applied to both the stored and the
                // passed position.
                pos.z = _boss.unitTransform.position.z - 1f;
                monster.unitTransform.position = pos;
                monster.Appearance( pos, targetPos, time, false, false, _mosnterAppearType, pos );
            }
        }

        return ( monster != null ) ? monster : _boss;
    }

}
