using UnityEngine;

namespace TypeDef
{
	// 수호전 랭킹 정보 
	public class GuardianBattleRankInfo
	{
		public int	      rankInScore;	           				// 내 순위 (점수)
		public int	      rankInStarPoint;     			    		// 내 순위 (별갯수)
		public int	      myScore;		             				// 내 점수
		public int	      myWin; 		             				// 승리횟수 총
		public int	      myAttackWin; 		             			// 공격승리횟수
		public int	      myLose; 		             				// 방어실패횟수
		public int	      myStraightWin; 		             		// 연승
		public int	      myMaxStraightWin; 		             	// 최고연승
		public int	      myStarPoint; 		             			// 보유 별
		public NetParam.GBattleUser[] scoreRanks;         			// 랭킹 정보 (점수)
		public NetParam.GBattleUser[] starRanks;         		    // 랭킹 정보 (별갯수)
		
		/// <summary>
		/// Detailed defence history, attached to the ranking response.
		/// </summary>
		public GuardianDefenceInfo defenceInfo;
	}
}
