/*
 * Holds one guardian stone's state and derives values from it. isChanged compares the applied
 * skill slots and drop object against tempSaveData. guardianDefaultDP and needDefencePoint read
 * growth and skill rows from DataManager tables. Both skill loops stop at the shorter of the array
 * and GuardianBattleManager's maxGuardianSkillCount.
 */
using UnityEngine;
using System;

namespace TypeDef 
{
	public class GuardianInfo
	{
		// 수호석 정보
		public string 						itemUID;       			// 시리얼 번호
		public TableDataDef.GuardianData	itemData;      			// 수호석 데이타
		public bool         				isNew;
		public int							level;         			// 수호석 레벨
		public int							exp;         			// 수호석 경험치
		public string[]						takeSkills;		// 수호석이 가지고 있는 스킬 목록
		public DateTime						creationDate;  			// 생성된 날짜 (Mail에서 Loading해서 생성된 경우 주의)
		public TableDataDef.GuardianBattleDropObjectData		dropObject;			// 장착된 드랍 아이템
		public SkillInfo					[]skillInfos;           // 설정된 스킬 정보들
		public TempSaveData					tempSaveData;			// 임시저장된 정보 
		
		// 설정된 스킬정보
		public class SkillInfo
		{
			public string skillID;			// 설정된 스킬 아이디
			public string condition1;		// 조건1
			public string condition2;		// 조건2
			public bool	  useDropObject;	// 드랍 아이템 설정여부
		}
		
		// 임시 저장 데이터
		public class TempSaveData
		{		
			public SkillInfo	[]skillInfos;     
			public TableDataDef.GuardianBattleDropObjectData		dropObject;    
		}

		/// <summary>
		/// True if the drop object differs, or if any slot up to the limit differs as null versus
		/// non-null or in any field. A null current slot against a temp slot with an empty skillID
		/// counts as unchanged. If either skill array is null, only the drop object is compared.
		/// </summary>
		public bool isChanged
		{
			get
			{
				if (tempSaveData != null)
				{
					if (this.dropObject != tempSaveData.dropObject)
						return true;
					
					if (this.skillInfos != null && tempSaveData.skillInfos != null)
					{
						for (int i = 0; i < tempSaveData.skillInfos.Length && i < GuardianBattleManager.Instance.maxGuardianSkillCount; i++)
						{
							if ( (this.skillInfos[i] != null && tempSaveData.skillInfos[i] == null) ||
								(this.skillInfos[i] == null && tempSaveData.skillInfos[i] != null && !string.IsNullOrEmpty(tempSaveData.skillInfos[i].skillID) ) ||
								(this.skillInfos[i] != null && tempSaveData.skillInfos[i] != null && 
								(this.skillInfos[i].skillID != tempSaveData.skillInfos[i].skillID ||
								 this.skillInfos[i].condition1 != tempSaveData.skillInfos[i].condition1 ||
								 this.skillInfos[i].condition2 != tempSaveData.skillInfos[i].condition2 ||
								 this.skillInfos[i].useDropObject != tempSaveData.skillInfos[i].useDropObject)))
							{
								return true;
							}
						}
					}
				}
				return false;
			}
		}

		public int guardianDefaultDP
		{
			get
			{
				int totalDP = 0;
				if (itemData != null)
				{
					TableDataDef.ItemGrowData growthData = DataManager.Instance.itemGrowTable[itemData.growStatType];
					if (growthData != null)
					{
						// Default DP grows geometrically with level: defaultDefencePoint times
						// defencePoint raised to level-1, floored; e.g. 100 with factor 1.1 at
						// level 3 gives 121. It is 0 when itemData or the growth row is null.
						totalDP = Mathf.FloorToInt(itemData.defaultDefencePoint * Mathf.Pow(growthData.defencePoint, level - 1)); 			
					}	
				}
				
				return totalDP;
			}
		}
		
		// 사용한 DP계산
		public int needDefencePoint
		{
			get
			{
				int totalDP = 0;
				if (itemData != null)
				{
					TableDataDef.ItemGrowData growthData = DataManager.Instance.itemGrowTable[itemData.growStatType];
					if (growthData != null)
					{
						totalDP = Mathf.FloorToInt(itemData.defaultDefencePoint * Mathf.Pow(growthData.defencePoint, level - 1)); 			
					}	
				}
				
				// Adds each found skill's needDefencePoint to the base DP, which is computed as in
				// guardianDefaultDP.
				if (skillInfos != null)
				{
					for (int i = 0; i < skillInfos.Length && i < GuardianBattleManager.Instance.maxGuardianSkillCount; i++)
					{
						SkillInfo currSkillInfo = skillInfos[i];
						if (currSkillInfo != null)
						{
							TableDataDef.GuardianSkillData intalledSkill = DataManager.Instance.guardianSkillSetTable[currSkillInfo.skillID];
							if (intalledSkill != null)
							{
								totalDP += intalledSkill.needDefencePoint;
								
								// Added once per slot using the drop object, so two such slots add
								// its cost twice.
								if (currSkillInfo.useDropObject && dropObject != null)
								{
									totalDP += dropObject.needDefencePoint;	
								}
							}
						}
					}
				}
				return totalDP;
			}
		}
	}
}
