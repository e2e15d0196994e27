/*
 * Defines the named constants used for animations, effects, fonts, currencies, stores, platform
 * services, item bookkeeping and audio, most numbered implicitly from zero. Several enums end in a
 * Count, Max or MAX member whose value equals the number of members before it, so it works as a
 * size or bound rather than a real choice.
 */
using UnityEngine;

public enum AnimationID
{
    Take001,
    Idle,
    Move,
    Death,
    Skill0,
    Skill1,
    Skill2,
    Skill3,
    Skill4,

    Birth,
    Groggy,
    Collect,

    Skill,
    Unique01,
    Unique02,
    SFX_REWIND,
    WAIT,

    /// <summary>
    /// Count is 17 here, since the seventeen members Take001 through WAIT take 0 to 16.
    /// </summary>
    Count
}

public enum EpisodeRequirementCondition
{
    ALWAYS,
    CLEAR_EPISODE,
    GAME_ITEM,

    Count
}

public enum EffectType
{
    None,
    Scale,
    Move,
    Rotate,
    GameUIScale
}

public enum EffectTypeEX
{
    None,
    Move,
}

public enum BuffSkillUIType
{
    None,
    Circle,
    CirclePlus,
    CircleMinus
}

public enum GlobalEffectSide
{
    Floor,
    Front,
    Count
}

public enum IAP_Handler_Type
{
    addCurrency,
    addGameItem,
    InGamePurchase,
    showWarning,

    /// <summary>
    /// Max evaluates to 4, one past showWarning.
    /// </summary>
    Max
}


public enum CurrencyCode
{
    USD, //달러, 기본단위
    KRW, //원
    JPY, //엔
    PPP,
    PPC,
    EPISODE,
    /// <summary>
    /// NONE is last with value 6, so default(CurrencyCode) is USD, not NONE.
    /// </summary>
    NONE
}

public enum GrowthFactorGrade
{
    NoGrowth,
    Poor,
    Average,
    Fare,
    Good,
    Excellent,
    LinearA,
    LinearB,
    LinearC,

    /// <summary>
    /// Count is 9: NoGrowth is 0 and LinearC is 8.
    /// </summary>
    Count
}

/// <summary>
/// Values are explicit and run opposite to declaration order, so casting 0 yields Female and 2
/// yields Unknown.
/// </summary>
public enum GoogleGenger
{
    Unknown = 2,
    Male = 1,
    Female = 0,
}

public enum FacebookProfileImageSize
{
    large,
    normal,
    small,
    square
}

public enum EventRewardType
{
    Kakao,
    Facebook,
    Daily,
    NaverStore,
    OllehMarket,
    Metaps,
    AppDriver
}

public enum AndroidDialogResult
{
    YES = 0,
    NO = 1,
    RATED = 2,
    REMIND = 3,
    DECLINED = 4,
    CLOSED = 5
}

/// <summary>
/// Explicit values keep PlayStore (0) and GooglePlay (5) distinct even though both are listed.
/// </summary>
public enum AndroidMarketType
{
    PlayStore = 0,
    TStore = 1,
    OllehMarket = 2,
    UPlusMarket = 3,
       NaverStore = 4,
    GooglePlay = 5
}

/// <summary>
/// Numbering starts at 1, so default(GADBannerSize) is 0, which matches no named size.
/// </summary>
public enum GADBannerSize
{
    BANNER = 1,
    SMART_BANNER = 2,
    FULL_BANNER = 3,
    LEADERBOARD = 4,
    MEDIUM_RECTANGLE = 5
}

public enum GPAchievementState
{
    STATE_UNLOCKED,
    STATE_REVEALED,
    STATE_HIDDEN
}

public enum GPAchievementType
{
    TYPE_STANDARD,
    TYPE_INCREMENTAL
}

public enum GPBoardTimeSpan
{
    TIME_SPAN_DAILY,
    TIME_SPAN_WEEKLY,
    TIME_SPAN_ALL_TIME
}

public enum GPCollectionType
{
    COLLECTION_PUBLIC,
    COLLECTION_SOCIAL
}

public enum GPConnectionState
{
    STATE_UNCONFIGURED,               // we aren't even configured (didn't call init()), so we can't do anything.
    STATE_DISCONNECTED,               // we are configured but not connected. to get connected, call connect().
    STATE_CONNECTING,                 // we are currently connecting (trying to establish a connection to the service).
    STATE_CONNECTED,                  // we are successfully connected to the service.
}

public enum EasingType
{
    Step,
    Linear,
    Sine,
    Quadratic,
    Cubic,
    Quartic,
    Quintic
}

public enum BUFF_TYPE
{
    KnockBack,
    AirBorne,
    Skill
}

public enum CharUIState
{
    Select,
    Upgrade
}

public enum IAP_PlatformCode
{
    None,
    APPLE,
    APPLE_JP,
    GOOGLEPLAY_US,
    GOOGLEPLAY_KR,
    GOOGLEPLAY_JP,
    SKT_KR,
    SKT_US,
    OLLEH_KR,
    OLLEH_US,
    LGUP_KR,
    LGUP_US,
    NAVER_KR,
    NAVER_US,

    /// <summary>
    /// LOADCOMPLETE takes 14, after the thirteen platform codes that follow None.
    /// </summary>
    LOADCOMPLETE
}

public enum FONTCOLOR
{
    WHITE,
    BLACK,
    BLUE,
    CRYSTAL,
    CRYSTAL_2,
    PEACH_RED,
    PEACH_RED_2,
    GREEN_GRAY,
    US_ARMY,
    JADE,
    KHAKI,
    LEMON,
    Y_GREEN,
    GRAY,
    RED,

    /// <summary>
    /// MAX is 15, the count of colours from WHITE to RED.
    /// </summary>
    MAX
}

public enum FONTSIZE
{
    SMALL,
    MEDIUM,
    LARGE,
    
    MAX
}

public enum FONTLANGUAGE
{
    ENGLISH,
    KOREAN,
    JAPANESE,

    MAX
}

public enum FONTTYPE
{
    TITLE,
    SUBTITLE,
    CONTENTS,

    MAX
}

public enum CinematicType
{
    None,

    DropFromCorpse,
    DropFromSky,
    Disappear,
    PlayCollect,

    MoveToHPUI,
    MoveToCoinUI,
    MoveToCrystalUI,
    Blink,

    /// <summary>
    /// Count is 9, with None at 0 and Blink at 8.
    /// </summary>
    Count
}

public enum GameItemAddReason
{
    Obtain,
    Purchase,
    Promotion,
    Receive,

    CrackGuard,

    Count
}

public enum GameItemSetReason
{
    GamePlay,
    CrackGuard,

    Count
}

public enum GameItemSubtractReason
{
    Consume, //아이템을 소비했다. 예) Piece로 유닛을 생성하는 등
    Send, //선물해주기
    Trash, //아이템 버린다.

    CrackGuard,

    /// <summary>
    /// Count is 4 here, while the add and set reason enums end at 5 and 2.
    /// </summary>
    Count
}

public enum GameItemMergeType
{
    Currency,
    Character,
    Flag,

    Count
}

public enum AudioClipType
{
    BGM,
    SFX_EventBind,
    SFX_SequenceBind,

    Count
}
