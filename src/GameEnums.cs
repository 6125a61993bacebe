/// <summary>
/// Defines game-wide enums with explicit integer values: animation states, dexterity gap kinds,
/// GBattle setting screens, UI modes, guide anchors, popup button sets, result windows and screen
/// effect layers.
/// </summary>
public enum Animations
{
    Idle = 0,
    Run = 1,
    IdleBattle = 2,
    Death = 3,
    Damaged = 4,
    /// <summary>
    /// Attack01 to Attack03 run from 5 to 7 and Skill01 to Skill05 from 8 to 12, so an offset added
    /// to Skill01 lands on the numbered entry: Skill01 + 2 = Skill03 (10).
    /// </summary>
    Attack01 = 5,
    Attack02 = 6,
    Attack03 = 7,
    Skill01 = 8,
    Skill02 = 9,
    Skill03 = 10,
    Skill04 = 11,
    Skill05 = 12,
}

public enum EDexterityGapType
{
    NONE = 0,
    ATB = 1,
    DASH = 2,
}

public enum EGBattleSettingState
{
    MAIN = 0,
    STAGE_SETTING = 1,
    DROPOBJECT_SETTING = 2,
    MELODYBALL_SETTING = 3,
    GUARDIAN_SETTING = 4,
}

public enum EGameUIMode
{
    CHALLENGE_MODE = 0,
    GBATTLE_SETTING_MODE = 1,
    NORMAL_MODE = 2,
}

public enum EGuideType
{
    NONE = 0,
    UP_LEFT = 1,
    UP_RIGHT = 2,
    DOWN_LEFT = 3,
    DOWN_RIGHT = 4,
    CENTER = 5,
    CENTER_UP = 6,
    CENTER_DOWN = 7,
    CENTER_LEFT = 8,
    CENTER_RIGHT = 9,
}

public enum EPopupButtonType
{
    NO_BUTTON = 0,
    OK = 1,
    YES = 2,
    RETRY = 3,
    END = 4,
    OK_CANCEL = 5,
    YES_NO = 6,
    BUY_CANCEL = 7,
    RETRY_CANCEL = 8,
    RETRY_END = 9,
    MISSION_CANCEL = 10,
    SHOP_NO = 11,
    INVENTORY_NO = 12,
    OK_CANCEL_ADVIEW = 13,
    BUY_CANCEL_ADVIEW = 14,
    YES_NO_CANCEL = 15,
}

/// <summary>
/// Unlike the other enums here, this one is internal, so only this assembly can see it.
/// </summary>
internal enum EResultWindowType
{
    GAME_NORMAL_CLEAR = 0,
    GAME_NORMAL_FAIL = 1,
    GAME_CHALLENGE_END = 2,
    GAME_GUARDIAN_CLEAR = 3,
    GAME_GUARDIAN_FAIL = 4,
}

public enum EScreenEffectLayer
{
    STAGE_LAYER = 0,
    UI_LAYER = 1,
}
