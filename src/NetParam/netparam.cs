/*
 * Declares plain payload classes whose public fields carry network results such as stage clear
 * rewards, friend jewel gifts, guardian and melody ball records. The two clear-info classes use
 * JsonFx opt-in mode, so only their fields tagged JsonMember take part in JSON reading and
 * writing. The other classes carry no such attributes, and no class holds logic or shared state.
 */
using System;
using JsonFx.Json;

#region PayLoad
namespace NetParam
{
    public class CostumeData
    {
        public string tid;
        public DateTime creationDate;
    }

    /** クリア報酬要求結果. */
    public class StageClearScore
    {
        public ScoreInfo score;
        public DateTime scoreUpdateDate;
    }

    /// <summary>
    /// In opt-in mode the JsonFx serializer skips any field without JsonMember, and that field
    /// keeps its default value after deserializing.
    /// </summary>
    [JsonOptIn]
    public class NormalGameClearInfo
    {
        [JsonMember]
        public int gold;
        [JsonMember]
        public int cash;
        [JsonMember]
        public int jewel;
        [JsonMember]
        public int exp;

		[JsonMember]
		public int sumGold;
		[JsonMember]
		public int sumCash;
		[JsonMember]
		public int sumJewel;

        [JsonMember]
        public LevelupInfo character;
        [JsonMember]
        public ItemData rewardItem;
        [JsonMember]
        public int clearScore;

        [JsonMember]
        public int ap;
        /// <summary>
        /// Nullable, so a JSON null or absent value leaves this without a date rather than holding
        /// DateTime.MinValue.
        /// </summary>
        [JsonMember]
        public DateTime? apRecoverTime;

        [JsonMember]
        public int maxCharLevel;

        [JsonMember]
        public bool goal1;
        [JsonMember]
        public bool goal2;

        [JsonMember]
        public int playSpeed;

        /// <summary>
        /// Without a JsonMember tag, JSON conversion ignores this field, so it stays
        /// default(DateTime) unless code sets it.
        /// </summary>
        public DateTime scoreUpdateDate;
    }

    /// <summary>
    /// Holds the same fields as NormalGameClearInfo except goal1 and goal2.
    /// </summary>
    [JsonOptIn]
    public class DungeonGameClearInfo
    {
        [JsonMember]
        public int gold;
        [JsonMember]
        public int cash;
        [JsonMember]
        public int jewel;
        [JsonMember]
        public int exp;

		[JsonMember]
		public int sumGold;
		[JsonMember]
		public int sumCash;
		[JsonMember]
		public int sumJewel;

        [JsonMember]
        public LevelupInfo character;
        [JsonMember]
        public ItemData rewardItem;
        [JsonMember]
        public int clearScore;

        [JsonMember]
        public int ap;
        [JsonMember]
        public DateTime? apRecoverTime;

        [JsonMember]
        public int maxCharLevel;

        [JsonMember]
        public int playSpeed;

        /// <summary>
        /// Left out of JSON conversion for the same reason as in NormalGameClearInfo.
        /// </summary>
        public DateTime scoreUpdateDate;
    }

    public class SendFriendJewel
    {
        public string friendUID;
        public int point;
        public int sumPoint;
        public DateTime expireAt;
    }

    /* プレゼント済みフレンド. */
    public class SentFriendJewelInfo
    {
        public string friendUID;
        public DateTime expireAt;
    }

    /** ガーディアンの飛竜. */
    public class GuardianData
    {
        public string uid;
        public string tid;
        public int level;
        public int exp;
        public string skills;		//!< Attach skills.[SkillA:SkillB:SkillC] (maybe include blanks)
        public string[] settingSkills; // 常時発動されるアビリティ
        public string interruptSkill;  // 割り込みしてきたアビリティ
        public DateTime creationDate;
    }

    /* メロディボール. */
    public class MelodyBallData
    {
        public string uid;
        public string tid;
        public int level;
        public int exp;
        public DateTime creationDate;
    }
}
#endregion
