using UnityEngine;

namespace TypeDef{
	public class MonsterSkillInfo
	{
		public BetterList<int>		   			defenceCount;			//< 수비횟수..값이 다르면 적용..
		public BetterList<int>		   			hpCondition;			//< 체력값.. 값이 다르면 적용..
        public BetterList<EBossSkillNotePlay>	notePlayTypes;			// 보스 플레이가 드는 노트 타입
		public EBossSkillType		   			skillType;				//< 보스 스킬 종류		
		public float				   			attackRate;				//< 공격율..Rate

		public string				   			monsterNormalStatID;	//< 해당 모드에서의 능력치.. 보스, 적들이 다르다..
		public string				   			monsterHardStatID;		//< 해당 모드에서의 능력치.. 보스, 적들이 다르다.. 
		
		public EMonsterAppearType	   			monsterAppearType;		//< 등장하는 몬스터 타입
		
		public EBossSkillCondition	   			conditionType;			//< 상태 이상ID
		public float				   			conditionRate;			//< 상태 이상 확율..Rate
		
		/// <summary>
		/// noteSpawnCount is how many notes appear, while notePlayCount is how many of them must be
		/// played.
		/// </summary>
		public int					   			noteSpawnCount;			//< 플레이어가 플레이하는 노트 갯수
		public int					   			notePlayCount;			// 플레이해야만 하는 횟수
		
		public EBossPositionChange	   			positionChangeType;		//< 노트를 필드 내에서 변경하겠다..
		public float				   			positionChangeTime;		//< 노트가 변경되는 시간..
		
		public float				   			obstructionAngle;		//< 노트 진행 도중 화면을 가리는 정도..
		
		/// <summary>
		/// Every list is created empty so the data loader can Add to them without null checks; the
		/// stat IDs stay null until they are set.
		/// </summary>
		public MonsterSkillInfo()
		{
            defenceCount				= new BetterList<int>();
            hpCondition					= new BetterList<int>();
            notePlayTypes				= new BetterList<EBossSkillNotePlay>();
            
            skillType					= EBossSkillType.NONE;
            
            monsterNormalStatID			= null;
            monsterHardStatID			= null;
            
            monsterAppearType			= EMonsterAppearType.NORMAL;
            
            conditionType				= EBossSkillCondition.NONE;
            conditionRate				= 0;
			
            noteSpawnCount				= 0;
            notePlayCount				= 0;
			
            positionChangeType			= EBossPositionChange.NONE;
            positionChangeTime			= 0;
			
            obstructionAngle			= 0;
		}
	}
}
