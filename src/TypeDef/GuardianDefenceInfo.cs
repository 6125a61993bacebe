using UnityEngine;

namespace TypeDef
{
	// 수호전 방어상세 정보
	public class GuardianDefenceInfo
	{		
		public DefenceInfo[] defenceStatus;   // 방어 종합
		
		/// <summary>
		/// One defence record: the opponent and whether the defence held.
		/// </summary>
		public class DefenceInfo
		{
			public NetParam.GBattleUser userInfo;	// 유저정보
			public bool                 defenceSuccess;	// 방어여부
		}
	}
}
