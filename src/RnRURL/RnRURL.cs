/*
 * Collects the server addresses the game calls, with one static class per feature. Each field is a
 * const string joining a base from the global URL class with a path: requests use URL.requestURL
 * and downloadable CSV data uses URL.dataUrl. Because the fields are const, both bases must be
 * compile-time constants. The compiler folds each joined string and copies it into every assembly
 * that reads it, so changing a base means rebuilding those assemblies. Several classes reuse
 * member names such as start, gameOver and gameClear, so callers must name the class to pick the
 * endpoint.
 */
using UnityEngine;

namespace RnRURL
{
	// 로그인/로그아웃 관련
	public static class login
	{		
		/// <summary>
		/// Only the literal after the base decides the address sent, so renaming a field leaves the
		/// request unchanged while editing the literal changes it.
		/// </summary>
		public const string loginOpenSession = global::URL.requestURL + "login/openSession";
		public const string loginCloseSession = global::URL.requestURL + "login/closeSession";
		public const string loginByOID = global::URL.requestURL + "login/loginByOID";
		public const string loginByEmail = global::URL.requestURL + "login/loginByEmail";
		public const string loginByNewUser = global::URL.requestURL + "login/loginByNewUser";
		public const string getAuthCode = global::URL.requestURL + "login/getAuthCode";		
	}
	
	// 캐릭터 관련
	public static class character
	{
		/// <summary>
		/// Every path here sits under character/ and its last segment matches the field name
		/// exactly, which does not hold in some later classes.
		/// </summary>
		public const string newCharacter = global::URL.requestURL + "character/newCharacter";
		public const string delCharacter = global::URL.requestURL + "character/delCharacter";
		public const string selectCharacter = global::URL.requestURL + "character/selectCharacter";
		public const string learnSkill = global::URL.requestURL + "character/learnSkill";
		public const string updateSkillDeck = global::URL.requestURL + "character/updateSkillDeck";
	}
	
	// 스토어 관련
	public static class store
	{
		/// <summary>
		/// This joins dataUrl rather than requestURL, so it points at a CSV file location rather
		/// than a request endpoint.
		/// </summary>
		public const string liveStoreUrl = global::URL.dataUrl + "LiveStore.csv";
		/// <summary>
		/// Being private, this suffix is visible only inside store and is folded into
		/// inAppPaymentUrl at compile time.
		/// </summary>
		private const string contryCode = "_GL";
		/// <summary>
		/// For example, dataUrl + "GoogleInAppPaymentStore" + "_GL" + ".csv" yields dataUrl
		/// followed by GoogleInAppPaymentStore_GL.csv. Changing contryCode alters the suffix for
		/// this file only.
		/// </summary>
		public const string inAppPaymentUrl = global::URL.dataUrl + "GoogleInAppPaymentStore" +contryCode+".csv";
		
		/// <summary>
		/// This is store/purchase, a different address from iapGoogle.purchase, which targets
		/// iap/google/purchase.
		/// </summary>
		public const string purchase = global::URL.requestURL + "store/purchase";
		public const string purchaseSkillSlot = global::URL.requestURL + "store/purchaseSkillSlot";
		public const string purchaseCharSlot = global::URL.requestURL + "store/purchaseCharSlot";
		public const string purchaseInvenSlot = global::URL.requestURL + "store/purchaseInvenSlot";
		public const string purchaseSkillDeck = global::URL.requestURL + "store/purchaseSkillDeck";
		public const string purchaseAPRecovery = global::URL.requestURL + "store/purchaseAPRecovery";
		public const string purchaseGuardianInven = global::URL.requestURL + "store/purchaseGuardianInven";
		public const string purchaseMelodyBallInven = global::URL.requestURL + "store/purchaseMelodyBallInven";
		public const string purchaseGBattleDP = global::URL.requestURL + "store/purchaseGBattleDP";
		public const string purchaseGBattleSkillSlot = global::URL.requestURL + "store/purchaseGBattleSkillSlot";
	}

	// 아이템 관련
	public static class item
	{
		public const string equip   		 							= global::URL.requestURL + "item/equip";
		public const string sell   		 								= global::URL.requestURL + "item/sell";
		public const string mix         								= global::URL.requestURL + "item/mix";
		public const string upgrade										= global::URL.requestURL + "item/upgrade";
		public const string changeCostume                             = global::URL.requestURL + "item/changeCostume";	
        /// <summary>
        /// The field names are singular but the paths are plural: updateLockedItem maps to
        /// item/updateLockedItems and getLockedItem maps to item/getLockedItems.
        /// </summary>
        public const string updateLockedItem 							= global::URL.requestURL + "item/updateLockedItems";
        public const string getLockedItem 		                        = global::URL.requestURL + "item/getLockedItems";
	}
	
	// 플레이 관련
	public static class normal
	{
		public const string start									= global::URL.requestURL + "normal/start";
		public const string openHurdle								= global::URL.requestURL + "normal/openHurdle";
		/// <summary>
		/// gameOver maps to the lowercase segment normal/gameover and gameClear maps to
		/// normal/clear, so these paths do not follow the field names.
		/// </summary>
		public const string gameOver								= global::URL.requestURL + "normal/gameover";
		public const string gameClear								= global::URL.requestURL + "normal/clear";
		public const string rewardEnd								= global::URL.requestURL + "normal/rewardEnd";
	}
	
	public static class dungeon
	{
		/// <summary>
		/// These reuse normal's start, gameOver and gameClear names under the dungeon/ prefix, so
		/// dungeon.start and normal.start are different strings.
		/// </summary>
		public const string start									= global::URL.requestURL + "dungeon/start";
		public const string gameOver								= global::URL.requestURL + "dungeon/gameover";
		public const string gameClear								= global::URL.requestURL + "dungeon/clear";
	}	
	
	// 공지사항
	public static class notice
	{
		/// <summary>
		/// This joins a fixed android folder onto dataUrl, giving dataUrl followed by
		/// notice/android/notice_list.csv.
		/// </summary>
		public const string noticeURL = global::URL.dataUrl + "notice/android/" + "notice_list.csv";
		
	}
	
	// 가디언배틀 관련
	public static class guardianBattle
	{
		/// <summary>
		/// The class is named guardianBattle, but every path uses the shorter gBattle/ prefix.
		/// </summary>
		public const string getRecommendList        = global::URL.requestURL + "gBattle/getRecommendList";
		public const string getBattleInfo			= global::URL.requestURL + "gBattle/getBattleInfo";
		/// <summary>
		/// Several names differ from their paths: refreshRecommendList maps to
		/// gBattle/recommendListRefresh, setLikeStar maps to gBattle/setStar and getRoundEndTime
		/// maps to gBattle/getRoundInfo.
		/// </summary>
		public const string refreshRecommendList	= global::URL.requestURL + "gBattle/recommendListRefresh";
		public const string start             		= global::URL.requestURL + "gBattle/start";
		public const string gameOver              	= global::URL.requestURL + "gBattle/gameover";
		public const string gameClear              	= global::URL.requestURL + "gBattle/clear";
		public const string setLikeStar             = global::URL.requestURL + "gBattle/setStar";
		public const string experience				= global::URL.requestURL + "gBattle/experience";
		public const string practice				= global::URL.requestURL + "gBattle/practice";
		public const string setGuardianAll			= global::URL.requestURL + "gBattle/setGuardianAll";
		public const string setGBattle				= global::URL.requestURL + "gBattle/setGBattle";
		public const string setGuardian				= global::URL.requestURL + "gBattle/setGuardian";
		public const string setMelodyBall			= global::URL.requestURL + "gBattle/setMelodyBall";
		public const string setStage				= global::URL.requestURL + "gBattle/setStage";
		public const string getRoundEndTime			= global::URL.requestURL + "gBattle/getRoundInfo";
	}
	
	// 가디언관련
	public static class guardian
	{
		/// <summary>
		/// The field names carry a guardian prefix while the paths use only the action, so
		/// guardianMix maps to guardian/mix.
		/// </summary>
		public const string guardianMix				= global::URL.requestURL + "guardian/mix";
		public const string guardianUpgrade			= global::URL.requestURL + "guardian/upgrade";
		public const string guardianSell			= global::URL.requestURL + "guardian/sell";
		public const string guardianSelect			= global::URL.requestURL + "guardian/select";
		public const string updateLockedGuardians 	= global::URL.requestURL + "guardian/updateLockedGuardians";
        public const string getLockedGuardians 		= global::URL.requestURL + "guardian/getLockedGuardians";
	}
	
	public static class melodyBall
	{
		/// <summary>
		/// This follows the same pattern as guardian: melodyBallMix maps to melodyBall/mix, while
		/// the locked-list fields keep their full name as the segment.
		/// </summary>
		public const string melodyBallMix			=global::URL.requestURL + "melodyBall/mix";
		public const string melodyBallUpgrade       =global::URL.requestURL + "melodyBall/upgrade";
		public const string melodyBallSell          =global::URL.requestURL + "melodyBall/sell";
		public const string melodyBallSelect        =global::URL.requestURL + "melodyBall/select";
        public const string updateLockedMelodyBalls	= global::URL.requestURL + "melodyBall/updateLockedMelodyBalls";
        public const string getLockedMelodyBalls	= global::URL.requestURL + "melodyBall/getLockedMelodyBalls";
	}
	
	public static class gBattleInterruptSkill
	{
		/// <summary>
		/// The path segment gBattleInterruptSkillSet differs from the class name; purchaseSkill
		/// resolves to URL.requestURL followed by gBattleInterruptSkillSet/purchase.
		/// </summary>
		public const string purchaseSkill = global::URL.requestURL + "gBattleInterruptSkillSet/purchase";
	}	
	
	public static class gBattleStage
	{
		/// <summary>
		/// This resolves to URL.requestURL followed by gBattleStageSet/purchase, a prefix unlike
		/// the class name.
		/// </summary>
		public const string purchaseGBattleStage = global::URL.requestURL + "gBattleStageSet/purchase";
	}
	
	// 튜토리얼 관련
	public static class tutorial
	{
		/// <summary>
		/// Each completion kind has its own path under tutorial/.
		/// </summary>
		public const string complete          = global::URL.requestURL + "tutorial/complete";
		public const string noteComplete      = global::URL.requestURL + "tutorial/noteComplete";
		public const string challengeComplete = global::URL.requestURL + "tutorial/challengeComplete";
		public const string guardianComplete  = global::URL.requestURL + "tutorial/guardianComplete";
	}
	
	// 미션 관련
	public static class mission
	{
		/// <summary>
		/// All eight mission paths keep the field name as their last segment under mission/.
		/// </summary>
		public const string getAchievementList						= global::URL.requestURL + "mission/getAchievementList";
		public const string getAchievementReward   					= global::URL.requestURL + "mission/getAchievementReward";
		public const string completeAchievement                     = global::URL.requestURL + "mission/completeAchievement";
		public const string getQuestStatus      					= global::URL.requestURL + "mission/getQuestStatus";
		public const string getQuestReward		    				= global::URL.requestURL + "mission/getQuestReward";
		public const string attendance		    					= global::URL.requestURL + "mission/attendance";
		public const string getCollectionList	    				= global::URL.requestURL + "mission/getCollectionList";
		public const string getCollectionReward		                = global::URL.requestURL + "mission/getCollectionReward";
	}
	
	public static class friend
	{
		public const string search							= global::URL.requestURL + "friend/search";
		public const string suggestion    					= global::URL.requestURL + "friend/suggestion";
		public const string request    						= global::URL.requestURL + "friend/request";
		public const string requestMsgList					= global::URL.requestURL + "friend/requestMsgList";
		public const string agree							= global::URL.requestURL + "friend/agree";
		public const string reject							= global::URL.requestURL + "friend/reject";
		/// <summary>
		/// breakOut maps to friend/break, not friend/breakOut.
		/// </summary>
		public const string breakOut						= global::URL.requestURL + "friend/break";
		public const string gameFriendsList					= global::URL.requestURL + "friend/gameFriendsList";
		public const string friendProfile					= global::URL.requestURL + "friend/friendProfile";
		public const string sendJewel						= global::URL.requestURL + "friend/sendJewel";
		public const string sentJewelList					= global::URL.requestURL + "friend/sentJewelList";
	}
	
	public static class sns
	{
		/// <summary>
		/// Both paths share the sns/ prefix even though useCoupon is not a posting action.
		/// </summary>
		public const string fbPost                  = global::URL.requestURL + "sns/fbPost";
		public const string useCoupon				= global::URL.requestURL + "sns/useCoupon";
	}
		
	// google 인앱 결제 관련
	public static class iapGoogle
	{
		/// <summary>
		/// Google in-app billing uses four paths under iap/google/, kept apart from the store/
		/// purchase endpoints.
		/// </summary>
		public const string preparePurchase    = global::URL.requestURL + "iap/google/preparePurchase";
		public const string cancelPurchase    = global::URL.requestURL + "iap/google/cancelPurchase";
		public const string purchase    = global::URL.requestURL + "iap/google/purchase";
		public const string consume    = global::URL.requestURL + "iap/google/consume";
	}

	public static class mail
	{
		/// <summary>
		/// getList and recvMail both map to paths under mail/ with matching segment names.
		/// </summary>
		public const string getList        = global::URL.requestURL + "mail/getList";
        public const string recvMail = global::URL.requestURL + "mail/recvMail";
	}
}
