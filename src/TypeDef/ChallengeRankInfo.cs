using UnityEngine;

namespace TypeDef
{
	// 챌린지 랭킹 정보 (Friends & World)
	public class ChallengeRankInfo
	{
		public int	     rankInFriends;	                 // 내 순위 (Friends)
		public int	     rankInWorld;                    // 내 순위 (World)
		/// <summary>
		/// Nullable, so the absence of a score can be told apart from a score of zero.
		/// </summary>
		public int?	     myScore;			             // 내 점수
		public RankInfo[] friendRanks;	                 // 랭킹 정보 (Friends)
		public RankInfo[] worldRanks;	                 // 랭킹 정보 (World)
	
		/// <summary>
		/// One row of the friends or world ranking list.
		/// </summary>
		public class RankInfo
		{
			public string nickname;	
			public ECharacterJob job;
			public int level;
            public string userUID;
			public int score;
		}
	}
}
