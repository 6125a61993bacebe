using UnityEngine;
using System;
using System.Collections.Generic;

namespace TypeDef 
{
	public class CharInfo
	{
		public string		charUID;							// 시리얼 번호
		public string		name;								// 캐릭터 명칭
		public ECharacterJob		job	= ECharacterJob.MAX;	// 클래스
		public int					level = 1;					// 레벨
		public int					exp;						// 경험치
		public string				equipWeaponUID;				// 장착중인 무기
		public string				equipSuitUID;				// 장착중인 방어구
		public string				equipAccessoryUID;			// 장착중인 액세서리
		public string				equipCostumeTID;			// 장착중인 코스튬
		/// <summary>
		/// Keyed by skill ID with the skill level as value; SortedDictionary keeps the IDs in
		/// sorted order when enumerated.
		/// </summary>
		public SortedDictionary<string, int>	learnSkillInfo = new SortedDictionary<string, int>();	// 배워서 가지고 있는 스킬 (ID, Level 순서로 들어가 있다)
		public SortedDictionary<int, tallevex.Tuple<string, string>>			skillDeckInfos = new SortedDictionary<int, tallevex.Tuple<string, string>>();// 스킬덱 (slotNo, Tuple(skillID, skillSeatID) 순서로 들어가 있다)
		public int					selectedSkillDeck;			// 단말기에 선택되어 있는 스킬덱정보
		public bool					needSendPacket;				// 패킷을 보내야 하는지 여부
		/// <summary>
		/// Returns the deck stored under selectedSkillDeck, or a new pair of two empty strings when
		/// that slot has no entry, so callers never get null.
		/// </summary>
		public tallevex.Tuple<string, string>	selectedSkillDeckInfo
		{
			get
			{
				tallevex.Tuple<string, string> currDeck = null;
				if(this.skillDeckInfos.TryGetValue(this.selectedSkillDeck, out currDeck) == false)
					return tallevex.Tuple.Create<string, string>(string.Empty, string.Empty);
				return currDeck;
			}
		}
	}
}
