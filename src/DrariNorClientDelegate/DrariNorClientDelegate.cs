/*
 * Declares callback signatures whose names follow an Area_Command pattern that lines up with the
 * RnRURL paths, such as Account_GetEmail with account/getEmail. Apart from Item_LockInfo and
 * Store_StoreList, each one takes bool ok first and the result data after it. Most payload types
 * come from NetParam, and SNS_UseCoupon reports its status through WWWResponseCode.
 */
namespace DrariNorClientDelegate
{
    /// <summary>
    ///  í´ë¼ì´ì¸í¸ delegate
    /// </summary>
    /// <param name="ok"> íµì  ëì ì±ê³µì ¬ë¶ </param>
    /// <param name="blockUser"> ì°¨ë¨ ì ì ì¬ë¶ </param>
    /// <param name="inAppPurchaseFail"> ê²°ì  ì¤ì¬í¨ ì ì ì¬ë¶ </param>
    public delegate void Account_GetAllAccountInfo(bool ok, bool blockUser, bool inAppPurchaseFail);

    /// <summary>
    /// Cash,Gold,Jwel ì í
    /// </summary>
    /// <param name="ok"> íµì  ëì ì±ê³µì ¬ë¶ </param>
    /// <param name="cash"> ì¥ê¸°ì  cash </param>
    /// <param name="gold"> ì¥ê¸°ì  gold </param>
    /// <param name="jewel"> ì¥ê¸°ì Jwel </param>
    public delegate void Account_GetCash(bool ok, int cash, int gold, int jewel);

    /// <summary>
    /// ê³ìë³ê²½ ì í
    /// </summary>
    /// <param name="ok"> íµì  ëì ì±ê³µì ¬ë¶ </param>
    public delegate void Account_ChangeEmail(bool ok);

    /// <summary>
    /// Email ì»¤ë§¨ë
    /// </summary>
    /// <param name="ok"> íµì  ëì ì±ê³µì ¬ë¶ </param>
    /// <param name="email"> email address </param>
    public delegate void Account_GetEmail(bool ok, string email, System.Nullable<System.DateTime> expiresAt);

    /// <summary>
    /// ì¹êµ¬ ìë¬´ í¬ì¸í¸ ì ë¬ ê²°ê³¼ ë£ë¸ê²
    /// </summary>
    public delegate void Account_RecommendUser(bool ok, string resultStr);

    /// <summary>
    /// ë²ì  ì²´í¬
    /// </summary>
    public delegate void Account_CheckVersion(bool ok, string version);

    /// <summary>
    /// The friend-wide variant returns an array of scores, whereas Account_GetStageScore below
    /// returns a single ScoreInfo.
    /// </summary>
    public delegate void Account_GetFriendStageScore(bool ok, NetParam.FriendScore[] friendScoreList);

    /// <summary>
    /// scoreUpdateDate is a plain DateTime, so unlike the nullable expiresAt in Account_GetEmail it
    /// always holds a value, even if that value is default(DateTime).
    /// </summary>
    public delegate void Account_GetStageScore(bool ok, System.DateTime scoreUpdateDate, NetParam.ScoreInfo score);

    /// <summary>
    /// point and sumPoint are both ints, so swapped arguments still compile without error.
    /// </summary>
    public delegate void Account_GetJewelFromFriends(bool ok, int point, int sumPoint);

    public delegate void ChallengeTutorial_complete(bool ok, NetParam.ChallengeTutorialCompleteInfo completeInfo);

    /// <summary>
    /// Besides ok, two flags arrive: isContinue and unavailable. They are adjacent booleans, so
    /// only their position tells them apart.
    /// </summary>
    public delegate void Challenge_Continue(bool ok, bool isContinue, bool unavailable);

    /// <summary>
    /// The unavailable flag comes last, after the payload object, in every Challenge_ delegate.
    /// </summary>
    public delegate void Challenge_GameOver(bool ok, NetParam.ChallengeGameOverData challengeGameOver, bool unavailable);

    public delegate void Challenge_RankList(bool ok, NetParam.ChallengeRankList challengeRankList, bool unavailable);

    /// <summary>
    /// The round data is passed in the parameter named enterableDate, although its type is
    /// ChallengeRoundInfo and not a date.
    /// </summary>
    public delegate void Challenge_RoundInfo(bool ok, NetParam.ChallengeRoundInfo enterableDate, bool unavailable);

    public delegate void Challenge_SaveCheckPoint(bool ok, NetParam.ChallengeSaveData challengeSave, bool unavailable);

    public delegate void Challenge_Start(bool ok, NetParam.ChallengeStartData challengeStart, bool unavailable);

    /// <summary>
    /// Two UIDs come back as strings, delCharUID and then selCharUID, so the compiler cannot catch
    /// a reversed order.
    /// </summary>
    public delegate void Character_DelCharacter(bool ok, string delCharUID, string selCharUID);

    public delegate void Character_LearnSkill(bool ok, NetParam.SkillLearnData skillData);

    /// <summary>
    /// Pairs NewCharacterData with a trailing resultStr string, the same trailing string that the
    /// Login_ callbacks use.
    /// </summary>
    public delegate void Character_NewCharacter(bool ok, NetParam.NewCharacterData newChracterData, string resultStr);

    public delegate void Character_SelectCharacter(bool ok, string selCharUID);

    public delegate void Character_UpdateSkillDeck(bool ok, NetParam.SkillDeckData skillDeckData);

    /// <summary>
    /// getItemList is one string, not an array, so any splitting into items happens in the handler.
    /// </summary>
    public delegate void Collection_Get(bool ok, string getItemList);

    public delegate void Dungeon_GameClear(bool ok, NetParam.DungeonGameClearInfo dungeonGameClear);

    /// <summary>
    /// errorType follows the payload as a string; Normal_StageStart and Normal_OpenHurdle put it in
    /// the same trailing position.
    /// </summary>
    public delegate void Dungeon_StageStart(bool ok, NetParam.DungeonStartData dungeonStartData, string errorType);

    /// <summary>
    /// Friend_Agree, Friend_Request and Friend_SendFriendJewel all end with a string errType after
    /// their data.
    /// </summary>
    public delegate void Friend_Agree(bool ok, NetParam.FriendData data, string errType);

    public delegate void Friend_Break(bool ok, string friendUID);

    public delegate void Friend_FriendProfile(bool ok, NetParam.FriendProfileData friendProfile);

    public delegate void Friend_GameFriendList(bool ok, NetParam.FriendData[] friendList);

    public delegate void Friend_Reject(bool ok, string requester);

    /// <summary>
    /// Three strings follow ok: receiverUID, receiverNickname and errType. They share a type, so
    /// their order is checked only by position.
    /// </summary>
    public delegate void Friend_Request(bool ok, string receiverUID, string receiverNickname, string errType);

    public delegate void Friend_RequestMsgList(bool ok, NetParam.FriendDemandData[] requestList);

    public delegate void Friend_Search(bool ok, NetParam.FriendData[] resultList);

    public delegate void Friend_SendFriendJewel(bool ok, NetParam.SendFriendJewel sendFriendJewel, string errType);

    public delegate void Friend_SentFriendJewelList(bool ok, NetParam.SentFriendJewelInfo[] sentList);

    public delegate void Friend_Suggestion(bool ok, NetParam.FriendData[] resultList);

    /// <summary>
    /// Apart from the Challenge_ delegates, this is the only delegate that also ends with an
    /// unavailable flag.
    /// </summary>
    public delegate void GBattleInfo_Get(bool ok, NetParam.GBattleInfoResult infoResult, bool unavailable);

    /// <summary>
    /// cost arrives as a string while remainMoney is an int, so arithmetic on cost needs a
    /// conversion first; GBattleStage_Purchase uses the same shape.
    /// </summary>
    public delegate void GBattleInterruptSkill_Purchase(bool ok, string gBattleInterruptSkillTID, string cost, int remainMoney);

    /// <summary>
    /// Unlike GBattleStage_Select, this selection reports a TID and not a UID.
    /// </summary>
    public delegate void GBattleInterruptSkill_Select(bool ok, string gBattleInterruptSkillTID);

    public delegate void GBattleRecommendList_Get(bool ok, NetParam.GBattleUser[] recommendList);

    public delegate void GBattleRecommendList_Refresh(bool ok, NetParam.GBattleRecommendRefreshResult refreshResult);

    public delegate void GBattleStage_Purchase(bool ok, string gBattleStageTID, string cost, int remainMoney);

    /// <summary>
    /// Select returns a stage UID, while GBattleStage_Purchase returns a stage TID.
    /// </summary>
    public delegate void GBattleStage_Select(bool ok, string gBattleStageUID);

    public delegate void GBattle_Experience(bool ok, NetParam.GuardianExperienceData experienceData);

    public delegate void GBattle_GameClear(bool ok, NetParam.GuardianGameClearData gameClearData);

    public delegate void GBattle_GameOver(bool ok, NetParam.GuardianGameOverData gameOverData);

    /// <summary>
    /// Only the round end time is returned, as a non-nullable DateTime.
    /// </summary>
    public delegate void GBattle_GetRoundInfo(bool ok, System.DateTime roundEndTime);

    /// <summary>
    /// jewel and newJewel are separate ints, in that order.
    /// </summary>
    public delegate void GBattle_LikeStar(bool ok, int jewel, int newJewel);

    /// <summary>
    /// Returns the new AP together with its recovery time, the same pair that
    /// Store_PurchaseCharSlot returns, but here the time is not nullable.
    /// </summary>
    public delegate void GBattle_Practice(bool ok, int newAP, System.DateTime newAPRecoverTime);

    /// <summary>
    /// GBattle_SettingSave, IAP_CancelPurchase and Login_GetNotice carry nothing but ok.
    /// </summary>
    public delegate void GBattle_SettingSave(bool ok);

    public delegate void GBattle_Start(bool ok, NetParam.GuardianGameStartData gameStartData);

    public delegate void GuardianTutorial_complete(bool ok, NetParam.GuardianTutorialCompleteInfo completeInfo);

    public delegate void Guardian_Mix(bool ok, NetParam.MixGuardianData mixData);

    public delegate void Guardian_Select(bool ok, string guardianUID);

    /// <summary>
    /// Guardian_Sell, Item_Sell and MelodyBall_Sell share the signature (bool, string, int, int),
    /// so one handler method can be bound to all three delegate types.
    /// </summary>
    public delegate void Guardian_Sell(bool ok, string guardianUID, int price, int newGold);

    public delegate void Guardian_Upgrade(bool ok, NetParam.UpgradeGuardianData upgradeData);

    public delegate void IAP_CancelPurchase(bool ok);

    /// <summary>
    /// IAP_Consume and IAP_PurchaseResult both deliver PurchaseResultData; the latter adds
    /// storeSuccess between ok and the data.
    /// </summary>
    public delegate void IAP_Consume(bool ok, NetParam.PurchaseResultData data);

    /// <summary>
    /// productCode and payload are both strings, so passing them in the other order compiles
    /// without warning.
    /// </summary>
    public delegate void IAP_PreparePurchase(bool ok, string productCode, string payload);

    /// <summary>
    /// This is the single-purchase form; IAP_Purchases below takes an array of the same
    /// GooglePurchase type.
    /// </summary>
    public delegate void IAP_Purchase(bool ok, NetParam.GooglePurchase purchaseInfo);

    public delegate void IAP_PurchaseResult(bool ok, bool storeSuccess, NetParam.PurchaseResultData consumeData);

    public delegate void IAP_Purchases(bool ok, NetParam.GooglePurchase[] purchaseInfos);

    public delegate void Item_ChangeCostume(bool ok, string charUID, string costumeTID);

    /// <summary>
    /// Three strings follow ok: charUID, equipType and itemUID. equipType is a string, not one of
    /// the enums in GameEnums.
    /// </summary>
    public delegate void Item_EquipItem(bool ok, string charUID, string equipType, string itemUID);

    /// <summary>
    /// A callback with no ok flag: it receives just the item UID array.
    /// </summary>
    public delegate void Item_LockInfo(string[] itemUID);

    public delegate void Item_Mix(bool ok, NetParam.MixItemData mixItemData);

    public delegate void Item_Sell(bool ok, string itemUID, int price, int newGold);

    public delegate void Item_Upgrade(bool ok, NetParam.UpgradeItemData upgradeItemData);

    public delegate void Login_GetNotice(bool ok);

    /// <summary>
    /// The five delegates from here through Login_OpenSession share (bool ok, string resultStr)
    /// with Account_RecommendUser. Because they are distinct delegate types, none can be assigned
    /// to another, though one method converts to each of them.
    /// </summary>
    public delegate void Login_LoginByEmail(bool ok, string resultStr);

    public delegate void Login_LoginByNewUser(bool ok, string resultStr);

    public delegate void Login_LoginByOID(bool ok, string resultStr);

    public delegate void Login_LoginGetAuthCode(bool ok, string resultStr);

    public delegate void Login_OpenSession(bool ok, string resultStr);

    public delegate void Mail_MailList(bool ok, NetParam.MailData[] mailList);

    public delegate void Mail_ReceiveMail(bool ok, NetParam.MailRecvData mailRecv);

    public delegate void MelodyBall_Mix(bool ok, NetParam.MixMelodyBallData mixData);

    /// <summary>
    /// Select returns only the chosen UID, as Guardian_Select and Character_SelectCharacter do.
    /// </summary>
    public delegate void MelodyBall_Select(bool ok, string melodyBallUID);

    public delegate void MelodyBall_Sell(bool ok, string melodyBallUID, int price, int newGold);

    public delegate void MelodyBall_Upgrade(bool ok, NetParam.UpgradeMelodyBallData upgradeData);

    /// <summary>
    /// Reports the achievement tid as an int, plus alreadyCompleted, a second flag separate from
    /// ok.
    /// </summary>
    public delegate void Mission_CompleteAchievement(bool ok, int tid, bool alreadyCompleted);

    public delegate void Mission_GetAchievementList(bool ok, NetParam.Achievement[] achivementList);

    public delegate void Mission_GetAchievementReward(bool ok, NetParam.AchievementReward achivementReward);

    public delegate void Mission_GetAttendance(bool ok, NetParam.AttendanceReward attendanceReward);

    public delegate void Mission_GetCollectionList(bool ok, NetParam.Collection[] collectionList);

    public delegate void Mission_GetCollectionReward(bool ok, NetParam.CollectionReward collectionReward);

    public delegate void Mission_GetQuestReward(bool ok, NetParam.QuestReward questReward);

    public delegate void Mission_GetQuestStatus(bool ok, NetParam.QuestStatus questStatus);

    public delegate void Normal_GameClear(bool ok, NetParam.NormalGameClearInfo normalGameClear);

    public delegate void Normal_OpenHurdle(bool ok, NetParam.NormalOpenHudle normalOpenHudle, string errorType);

    public delegate void Normal_RewardEnd(bool ok, NetParam.NormalGameRewardEnd rewardEndData);

    public delegate void Normal_StageStart(bool ok, NetParam.NormalStartData normalStartData, string errorType);

    public delegate void SNS_FacebookPost(bool ok, NetParam.FacebookPostResult result);

    /// <summary>
    /// errCode uses the WWWResponseCode enum, whose OK member is 0, and the mail array follows it.
    /// </summary>
    public delegate void SNS_UseCoupon(bool ok, WWWResponseCode errCode, NetParam.MailData[] mail);

    public delegate void Stage_GameOver(bool ok, NetParam.GameOverInfo normalGameOver);

    public delegate void Store_Purchase(bool ok, NetParam.StorePurchaseResult purchaseData);

    /// <summary>
    /// The Store_Purchase slot and recovery callbacks start with gameItemTID and a string cost.
    /// Except in Store_PurchaseInvenSlot, an int remaining amount comes next, followed by the new
    /// value.
    /// </summary>
    public delegate void Store_PurchaseAPRecovery(bool ok, string gameItemTID, string cost, int remainCost, int ap);

    /// <summary>
    /// Alongside extCharSlot it reports ap and a nullable apRecoverTime, so a handler must check
    /// HasValue before reading Value, or the read throws.
    /// </summary>
    public delegate void Store_PurchaseCharSlot(bool ok, string gameItemTID, string cost, int remainCost, int extCharSlot, int ap, System.Nullable<System.DateTime> apRecoverTime);

    public delegate void Store_PurchaseGBattleDP(bool ok, string gameItemTID, string cost, int remainCost, int newExtGBattleDPSize);

    /// <summary>
    /// Names the remaining balance remainMoney instead of remainCost, but it sits in the same
    /// position as in its siblings.
    /// </summary>
    public delegate void Store_PurchaseGBattleSkillSlot(bool ok, string gameItemTID, string cost, int remainMoney, int newExtGBattleSkillSlot);

    public delegate void Store_PurchaseGuardianInvenSlot(bool ok, string gameItemTID, string cost, int remainCost, int newInvenSize);

    /// <summary>
    /// itemInven sits between cost and remainCost, an order no other Store_Purchase slot callback
    /// uses; remainCost and newInvenSize are adjacent ints.
    /// </summary>
    public delegate void Store_PurchaseInvenSlot(bool ok, string gameItemTID, string cost, bool itemInven, int remainCost, int newInvenSize);

    public delegate void Store_PurchaseMelodyBallInvenSlot(bool ok, string gameItemTID, string cost, int remainCost, int newInvenSize);

    public delegate void Store_PurchaseSkillDeck(bool ok, string gameItemTID, string cost, int remainCost, int extSkillDeck);

    public delegate void Store_PurchaseSkillSlot(bool ok, string gameItemTID, string cost, int remainCost, int extSkillSlot);

    /// <summary>
    /// There is no ok flag here: the two booleans liveStoreList and inAppList are the only
    /// arguments.
    /// </summary>
    public delegate void Store_StoreList(bool liveStoreList, bool inAppList);

    public delegate void SyncTutorial_complete(bool ok, NetParam.SyncTutorialCompleteInfo completeInfo);

    public delegate void Tutorial_Complete(bool ok, NetParam.TutorialCompleteInfo tutorialCompleteInfo);
}
