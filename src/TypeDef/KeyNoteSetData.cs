using UnityEngine;
using TableDataDef;

namespace TypeDef
{
	public class KeyNoteSetData 
	{
		public string id					= null; // keynote ID
		public string setType				= null; // 타입 (좋은 음악, 짧은 음악)
		public string setLevel				= null; // 레벨 (10, 15, 22, 25, ...)
		public ENoteType[]	noteSetData		= null; // 노트 순차 배치 정보
		public int[] reactionSetData		= null; // 노트 대응값 배치 정보
		/// <summary>
		/// totalNoteCount sizes ReactionData, so it must not exceed the length of noteSetData.
		/// </summary>
		public int totalNoteCount			= 0;    // noteSetData 의 전체 노트 수 
		public int validNoteCount			= 0;    // noteSetData 의 유효 노트 수(Empty 제외)
		public bool containHold				= false; // 홀드 노트가 포함되어 있는지 여부
		public bool containDrag				= false; // 드래그 노트가 포함되어있는지 여부
	}  

	/// <summary>
	/// One reaction entry for each note slot in a note set, built for a single game state.
	/// </summary>
	public class ReactionData
	{
		public class Data
		{
			public float		  reactionTime   = 0;	// 노트를 등장 시킨 시간
			public KeyNote		  keyNote		 = null;// 노트 객체
			public ENoteType	  noteType;			// 노트 번호
			public ENoteResult    reactionResult; // 노트 판정
			public MonsterBase	  reactionMonster= null;		// 반응 몬스터 객체
			public AudioClip      reactionSound  = null;		// 노트 사운드
			public EReactionType  reactionType; // 노트 리액션 타입
			public EActionType    actionType; // 필드(캐릭터) 에 표현될 리액션 타입
			public ENoteExtraInput extraInputState;	// 사용자 입력 값
		}
		
		private Data[] data = null;
		public Data this[int index]
		{
			get 
			{
				// Only the upper bound is checked; a negative index still throws.
				if(data.Length <= index) return null;
				return data[index];
			}
		}
		
		// 반응 데이터 갯수
		private int reactionCount = 0;
		/// <summary>
		/// Count reports the array length rather than reactionCount, but both are equal after
		/// construction.
		/// </summary>
		public int Count
		{
			get{return data.Length;}
		}

		// 반응 노트객체를 이용하여 해당 객체를 배열에 가지고있는 상위 객체를 찾아낸다..
		public Data FindReactionData( KeyNote keyNote )
		{
			if( keyNote != null )
			{
				for( int i = 0 ; i < data.Length ; i++ )
				{
					if( data[i] == null ) continue;
					if( data[i].keyNote == keyNote )
						return data[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Data is freshly allocated, so the null check always creates new entries. Empty note
		/// slots (the default ENoteType) keep reaction NONE and action MAX.
		/// </summary>
		public ReactionData( KeyNoteSetData keyNoteSetData, EGameState currentGameState )
		{
			reactionCount = keyNoteSetData.totalNoteCount;
			data = new Data[reactionCount];

			for( int i = 0 ; i < reactionCount ; i++ )
			{
				if( data[i] == null )
				{
					data[i] = new Data();
				}

				// 데이터 초기화..
				data[i].reactionTime        = 0;
				data[i].noteType			= keyNoteSetData.noteSetData[i];
                data[i].reactionResult      = ENoteResult.MAX;
                data[i].reactionMonster     = null;
                data[i].reactionSound       = null;
                data[i].extraInputState     = ENoteExtraInput.NONE;

				// 노트 완성에 필요한 리액션 타입
				EReactionType reactionType  = EReactionType.NONE;
                // 노트 완성에 필요한 표현 타입
				EActionType actionType		= EActionType.MAX;
                
				if( data[i].noteType != default(ENoteType) )
				{
					// In normal play: a hold start charges, a hold end gives a charge attack, and
					// any other note attacks. The action comes from the note type.
					if( currentGameState == EGameState.NORMAL_PLAY )
					{
						reactionType = EReactionType.ATTACK;
                        if(ConstVar.IsHoldNote( keyNoteSetData.noteSetData[i] ))
                            reactionType = EReactionType.CHARGE;
                        else if(ConstVar.IsHoldEndNote( keyNoteSetData.noteSetData[i] ))
                            reactionType = EReactionType.CHARGE_ATTACK;
                        actionType = ConstVar.toActionType( data[i].noteType );
					}
					else if( currentGameState == EGameState.DEFENCE_PLAY )
					{
						reactionType = EReactionType.DODGE;
						actionType   = EActionType.DODGE;

						if( ConstVar.IsHoldNote( keyNoteSetData.noteSetData[i] ) )
						{
							// 홀드가 시작되어 유지되는 상태
							reactionType = EReactionType.CHARGE;
							actionType   = EActionType.HOLD_CHARGE;
						}
					}
					else if( currentGameState == EGameState.ATB_CHARACTER_TURN )
					{
						reactionType = EReactionType.BOSS_ATTACK;
						if( ConstVar.IsHoldNote( keyNoteSetData.noteSetData[i] ) )
							reactionType = EReactionType.CHARGE;
						else if( ConstVar.IsHoldEndNote( keyNoteSetData.noteSetData[i] ) )
							reactionType = EReactionType.BOSS_CHARGE_ATTACK;
						actionType = ConstVar.toActionType( data[i].noteType );
					}
					else if( currentGameState == EGameState.ATB_BOSS_TURN )
					{
						reactionType = EReactionType.BOSS_DEFENCE;
						actionType   = EActionType.DODGE;

						if( ConstVar.IsHoldNote( keyNoteSetData.noteSetData[i] ) )
						{
							reactionType = EReactionType.CHARGE;
							actionType   = EActionType.HOLD_CHARGE;
						}
					}
					else if( currentGameState == EGameState.ATB_BOSS_SKILL_TURN )
					{
						reactionType = EReactionType.BOSS_SKILL;
						actionType   = EActionType.GUARD;
					}
					else if( currentGameState == EGameState.ESCAPE_PLAY || currentGameState == EGameState.CHASE_PLAY )
					{
						reactionType = EReactionType.DASH;
						actionType   = EActionType.RUN_DASH;
					}
				}
				data[i].actionType  = actionType;
				data[i].reactionType= reactionType;
			}
		}
	}
	
	// 실력 차에 따른 반응 노트 판정 차이 정보 리턴 구조체
	public class DexterityGapValue 
	{
		public float dexterityGap; 	// 캐릭터와 대방 의 실력차이 
		
		/// <summary>
		/// The curve is shifted so that its turning point sits at 1.0.
		/// </summary>
		public float playerPoint; 	// 플레이어의 실력에 따른 가산치. (변곡점이 1.0 이 되도록 변경) : 노트를 더 쉽게 치게 한다.
		public float bossPoint;   	// 보스의   실력에 따른 가산치. (변곡점이 1.0 이 되도록 변경) : 노트를 더 어렵게 치게 한다.
	}
}
