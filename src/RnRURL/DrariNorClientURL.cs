namespace RnRURL
{
    /// <summary>
    /// Every endpoint is a const built by joining these roots. Consts are inlined where used, so
    /// other assemblies keep old values until they are rebuilt.
    /// </summary>
    internal static class ServerURL
    {
        /// <summary>
        /// The roots end with a slash and the appended paths start without one. Both sides must
        /// keep that split, or a double or missing slash results.
        /// </summary>
        public const string baseURL = "https://gl.game.example/";
        public const string dataURL = "https://data.game.example/fb/gl/";
        public const string linkURL = "https://link.game.example/fb/html/";
        /// <summary>
        /// The platform segment is fixed at compile time, not chosen at runtime. Only the notice
        /// path uses it.
        /// </summary>
        private const string os = "android/";
        /// <summary>
        /// Resolves to dataURL followed by notice/android/.
        /// </summary>
        public const string notiURL = dataURL + "notice/" + os;
        public const string assetbundlesURL = dataURL + "AssetBundles/";
    }

    /// <summary>
    /// DrariNor url path
    /// </summary>
    public static class account
    {
        /// <summary>
        /// Each path is baseURL plus a controller folder and an action, for example
        /// account/getAccountInfo. Two constant names differ from their action: getAccountReward
        /// targets account/getReward, and getCollectionList targets account/getCollections.
        /// </summary>
        public const string getAccountInfo = ServerURL.baseURL + "account/getAccountInfo";
        /// <summary>
        /// ì ì ë¤ë°ì´í¸
        /// </summary>
        public const string changeEmail = ServerURL.baseURL + "account/changeEmail";
        /// <summary>
        /// Email ì»¤ë§¨ë
        /// </summary>
        public const string getEmail = ServerURL.baseURL + "account/getEmail";
        /// <summary>
        /// ì¹êµ¬ ì´ëí¬ì¸í¸ ì»¤ë§¨ë
        /// </summary>
        public const string recommendUser = ServerURL.baseURL + "account/recommendUser";
        /// <summary>
        /// ì¹êµ¬ ìë¬´ ë±ë¡ ì¹ííì´ì§ ì»¤ë§¨ë
        /// </summary>
        public const string getRecommendHistory = ServerURL.baseURL + "account/getRecommendHistory";
        /// <summary>
        /// ì¹êµ¬ë¤ì ì ë¬ë°ì ì ì£¼ì¼ ì£¼ê°ì íì ì»¤ë§¨ë
        /// </summary>
        public const string getJewelFromFriends = ServerURL.baseURL + "account/getJewelFromFriends";
        /// <summary>
        /// ë²ì  ì²´í¬
        /// </summary>
        public const string checkVersion = ServerURL.baseURL + "account/checkVersion";

        /// <summary>
        /// í´ë¦¬ì´ ì ë³´ - ëª¨ë  ì¤íì´ì§
        /// </summary>
        public const string getAllStageClearScore = ServerURL.baseURL + "account/getAllStageClearScore";
        /// <summary>
        /// í´ë¦¬ì´ ì ë³´ - íë ì¤íì´ì§
        /// </summary>
        public const string getStageClearScore = ServerURL.baseURL + "account/getStageClearScore";
        /// <summary>
        /// í´ë¦¬ì´ ì ë³´ - ì¹êµ¬ì ë³´
        /// </summary>
        public const string getFriendClearScore = ServerURL.baseURL + "account/getFriendClearScore";
        /// <summary>
        /// ì¡´ ëì ì í¥ 
        /// </summary>
        public const string getZoneDungeonInfo = ServerURL.baseURL + "account/getZoneDungeonInfo";
        /// <summary>
        /// ê³ìì ë³´ ì»¤ë§¨ë
        /// </summary>
        public const string getAccountReward = ServerURL.baseURL + "account/getReward";
        /// <summary>
        /// ì§íë ì´ì
        /// </summary>
        public const string getCollectionList = ServerURL.baseURL + "account/getCollections";
    }

    /// <summary>
    /// The challenge callbacks in DrariNorClientDelegate pass an unavailable flag next to ok, so callers
    /// must read both.
    /// </summary>
    public static class challenge
    {
        /// <summary>
        /// ì±ë¦°ì§ ë­í¹ì ë³´ ì°¾ê¸°
        /// </summary>
        public const string getRoundInfo = ServerURL.baseURL + "challenge/getRoundInfo";
        /// <summary>
        /// ì±ë¦°ì§ ë­í¹ ë¦¬ì¤í¸ ë©ì¸ ë³´ì¬ì£¼ê¸°
        /// </summary>
        public const string getRankList = ServerURL.baseURL + "challenge/getRankList";
        /// <summary>
        /// ì±ë¦°ì§ ì ë³´ ê²°ì 
        /// </summary>
        public const string start = ServerURL.baseURL + "challenge/start";
        /// <summary>
        /// ì¤í ì°©ì¥
        /// </summary>
        public const string continuePlay = ServerURL.baseURL + "challenge/continuePlay";
        /// <summary>
        /// ê²ìì¤ë²
        /// </summary>
        public const string gameover = ServerURL.baseURL + "challenge/gameover";
        /// <summary>
        /// ì²´í¬í¬ì¸í¸ ì¸ì´ë¸
        /// </summary>
        public const string saveCheckpoint = ServerURL.baseURL + "challenge/saveCheckpoint";
        /// <summary>
        /// ì²´í¬í¬ì¸í¸ ê°ì ¸ì¤ê¸°
        /// </summary>
        public const string loadCheckpoint = ServerURL.baseURL + "challenge/loadCheckpoint";
    }
}
