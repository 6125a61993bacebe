/*
 * Declares the enums shared across the game for scene, lobby and play states, notes and their
 * results, units, missions, store products, rewards and more; it holds no logic. Most members take
 * implicit values counting up from 0, so default(T) is the first member and inserting a member
 * renumbers those after it. Many enums end with MAX, which equals the number of members before it
 * and serves as a size or loop bound. NONE is 0 in some enums but last in others, and
 * ETutorialCompleteType uses bit values instead of a sequence.
 */
namespace TypeDef
{
	public enum EGameSceneMode
	{
		NONE = 0,
		GAME_PLAY,
		GBATTLE_SETTING,
	}
	
	public enum EStageMode
	{
		NORMAL = 0,
		STAGE_DUNGEON,
		ZONE_DUNGEON,
		CHALLENGE,
		GUARDIAN_BATTLE,
	}

	public enum ESceneState
	{
		/// <summary>
		/// INTRO is 0 and NONE is last at 5, so a default ESceneState is INTRO, not NONE.
		/// </summary>
		INTRO = 0,
		LOADING,
		FINISHING_LOAD,
		LOBBY,
		GAME,
		NONE,
	}

	public enum ELobbyState
	{
		NONE = 0,
		MAIN_LOBBY,
		INVENTORY,
		INTENSION,
		CHARACTER_SKILL,
		CHARACTER_SELECT,
		CHARACTER_CREATE,
		ZONE_SELECT,
		STAGE_SELECT,
		GAME_READY,
		FRIEND_HOME,
		CHALLENGE,
		GUARDIAN_BATTLE,
		GUARDIAN_INVENTORY,
		GUARDIAN_INTENSION,
		MELODY_BALL_INVENTORY,
		MELODY_BALL_INTENSION,
		GUARDIAN_BATTLE_MATCHING,
		GUARDIAN_BATTLE_READY,
	}
	
	public enum ECharacterJob
	{
		KNIGHT = 0,
		WIZARD,
		THIEF,
		/// <summary>
		/// MAX is 3, the count of jobs KNIGHT through THIEF, usable as an array size or loop bound.
		/// </summary>
		MAX
	}
	
	public enum ECharacterSkillType
	{
		ACTIVE,
		PASSIVE,
	}
	
	public enum EUnitType
	{
		NONE = 0,
		CHARACTER,
		OBJECT,
		MONSTER_BASE,
		NORMAL_MONSTER,
		LEADER_MONSTER,
		BOSS_MONSTER,
		GUARDIAN,
		MAX,
	}
	
	public enum EGameState
	{
		/// <summary>
		/// PLAY_READY is 0 and NONE is last at 18, so a default EGameState is PLAY_READY.
		/// </summary>
		PLAY_READY = 0,
	    BOSS_READY,
		GBATTLE_READY,
		GBATTLE_UI,
		NORMAL_PLAY,	
		DEFENCE_PLAY,
	    ESCAPE_PLAY,
	    CHASE_PLAY,
		ATB_READY,
	    ATB_GAUGE,
	    ATB_CHARACTER_TURN,
	    ATB_BOSS_TURN,	
	    ATB_BOSS_SKILL_TURN,
		TEMPO_CHANGING,
		STATE_CHANGING,
		RESULT_CLEAR,
		RESULT_FAIL,
		PAUSE,
		NONE
	}
	
	public enum EHudTextType 
	{
		NONE = 0,
		HUDTYPE_1,
		HUDTYPE_2,
		HUDTYPE_3,
		HUDTYPE_4,
		HUDTYPE_5,
		HUDTYPE_6,
		HUDTYPE_7,
		HUDTYPE_8
	}
	
	public enum EReactionType
	{
		NONE = 0,
		ATTACK,
		CHARGE,
		CHARGE_ATTACK,
		BOSS_ATTACK,
		BOSS_CHARGE_ATTACK,
		BOSS_DEFENCE,	
		BOSS_SKILL,
		DODGE,
		DASH,
		GUARD,	
		SLIDING,
		JUMP
			
	}
	
	public enum EMonsterDeadType
	{
		NORMAL = 0,
		DRAG,
		CLICK,
		MAX
	}
	
	public enum EMonsterCrowdControlType
	{
		NONE = 0,
		ATTACK_POWER_ZERO,
		MOVE_SPEED_ZERO
	}
	
	public enum EMonsterAppearState
	{
		APPEARING_READY = 0,
		APPEARING,
		APPEAR_FINISH,
	}

	public enum EMonsterAppearType
	{
		NORMAL = 0,
		TRANSLUCENT,
		LANDCOMEUP,
		SKYDROPDOWN,
        BACKENTRANCE,
	}
	
	public enum ENotePositionType
	{
		UP = 0,
		DOWN,
		MAX
	}
	
	public enum ENoteType
	{
		/// <summary>
		/// NONE is implicitly 0 and the later members follow in order, ending with DRAG_DOWN_R at
		/// 21, so inserting a note type shifts every value after it.
		/// </summary>
		NONE,
		NORMAL,
		NORMAL_L,
		NORMAL_R,
		HOLD,
		HOLD_L,
		HOLD_R,
		HOLD_END,
		HOLD_END_DRAG,
		HOLD_END_DRAG_UP,
		HOLD_END_DRAG_MID,
		HOLD_END_DRAG_DOWN,
		DRAG,
		DRAG_UP,
		DRAG_MID,
		DRAG_DOWN,
		DRAG_UP_L,
		DRAG_MID_L,
		DRAG_DOWN_L,
		DRAG_UP_R,
		DRAG_MID_R,
		DRAG_DOWN_R
	}
	
	public enum ENoteExtraInput
	{
		NONE = 0,
		AIMING,
		READY,
		FAIL,
		SUCCESS,
	}
	
	public enum ENoteResult
	{
		/// <summary>
		/// The values run from PERFECT at 0 to MISS at 4, with MAX at 5 as the count; AUTO sits at
		/// 3, between GOOD and MISS.
		/// </summary>
		PERFECT = 0,
		GREAT,
		GOOD,
		AUTO,
		MISS,
		MAX
	}
	
	public enum ENoteSpecialType
	{
		NONE = 0,
		ATTACK_UP,
		HP_UP,
		RANGE_UP,
		FEVER_UP,
		GOLD_UP,
		TIME_UP,
	}	
	
	public enum ENoteColorType 
	{
		NONE = 0,
		ATTACK,
		DEFENCE,
		DASH,
		ATB,
		BOSSSKILL,
		
	}
	
	public enum ELanguageType
	{
		EN = 0,
		ES,
		PT,
		MAX,
	}
	
	public enum EFacebookType
	{
		ACHIEVEMENT_CHAR_LV = 0,
		ACHIEVEMENT_EQUIPMENT_LV,
		ACHIEVEMENT_FRIEND,
		ACHIEVEMENT_STAGE,
		ACHIEVEMENT_GET_STAR,
		ACHIEVEMENT_NOTE_SPEED,
		ACHIEVEMENT_CHALLENGE,
		
		/// <summary>
		/// Members 7 to 10 form the daily group and 11 to 14 the weekly group, each in the order
		/// mix, mode, upgrade, then the CALLENGE member.
		/// </summary>
		QUEST_DAY_MIX,
		QUSET_DAY_MODE,
		QUSET_DAY_UPGRADE,
		QUEST_DAY_CALLENGE,
		
		QUEST_WEEK_MIX,
		QUEST_WEEK_MODE,
		QUEST_WEEK_UPGRADE,
		QUEST_WEEK_CALLENGE,
		
		TUTORIAL,
		
		/// <summary>
		/// NONE is last (16), not 0. A default EFacebookType is ACHIEVEMENT_CHAR_LV.
		/// </summary>
		NONE
	}
	
	public enum EMissionType
	{
		NOTE_SPEED = 0,
		CHARACTER_LEVEL,
		EQUIPMENT_LEVEL,
		FRIEND,
		STAGE,
		GET_STAR,
		CHALLENGE,
		GUARDIAN,
		
		SINGLE_MODE,
		UPGRADE,
		MIX,
		MULTIMODE,		
		
		COLLECT,
		COLLECT_COMPLETE,

		/// <summary>
		/// MAX is 14, the count of mission types NOTE_SPEED through COLLECT_COMPLETE.
		/// </summary>
		MAX
	}
	
	public enum EMissionCategory
	{
		DAILY_MISSION = 0,
		WEEKLY_MISSION,
		ACHIEVEMENT_MISSION,
		COLLECTION_MISSION,
		MAX
	}
	
	public enum EMissionListFilter
	{
		ALL = 0,
		COMPLETE,
		NOT_COMPLETE,
		MAX
	}
	
	public enum EMissionState
	{
		NONE = 0,
		COMPLETE,
		REWARD_END,
		MAX
	}
	
	public enum EStageLevel
	{
		NORMAL = 0,
		HARD,
		MAX,
		/// <summary>
		/// HELL is 3, after MAX at 2, so anything sized or looped by MAX covers only NORMAL and
		/// HARD.
		/// </summary>
		HELL
		
	}
	
	public enum EStageButtonState
	{
		LOCK = 0,
		OPEN,
		STAR_LOCK,
		STAR_LOCK_OPEN,
		STAR_LOCK_FIRST,
		CLEAR,
	}
	
	public enum ENoticeType
	{
		NONE = 0,
		NOTICE,
		NOTICE_VERSION,
		SERVER_SHUT_DOWN,
	}
	
	public enum EBattleType
	{
		CHALLENGE,
		GUARDIAN_BATTLE,
	}
	
	public enum ERankGroup
	{
		NONE = 0,
		BRONZE,
		SILVER,
		GOLD,
	}
	
	public enum ERankType
	{
		FRIEND,
		WORLD,
		SCORE,
		STAR_POINT,
	}
	
	public enum ERewardType
	{
		RANK,
		SCORE,
	}
	
	public enum ETutorialCompleteType
	{
		/// <summary>
		/// The values are powers of two so they combine as bits; for example, DEFAULT | CHALLENGE
		/// is 5, and (value &amp; GUARDIAN) != 0 tests a single flag. There is no 0 member and no
		/// Flags attribute, so a default value or a combined value prints as a plain number.
		/// </summary>
		DEFAULT = 1,
		SYNC = 2,
		CHALLENGE = 4,
		GUARDIAN = 8,
	}
	
	public enum ETutorialType
	{
		TUTORIAL_1_IMAGE_CUT = 0,
		TUTORIAL_2_BASE_INPUT,
		TUTORIAL_3_ITEM,
		TUTORIAL_4_AUTO_PLAY,
		TUTORIAL_5_SKILL,
		TUTORIAL_6_BOSS_STAGE,
        TUTORIAL_7_STORE,

        /// <summary>
        /// NONE is 7, after the seven steps numbered 0 to 6, so it is not the default value.
        /// </summary>
        NONE,
    }
	
	public enum ENickNameCheckType
	{
		NONE = 0,
		VALID,
		INVALID_BAD_KEYWORD,
		INVALID_SHORT,
		INVALID_LONG,
		INVALID_WORD,
	    
	}
	
	public enum EItemOption
	{
		NONE = 0,
		HEAL01,
		HEAL02,
		DASH,
		REVIVE,
		GOLD,
		SPECIAL_NOTE,
		INVINCIBLE
	}
	
	public enum EItemOptionActive
	{
		NONE = 0,
		/// <summary>
		/// The order differs from ENoteResult: here PERFECT is 1 and AUTO is 5, while ENoteResult
		/// has PERFECT at 0 and AUTO at 3. Casting between the two therefore does not keep names,
		/// and only MISS is 4 in both.
		/// </summary>
		PERFECT,
		GREAT,
		GOOD,
		MISS,
		AUTO,
		ALWAYS
	}
	
	public enum EInvenFiltering
    {
        ALL = 0,
        WEAPON,
        SUIT,
        ACCESSORY
    }
	
	public enum EInAppListState
	{
		NONE = 0,
		WAITING,
		FAIL,
		SUCCESS,
	}
	
	public enum EStageStarPointType
	{
		NONE = 0,
		NOTE_SUCCESS_RATE,		// 노트 성공률
		NOTE_PERFECT_RATE,		// 노트 퍼펙트 수
		NOTE_GREAT_RATE,		// 노트 그레이트 수
		MONSTER_KILL_COUNT,		// 몬스터 처치 수
		CHAIN_COUNT,			// 초이스 달성 횟수
		REMAIN_TIME,			// 주어진 시간 종료 보스 처치
		KEEP_NEAR_RANGE,		// 일정범위 근접 유지
		KEEP_FAR_RANGE,			// 일정범위 이상 유지
		DAMAGE_COUNT,			// n회 미만으로 데미지 간의신
	}
	
	public enum EStoreCategory
	{
		GACHA = 0,
		COSTUME,
		GOLD,
		CASH,
		TICKET,
        GUARDIAN,
        STAGE,
        OBJECT,
        EVENT,

        /// <summary>
        /// MAX is 9, the count of categories GACHA through EVENT.
        /// </summary>
        MAX
    }
	
	public enum EProductType
	{
		GOLD = 0,
		CASH,
		JEWEL,
		GOLD_GACHA,
		CASH_GACHA,
		JEWEL_GACHA,
		TICKET,
		
		EQUIPMENT,
		WEAPON,
		SUIT,
		ACCESSORY,
		COSTUME,
		ADD_REWARD,
		
		AP_RECORVERY,
		INVENTORY,
		CHAR_SLOT2,
		CHAR_SLOT3,
		SKILL_SLOT,
		SKILL_DECK1,		
		STAGE_PASS1,
		STAGE_PASS2,
		
		GUARDIAN,
		GUARDIAN_GOLD_GACHA,
		GUARDIAN_JEWEL_GACHA,
		GUARDIAN_CASH_GACHA,
	    
		GB_USER_REFRESH,
		GUARDIAN_INVEN,
		GUARDIAN_SKILL_SLOT,
		
		MELODY_BALL,
	    MELODY_BALL_INVEN,
		MB_GOLD_GACHA,
		MB_JEWEL_GACHA,
		MB_CASH_GACHA,
		
		BASE_DP_COST,
		INCREASE_DP_COST,
	    
	    /// <summary>
	    /// The values are implicit, with GOLD at 0 through INCREASE_DP_COST at 34 and MAX at 35, so
	    /// adding a product in the middle renumbers every later one.
	    /// </summary>
	    MAX
	}
	
	public enum EInGameItemType
	{
		NONE = 0,
		AUTO_GOOD,
		AUTO_GREAT,
		AUTO_PERPECT,
		STATE_UP,
		REWARD_UP,
		CHALLENGE_AUTO1,
		CHALLENGE_AUTO2,
		CHALLENGE_AUTO3,
		HP_RECOVERY,
		CHALLENGE_STAT_UP,
	}
	
	public enum EDefenceType
	{
		NONE = 0,
		EACH_MONSTER,					// 상대 몬스터 수 만큼 방어 리듬
		EACH_LEADER_FIRE_MONSTER,		// 상대 리더 발사 몬스터 만큼 방어 리듬
		ONE_LEADER_FIRE_MONSTER			// 상대 리더 발사 모든 몬스터 방어 1개 리듬
	}
	
	public enum EStagePlayType
	{
		NORMAL = 0,
		DEFENCE,
		ESCAPE,
		CHASE,
		BOSS,
		GUARDIAN_BATTLE,
	}
	
	public enum EBossSkillAttackType
	{
		NEAR_ATTACK = 0,
		PROJECTILE_ATTACK,
		MONSTER_APPEAR,
		RUSH_ATTACK,
	}
	
	public enum EBossSkillCondition
	{
		NONE = 0,
		/// <summary>
		/// The values ascend from NOTE_GOOD at 1 to NOTE_PERFECT at 3, the reverse of ENoteResult,
		/// where PERFECT is 0.
		/// </summary>
		NOTE_GOOD,
		NOTE_GREAT,
		NOTE_PERFECT,
	}
	
	public enum EBossSkillNotePlay
	{
		NONE = 0,
		TRANSLUCENT,
		CHANGING_UP_DOWN,
		DIRECTION_CHANGE,
		OBSTRUCTION,
	}
	
	public enum EBossSkillType
	{
		NONE = 0,
		NOTE_CONNECTION,
		CONDITION_SATISFY,
	}
	
	public enum ECostType
	{
		GOLD = 0,
		CASH,
		JEWEL,
		PAYMENT,
	}
	
	public enum EFriendType
	{
		NONE = 0,
		JOINED_FRIEND,
		REQUEST_FRIEND,
		SUGGEST_FRIEND,
	}
	
	public enum EActionType
	{
		NORMAL_1,
		NORMAL_2,
		NORMAL_3,
		
		DRAG_FRONT,
		DRAG_DOWN,
		DRAG_UP,
		
		HOLD_CHARGE,
		HOLD_CHARGE_NORMAL,
		HOLD_CHARGE_FRONT,
		HOLD_CHARGE_DOWN,
		HOLD_CHARGE_UP,
		
		DODGE,
		
		RUN_DASH,
		RUN_DASH_ATTACK,
		
		GUARD,
		
		/// <summary>
		/// MAX is 15, the count of actions NORMAL_1 through GUARD.
		/// </summary>
		MAX
	}
	
	public enum EDamageType
	{
		NONE = 0,
		NORMAL,
		DEFENCE,
		ESCAPE,
		CHASE,
		CHAR_SKILL,
		BOSS_SKILL,
		DEAD
	}
	
	public enum EGuardianBattleType
	{
		NORMAL = 0,
		COUNTER,
		EXPERIENCE,
	}

	public enum EBossPositionChange
	{
		NONE = 0,
		BLINK,
		FAST_DASH,
		LOW_JUMP,
		HIGH_JUMP,		
	}

	public enum ERaidRewardType
	{
		DISCOVERY = 0,
		BASIC,
		MAXDAMAGE,
		FINISH,
	}
	
	public enum EUseAPCheckType
	{
		/// <summary>
		/// CURRENT_AP_SHORTAGE is 0, so an unset value reads as a shortage rather than ENOUGH_AP.
		/// </summary>
		CURRENT_AP_SHORTAGE = 0,
		MAX_AP_SHORTAGE,
		ENOUGH_AP,
	}
};
