/*
 * Declares the NetParam payload types as empty classes, each marked with JsonFx's JsonOptIn
 * attribute so the serializer maps only members tagged JsonMember. None declares a base type or a
 * member, so each can be named in a signature or a deserialize call without binding any reply
 * field.
 */
using JsonFx.Json;

// Server payloads the client names only as types; their members are not read yet.
namespace NetParam
{
    /// <summary>
    /// With no tagged members, an instance of this type has nothing for JsonFx to write or to fill
    /// from a reply.
    /// </summary>
    [JsonOptIn]
    public class ScoreInfo
    {
    }

    [JsonOptIn]
    public class LevelupInfo
    {
    }

    [JsonOptIn]
    public class ItemData
    {
    }

    /// <summary>
    /// A field added to any of these classes needs the JsonMember attribute, as GuardianSetting's
    /// fields have, or JsonOptIn keeps it out of both reading and writing.
    /// </summary>
    [JsonOptIn]
    public class GBattleUser
    {
    }

    [JsonOptIn]
    public class FriendScore
    {
    }

    [JsonOptIn]
    public class FriendData
    {
    }

    [JsonOptIn]
    public class FriendProfileData
    {
    }

    [JsonOptIn]
    public class FriendDemandData
    {
    }

    [JsonOptIn]
    public class ChallengeTutorialCompleteInfo
    {
    }

    [JsonOptIn]
    public class ChallengeGameOverData
    {
    }

    [JsonOptIn]
    public class ChallengeRankList
    {
    }

    [JsonOptIn]
    public class ChallengeRoundInfo
    {
    }

    [JsonOptIn]
    public class ChallengeSaveData
    {
    }

    [JsonOptIn]
    public class ChallengeStartData
    {
    }

    [JsonOptIn]
    public class SkillLearnData
    {
    }

    [JsonOptIn]
    public class NewCharacterData
    {
    }

    [JsonOptIn]
    public class SkillDeckData
    {
    }

    [JsonOptIn]
    public class DungeonStartData
    {
    }

    [JsonOptIn]
    public class GBattleInfoResult
    {
    }

    [JsonOptIn]
    public class GBattleRecommendRefreshResult
    {
    }

    [JsonOptIn]
    public class GuardianExperienceData
    {
    }

    [JsonOptIn]
    public class GuardianGameClearData
    {
    }

    [JsonOptIn]
    public class GuardianGameOverData
    {
    }

    [JsonOptIn]
    public class GuardianGameStartData
    {
    }

    [JsonOptIn]
    public class GuardianTutorialCompleteInfo
    {
    }

    [JsonOptIn]
    public class MixGuardianData
    {
    }

    [JsonOptIn]
    public class UpgradeGuardianData
    {
    }

    [JsonOptIn]
    public class PurchaseResultData
    {
    }

    /// <summary>
    /// JsonOptIn is set on each class separately, so a class that lost it would fall back to
    /// JsonFx's default mapping of its public members.
    /// </summary>
    [JsonOptIn]
    public class GooglePurchase
    {
    }

    [JsonOptIn]
    public class MixItemData
    {
    }

    [JsonOptIn]
    public class UpgradeItemData
    {
    }

    [JsonOptIn]
    public class MailData
    {
    }

    [JsonOptIn]
    public class MailRecvData
    {
    }

    [JsonOptIn]
    public class MixMelodyBallData
    {
    }

    [JsonOptIn]
    public class UpgradeMelodyBallData
    {
    }

    /// <summary>
    /// No class declares a constructor, so the implicit public parameterless one is there for
    /// JsonFx to create instances.
    /// </summary>
    [JsonOptIn]
    public class Achievement
    {
    }

    [JsonOptIn]
    public class AchievementReward
    {
    }

    [JsonOptIn]
    public class AttendanceReward
    {
    }

    [JsonOptIn]
    public class Collection
    {
    }

    [JsonOptIn]
    public class CollectionReward
    {
    }

    [JsonOptIn]
    public class QuestReward
    {
    }

    [JsonOptIn]
    public class QuestStatus
    {
    }

    [JsonOptIn]
    public class NormalOpenHudle
    {
    }

    [JsonOptIn]
    public class NormalGameRewardEnd
    {
    }

    [JsonOptIn]
    public class NormalStartData
    {
    }

    [JsonOptIn]
    public class FacebookPostResult
    {
    }

    [JsonOptIn]
    public class GameOverInfo
    {
    }

    [JsonOptIn]
    public class StorePurchaseResult
    {
    }

    [JsonOptIn]
    public class SyncTutorialCompleteInfo
    {
    }

    [JsonOptIn]
    public class TutorialCompleteInfo
    {
    }
}
