/*
 * Maps key strings to small integer ids and back, handing each distinct string the next id the
 * first time it is seen. StringKeyToIntKey is the only method that registers: it lazily builds the
 * two static tables, stores a new string under the counter value and advances the counter, while
 * IntKeyToStringKey only reads. InitSpecialKeys passes a fixed list of strings through
 * StringKeyToIntKey and keeps each id in a public field, then fills the skill slots from
 * SkillHandlerType. Every field holds -1, the no-key value, until InitSpecialKeys runs, and ids
 * depend on registration order within the process.
 */
using System.Collections.Generic;

/// <summary>
/// All members are static, so one key table and one counter serve the whole process. Nothing in
/// this class removes a registered string or resets the counter.
/// </summary>
public class KeyChain
{
    #region Static Variables

    /// <summary>
    /// Next id to hand out. It starts at 0 as the static int default and rises by one for each new
    /// string StringKeyToIntKey registers, so the ids in use run from 0 to m_KeyCount - 1 without
    /// gaps. A repeat lookup leaves it unchanged.
    /// </summary>
    private static int m_KeyCount;
    /// <summary>
    /// String-to-id table. It is null until the first lookup of either kind, and both lookups
    /// create it together with m_ReverseDictionary. Keys use the default ordinal, case-sensitive
    /// comparer, so "PC_FOOTBALL" and "pc_football" would get different ids.
    /// </summary>
    private static Dictionary<string, int> m_KeyDictionary = null;
    /// <summary>
    /// Id-to-string table, the exact mirror of m_KeyDictionary. Every registration adds the same
    /// pair to both tables, so for any registered string s, m_ReverseDictionary[m_KeyDictionary[s]]
    /// is s.
    /// </summary>
    private static Dictionary<int, string> m_ReverseDictionary = null;

    #endregion

    /// <summary>
    /// Character keys. The -1 initializer is the no-key value: StringKeyToIntKey returns it for
    /// empty or "NULL" input, and IntKeyToStringKey maps it back to an empty string. A field read
    /// before InitSpecialKeys therefore behaves as an absent key, not as id 0, which is the first
    /// id handed out.
    /// </summary>
    public static int PC_Football = -1;
    public static int PC_Farmer = -1;
    public static int PC_FlowerShop = -1;
    public static int PC_Scientist = -1;
    public static int PC_Nurse = -1;
    public static int PC_Comedian = -1;
    public static int PC_Mib = -1;
    public static int PC_Bladegirl = -1;
    
    /// <summary>
    /// Area and projectile deliverer keys. Field names do not always match the registered strings,
    /// and InitSpecialKeys does not register these in declaration order. Check the string in
    /// InitSpecialKeys before relying on either a field's name or its position.
    /// </summary>
    public static int DELIVERER_AREA_FlowerBed = -1;
    public static int DELIVERER_AREA_Water = -1;
    public static int DELIVERER_AREA_Poison = -1;
    public static int DELIVERER_AREA_Charmbase = -1;
    public static int DELIVERER_AREA_Nuke = -1;
    public static int DELIVERER_AREA_Mahjong0 = -1;
    public static int DELIVERER_AREA_Mahjong1 = -1;
    public static int DELIVERER_AREA_Mahjong2 = -1;
    public static int DELIVERER_AREA_Mahjong3 = -1;
    public static int DELIVERER_AREA_Mahjong4 = -1;
    public static int DELIVERER_AREA_Mine = -1;
    public static int DELIVERER_AREA_Thunder = -1;
    public static int DELIVERER_AREA_Meteor = -1;
    public static int DELIVERER_PROJECTILE_Explode = -1;
    public static int DELIVERER_PROJECTILE_Lightning = -1;
    public static int DELIVERER_PROJECTILE_Spear = -1;
    public static int DELIVERER_PROJECTILE_Water = -1;
    /// <summary>
    /// Registered as "DELIVERER_PROJECTILE_TAKO_FIRE", so a search of data for a string built from
    /// this field's name will not find it.
    /// </summary>
    public static int DELIVERER_PROJECTILE_Fire = -1;
    public static int DELIVERER_PROJECTILE_Poison = -1;
    public static int DELIVERER_PROJECTILE_Bluebird = -1;
    public static int DELIVERER_PROJECTILE_Elephant = -1;
    public static int DELIVERER_PROJECTILE_ElephantSpecial = -1;
    public static int DELIVERER_PROJECTILE_BladeForce = -1;
    public static int DELIVERER_PROJECTILE_Munch = -1;
    public static int DELIVERER_PROJECTILE_Charm1 = -1;
    public static int DELIVERER_PROJECTILE_Charm2 = -1;
    public static int DELIVERER_PROJECTILE_Fireworks = -1;
    public static int DELIVERER_PROJECTILE_BusterBullet = -1;
    public static int DELIVERER_PROJECTILE_Rock = -1;
    public static int DELIVERER_PROJECTILE_Tomato = -1;
    
    /// <summary>
    /// SUMMONEE_ keys. InitSpecialKeys registers SUMMONEE_UFO and SUMMONEE_Bus before
    /// SUMMONEE_John, so their ids do not follow the order written here.
    /// </summary>
    public static int SUMMONEE_Scarecrow = -1;
    public static int SUMMONEE_Turret = -1;
    public static int SUMMONEE_Dropbox = -1;
    public static int SUMMONEE_John = -1;
    public static int SUMMONEE_UFO = -1;
    public static int SUMMONEE_Bus = -1;
    public static int SUMMONEE_AlienGirl = -1;
    public static int SUMMONEE_Giant_Punch = -1;
    public static int SUMMONEE_Giant_Head = -1;
    public static int SUMMONEE_Father = -1;

    /// <summary>
    /// Drop keys. Six of these map to strings with an _OBJECT suffix; for example, DROP_Cash holds
    /// the id of "DROP_CASH_OBJECT". DROP_TutorialMarker comes from "DROP_TUTORIAL_MARKER", so
    /// matching field names against data strings will miss them.
    /// </summary>
    public static int DROP_SportsDrink = -1;
    public static int DROP_Cash = -1;
    public static int DROP_Sack = -1;
    public static int DROP_Gold = -1;
    public static int DROP_Crystal = -1;
    public static int DROP_Food = -1;
    public static int DROP_Beer = -1;
    public static int DROP_TutorialMarker = -1;

    /// <summary>
    /// Numbered drop keys. Each digit is part of its own registered string ("DROP_EDIBLE1",
    /// "DROP_FRUIT4"), so each is an independent key. DROP_Fruit2 equals DROP_Fruit1 + 1 only when
    /// none of them was registered before InitSpecialKeys ran.
    /// </summary>
    public static int DROP_Edible1 = -1;
    public static int DROP_Edible2 = -1;
    public static int DROP_Edible3 = -1;
    public static int DROP_Inedible1 = -1;
    public static int DROP_Inedible2 = -1;
    public static int DROP_Fruit1 = -1;
    public static int DROP_Fruit2 = -1;
    public static int DROP_Fruit3 = -1;
    public static int DROP_Fruit4 = -1;
    /// <summary>
    /// Buff keys, registered from upper-case strings that may add underscores; for example,
    /// BUFF_CollectSportsDrink comes from "BUFF_COLLECT_SPORTS_DRINK" and BUFF_SingleBeam from
    /// "BUFF_SINGLE_BEAM".
    /// </summary>
    public static int BUFF_Stun = -1;
    public static int BUFF_Butterfly = -1;
    public static int BUFF_FlowerShoot = -1;
    public static int BUFF_TeamSpirit = -1;
    public static int BUFF_CollectSportsDrink = -1;
    public static int BUFF_HermitPrickle = -1;
    public static int BUFF_SingleBeam = -1;
    public static int BUFF_LightningGun = -1;
    public static int BUFF_Stealth = -1;
    public static int BUFF_SlotMachineSelfHeal = -1;
    public static int BUFF_SkillKungFuSelfMove = -1;
    public static int BUFF_SkillBodySlamSelfMove = -1;
    public static int BUFF_Water_Poison = -1;
    public static int BUFF_EntanglingRoots = -1;
    public static int BUFF_Moq_Acceleration = -1;
    public static int BUFF_Smooth_Talk = -1;
    public static int BUFF_First_Aid = -1;
    public static int BUFF_Charm = -1;
    public static int BUFF_Smooth_Talk_Birth = -1;
    public static int BUFF_Warp_Invisible = -1;
    public static int BUFF_Tag_Invincible = -1;
    public static int BUFF_BasicGoldOnHit = -1;

    public static int BUFF_Booster_Mov = -1;
    public static int BUFF_Booster_Att = -1;
    public static int BUFF_Booster_Def = -1;
    public static int BUFF_Booster_Dex = -1;
    public static int BUFF_Booster_Heal = -1;

    public static int BUFF_TOMATO_Slow = -1;
    public static int BUFF_ShaMonkey_Avoid_Damage = -1;

    /// <summary>
    /// Skill handler slots, set by InitSpecialKeys. A skill's handler row names its SkillHandlerType
    /// member, and ExecuteSkillHandler looks the handler up by that member's value, so each key below
    /// holds the value of the member its handler serves.
    /// </summary>
    public static int SKILL_FarmerSwingMovement = -1;
    public static int SKILL_FarmerSwing1 = -1;
    public static int SKILL_FarmerSwing2 = -1;
    public static int SKILL_FarmerSwing3 = -1;
    public static int SKILL_FarmerSwing4 = -1;
    public static int SKILL_StickrollMinor = -1;
    public static int SKILL_StickrollFinish = -1;
    public static int SKILL_CallScareCrow = -1;
    public static int SKILL_ScareCrowIntimidate = -1;
    public static int SKILL_ScareCrowDisappear = -1;
    public static int SKILL_CallHerd = -1;
    public static int SKILL_HerdDamage = -1;
    public static int SKILL_ShoulderChargeKnockbackEnemy1 = -1;
    public static int SKILL_ShoulderChargeKnockbackEnemy2 = -1;
    public static int SKILL_ShoulderChargeFinish = -1;
    public static int SKILL_TouchDownFinish = -1;
    public static int SKILL_TeamSpiritStart = -1;
    public static int SKILL_TeamSpirit = -1;
    public static int SKILL_ShootSportDrink = -1;
    public static int SKILL_CollectSportsDrink = -1;
    public static int SKILL_ShootWaterTrap = -1;
    public static int SKILL_IntoxicateWater = -1;
    public static int SKILL_IssueOrderWaterTrapExplode = -1;
    public static int SKILL_SeduceNearby = -1;
    public static int SKILL_WaterGround = -1;
    public static int SKILL_FirstAid = -1;
    /// <summary>
    /// Declared among the skill slots and filled from SkillHandlerType.NurseHealOverTime. Its value
    /// is therefore a handler value, not a string-table id like the other BUFF_ fields.
    /// </summary>
    public static int BUFF_FirstAidHeal = -1;
    public static int SKILL_ShootFlowerMissile = -1;
    public static int SKILL_MissileExplode = -1;
    public static int SKILL_CallFlowerbed = -1;
    public static int SKILL_FlowerBedIntoxicate = -1;
    public static int SKILL_FlameThrowHit = -1;
    public static int SKILL_FlameThrowStart = -1;
    public static int SKILL_EntanglingRoots = -1;
    public static int SKILL_MibShotGun = -1;
    public static int SKILL_MemoryEraser = -1;
    public static int SKILL_CallBackUp = -1;
    public static int SKILL_Reaver = -1;
    public static int SKILL_BackUpSeduce = -1;
    public static int SKILL_ExplosionAlienGirl = -1;
    public static int SKILL_DisappearAlienGirl = -1;
    public static int SKILL_IndianaShot = -1;
    public static int SKILL_IndianaTumble = -1;
    public static int SKILL_BusterShot = -1;
    public static int SKILL_IndianaBombardment = -1;
    public static int SKILL_IndianaBombardmentDamage = -1;
    public static int SKILL_MineBomb = -1;
    public static int SKILL_BusterShotCheckEnemy = -1;
    public static int SKILL_FRUITMAN_FruitThrow = -1;
    public static int SKILL_FruitStomp = -1;
    public static int SKILL_FRUITMAN_FruitScatterStart = -1;
    public static int SKILL_FRUITMAN_FruitScatter = -1;
    public static int SKILL_FRUITMAN_FruitBomb = -1;
    public static int SKILL_FRUITMAN_FruitBombStart = -1;
    public static int SKILL_TomatoMakesSlow = -1;
    public static int SKILL_TomatoPoison = -1;
    public static int SKILL_FruitExplosion_Apple = -1;
    public static int SKILL_FruitExplosion_Mango = -1;
    public static int SKILL_FruitExplosion_Orange = -1;
    public static int SKILL_FruitExplosion_Kiwi = -1;
    public static int SKILL_FruitAssistExplosion_Apple = -1;
    public static int SKILL_FruitAssistExplosion_Mango = -1;
    public static int SKILL_FruitAssistExplosion_Orange = -1;
    public static int SKILL_FruitAssistExplosion_Kiwi = -1;
    public static int SKILL_HermitCrushLoop = -1;
    public static int SKILL_HermitSpinChargeStart = -1;
    public static int SKILL_HermitSpinChargeHit = -1;
    public static int SKILL_HermitClawsAttack = -1;
    public static int SKILL_HermitClawsAttack2 = -1;
    public static int SKILL_HermitPrickleStart = -1;
    public static int SKILL_NyancatBite = -1;
    public static int SKILL_NyancatDash = -1;
    public static int SKILL_NyancatSummon = -1;
    public static int SKILL_NyancatDashBegin = -1;
    public static int SKILL_MahjongDrop = -1;
    public static int SKILL_HealFrog = -1;
    public static int SKILL_Cobra_01 = -1;
    public static int SKILL_Croc = -1;
    public static int SKILL_MonkeyCaptain_01 = -1;
    public static int SKILL_NoodleWhipHit = -1;
    public static int SKILL_NoodleWhipShotHit = -1;
    public static int SKILL_NoodleSpliting = -1;
    public static int SKILL_ChopsticHit = -1;
    public static int SKILL_NoodleHeadAttack = -1;
    public static int SKILL_NoodleBodyAttack = -1;

    /// <summary>
    /// Effect prefab names, given by name like the effects other handlers pass as literals.
    /// </summary>
    public const string EFFECT_EXPLOSION = "EFFECT_EXPLOSION";
    public const string EFFECT_HEAL = "EFFECT_HEAL";
    public const string EFFECT_GAS = "EFFECT_GAS";
    public const string EFFECT_QUAKE = "EFFECT_QUAKE";
    public const string EFFECT_SPARK = "EFFECT_SPARK";
    public const string EFFECT_TEAMSPIRIT_HEAL = "EFFECT_TEAMSPIRIT_HEAL";
    public const string EFFECT_LEONBOOM = "EFFECT_LEONBOOM";
    public const string EFFECT_FRUIT_APPLE = "EFFECT_FRUIT_APPLE";
    public const string EFFECT_FRUIT_MANGO = "EFFECT_FRUIT_MANGO";
    /// <summary>
    /// Like the EFFECT_ names, these are compile-time constants whose value equals their name. They
    /// take no id unless some caller passes them to StringKeyToIntKey, and callers get the text
    /// inlined at compile time.
    /// </summary>
    public const string AREA_HERD_CLASSIC = "AREA_HERD_CLASSIC";
    public const string AREA_FLAME_CLASSIC = "AREA_FLAME_CLASSIC";
    public const string AREA_SHOCKWAVE = "AREA_SHOCKWAVE";

    /// <summary>
    /// Cycloid keys. InitSpecialKeys registers CYCLOID_Basic_Gold first and
    /// CYCLOID_BabyMonkey_Bonus last in this group, with ENEMY_JakoMelee registered between
    /// CYCLOID_CuckooBonus and CYCLOID_Baby_Scorpion. Declaration order says nothing about their
    /// ids.
    /// </summary>
    public static int CYCLOID_Root2 = -1;
    public static int CYCLOID_Basic2 = -1;
    public static int CYCLOID_Devil = -1;
    public static int CYCLOID_Bomber = -1;
    public static int CYCLOID_Slotmachine = -1;
    public static int CYCLOID_Cuckoo = -1;
    public static int CYCLOID_CuckooBonus = -1;

    public static int ENEMY_JakoMelee = -1;

    public static int CYCLOID_Baby_Scorpion = -1;
    public static int CYCLOID_Scorpion = -1;

    public static int CYCLOID_Tutorial_Root = -1;
    public static int CYCLOID_Tutorial_Moq = -1;
    public static int CYCLOID_Moq = -1;
    public static int CYCLOID_Dolharubang_Bonus = -1;

    public static int CYCLOID_Basic_Gold = -1;
    public static int CYCLOID_BabyMonkey_Bonus = -1;

    /// <summary>
    /// PLAYER_SPAWN_ZONE's string equals its field name. The two Something_ fields below hold the
    /// ids of the bare strings "ENEMY_COUNT" and "KILL".
    /// </summary>
    public static int PLAYER_SPAWN_ZONE = -1;
    public static int Something_EnemyCount = -1;
    public static int Something_Kill = -1;

    /// <summary>
    /// Episode and stage keys. EPISODE_FirstEpisode holds "EPISODE_1" and STAGE_FirstStage holds
    /// "STAGE_EP1_OPENING_NARRATIVE". The two tutorial fields hold "STAGE_EP1_TEXAS_FARM_1" and
    /// "STAGE_EP1_TEXAS_FARM_2", so field names and strings differ throughout this group.
    /// </summary>
    public static int EPISODE_FirstEpisode = -1;
    public static int STAGE_FirstStage = -1;
    public static int STAGE_EP1_TUTORIAL_1 = -1;
    public static int STAGE_EP1_TUTORIAL_2 = -1;

    public static int CURRENCY_Coin = -1;
    public static int CURRENCY_Crystal = -1;

    /// <summary>
    /// Holds the id of "ITEM_CHARACTER_LEVEL_SCIENTIST".
    /// </summary>
    public static int GAMEITEM_ScientistLv = -1;
    
    /// <summary>
    /// IAP_ and ITEM_ fields are separate keys even where the words match. IAP_Platinum_pass comes
    /// from "IAP_PLATINUM_PASS" and ITEM_Platinum_Pass from "ITEM_PLATINUM_PASS", so the two get
    /// different ids.
    /// </summary>
    public static int IAP_Crystals = -1;
    public static int IAP_Coins = -1;
    public static int IAP_Platinum_pass = -1;
    public static int IAP_COIN_Doubler = -1;

    public static int ITEM_Platinum_Pass = -1;
    public static int ITEM_Episode_2_Unlock = -1;
    public static int ITEM_Crystal_Doubler = -1;
    public static int ITEM_Coin_Doubler = -1;
    public static int ITEM_CHARACTER_Slot2_Unlock = -1;
    public static int ITEM_CHARACTER_Slot3_Unlock = -1;

    /// <summary>
    /// Text keys. Each holds the id of an upper-cased string; for example, TEXT_Attribute_Short_Lv
    /// comes from "TEXT_ATTRIBUTE_SHORT_LV". The Short_ group and the full attribute group are
    /// distinct strings and therefore have distinct ids.
    /// </summary>
    public static int TEXT_Attribute_Short_STR = -1;
    public static int TEXT_Attribute_Short_DEX = -1;
    public static int TEXT_Attribute_Short_HT = -1;
    public static int TEXT_Attribute_Short_MV = -1;
    public static int TEXT_Attribute_Short_CRI = -1;
    public static int TEXT_Attribute_Short_DR = -1;
    public static int TEXT_Attribute_Short_DEF = -1;
    public static int TEXT_Attribute_Short_Lv = -1;
    public static int TEXT_Attribute_STR = -1;
    public static int TEXT_Attribute_DEX = -1;
    public static int TEXT_Attribute_HT = -1;
    public static int TEXT_Attribute_MV = -1;
    public static int TEXT_Attribute_CRI = -1;
    public static int TEXT_Attribute_DR = -1;
    public static int TEXT_Attribute_DEF = -1;
    public static int TEXT_Attribute_Lv = -1;
    public static int TEXT_UI_QUITGAME_Title = -1;
    public static int TEXT_UI_QUITGAME_Desc = -1;
    /// <summary>
    /// Registered as "TEXT_UI_INFINITE_ROUND".
    /// </summary>
    public static int TEXT_UI_Round = -1;
    public static int TEXT_UI_Shop = -1;
    /// <summary>
    /// Registered as "TEXT_UI_TITLE_LABORATORY".
    /// </summary>
    public static int TEXT_UI_Title_Gamble = -1;
    public static int TEXT_UI_Owned = -1;
    public static int TEXT_UI_Stage_Rating = -1;
    public static int TEXT_UI_Stage_Record = -1;
    public static int TEXT_UI_Biography = -1;
    public static int TEXT_UI_PerkTitle = -1;
    public static int TEXT_UI_PerkMaxlevel = -1;
    public static int TEXT_Error_01 = -1;
    public static int TEXT_Error_02 = -1;
    public static int TEXT_Error_03 = -1;
    public static int TEXT_Error_04 = -1;
    public static int TEXT_Error_05 = -1;
    public static int TEXT_REWARD_POPUP_Title = -1;
    public static int TEXT_REWARD_POPUP_Kakao = -1;
    public static int TEXT_REWARD_POPUP_Daily = -1;
    public static int TEXT_REWARD_POPUP_CheckList = -1;
    public static int TEXT_Credits_ThanksTo = -1;
    public static int TEXT_Credits_Copyright = -1;
    public static int TEXT_UI_Episode_Need = -1;
    public static int TEXT_UI_Coming_Soon = -1;
    public static int TEXT_UI_Will_Be_Updated = -1;
    public static int TEXT_UI_EP_Purchase_Subtitle = -1;
    public static int TEXT_UI_EPI_SELECT_ICON_Desc = -1;

    public static int TEXT_UI_RateThisApp_Title = -1;
    public static int TEXT_UI_RateThisApp_Content = -1;
    
    public static int TEXT_UI_RateThisApp_Confirm = -1;
    public static int TEXT_UI_RateThisApp_Remindme = -1;
    /// <summary>
    /// Registered as "TEXT_UI_RATE_THIS_APP_DONTASKAGAIN".
    /// </summary>
    public static int TEXT_UI_RateThisApp_Dontask = -1;
    public static int TEXT_UI_Shop_Episode = -1;
    public static int TEXT_UI_Shop_Resource = -1;
    public static int TEXT_UI_Shop_Restore = -1;
    public static int TEXT_UI_Shop_Purchase_Complete = -1;
    public static int TEXT_UI_Shop_Restore_Complete = -1;

    public static int TEXT_UI_TEAM_MATCH_Bonus = -1;
    public static int TEXT_UI_TEAM_Clear = -1;
    public static int TEXT_UI_TEAM_Cleared = -1;

    public static int TEXT_RESULT_ADDITIONAL_Crystal = -1;
    public static int TEXT_RESULT_TEAMMISSION_Cleared = -1;
    
    public static int TEXT_DISPLAY_SLOT_UNLOCK1_Title = -1;
    public static int TEXT_DISPLAY_SLOT_UNLOCK1_Description = -1;
    public static int TEXT_DISPLAY_SLOT_UNLOCK2_Title = -1;
    public static int TEXT_DISPLAY_SLOT_UNLOCK2_Description = -1;

    public static int TEXT_UI_NOCOM_LOGOUT_Desc = -1;
    public static int TEXT_UI_EPISODE_Buy = -1;

    public static int TIPGROUP_Loading = -1;

    /// <summary>
    /// Objective keys come from bare words ("MALE", "FEMALE", "RANGE", "MELEE") with no prefix. Any
    /// other code that registers the same word gets the same id as these fields.
    /// </summary>
    public static int OBJECTIVE_Male = -1;
    public static int OBJECTIVE_Female = -1;
    public static int OBJECTIVE_Range = -1;
    public static int OBJECTIVE_Melee = -1;

    
    /// <summary>
    /// Returns the string registered for an id, or an empty string when there is none. It never
    /// registers anything, so on tables nobody has filled it returns empty for every input.
    /// Example: after "PC_FOOTBALL" is registered as 0, passing 0 returns "PC_FOOTBALL"; passing
    /// the current m_KeyCount, which no string has yet, returns empty.
    /// </summary>
    public static string IntKeyToStringKey(int intKey)
    {
        // -1 is answered before the tables are touched, so the no-key value never reaches a
        // dictionary. No string is ever stored under -1, because the counter starts at 0 and only
        // rises.
        if (intKey == -1)
            return string.Empty;

        // Creates both tables here so that a lookup before any registration works instead of
        // reading a null table. The new tables are empty, so the check below then fails and
        // returns empty.
        if (null == m_ReverseDictionary)
        {
            m_KeyDictionary = new Dictionary<string, int>();
            m_ReverseDictionary = new Dictionary<int, string>();
        }

        // An unregistered id, including any negative other than -1, gives the same empty string as
        // -1. Callers therefore cannot tell "no key" from "unknown id" by the result alone.
        if (m_ReverseDictionary.ContainsKey(intKey))
            return m_ReverseDictionary[intKey];

        return string.Empty;
    }

    /// <summary>
    /// Returns the id for a key string, registering the string the first time it is seen. The same
    /// string returns the same id for the life of the process, and distinct strings get distinct
    /// ids. stringKey must not be null, because the Length check runs on it directly.
    /// </summary>
    public static int StringKeyToIntKey(string stringKey)
    {
        // Both the literal text "NULL" and the empty string mean no key and give -1 without
        // touching the tables, so neither is ever registered. The comparison is case-sensitive, so
        // "null" or "Null" is registered like any other string.
        if (stringKey == "NULL" || stringKey.Length == 0)
            return -1;

        // Lazy creation mirrors IntKeyToStringKey: both tables are built together, so the reverse
        // table exists whenever the forward one does.
        if (null == m_KeyDictionary)
        {
            m_KeyDictionary = new Dictionary<string, int>();
            m_ReverseDictionary = new Dictionary<int, string>();
        }

        // A repeat returns the stored id and leaves m_KeyCount alone. That is why calling
        // InitSpecialKeys again leaves every field with the value it already had.
        if (m_KeyDictionary.ContainsKey(stringKey))
            return m_KeyDictionary[stringKey];

        // The pair goes into both tables before the counter moves, which keeps them mirrored. The
        // Add on m_ReverseDictionary cannot collide, because each counter value is used for one
        // string only.
        m_KeyDictionary.Add(stringKey, m_KeyCount);
        m_ReverseDictionary.Add(m_KeyCount, stringKey);

        // Post-increment returns the id just stored and leaves the counter one higher for the next
        // new string. Example: on empty tables, "A" returns 0 and the counter becomes 1; "B"
        // returns 1 and it becomes 2; "A" again returns 0 and the counter stays at 2.
        return m_KeyCount++;
    }

    /// <summary>
    /// Registers the fixed key strings and stores each id in its public field, then sets the skill
    /// slots from SkillHandlerType. Ids follow the call order here, not the field declaration
    /// order. Any of these strings already registered elsewhere keeps its earlier id, so the
    /// numbers below hold only on empty tables.
    /// </summary>
    public static void InitSpecialKeys()
    {
        // On tables with nothing registered yet, the eight character keys take ids 0 to 7 in this
        // order, so PC_Football is 0 and PC_Bladegirl is 7. The thirteen area deliverers then take
        // 8 to 20.
        PC_Football = StringKeyToIntKey("PC_FOOTBALL");
        PC_Farmer = StringKeyToIntKey("PC_FARMER");
        PC_FlowerShop = StringKeyToIntKey("PC_FLOWERSHOP");
        PC_Scientist = StringKeyToIntKey("PC_SCIENTIST");
        PC_Nurse = StringKeyToIntKey("PC_NURSE");
        PC_Comedian = StringKeyToIntKey("PC_COMEDIAN");
        PC_Mib = StringKeyToIntKey("PC_MIB");
        PC_Bladegirl = StringKeyToIntKey("PC_BLADEGIRL");

        DELIVERER_AREA_FlowerBed = StringKeyToIntKey("DELIVERER_AREA_FLOWERBED");
        DELIVERER_AREA_Water = StringKeyToIntKey("DELIVERER_AREA_WATER");
        DELIVERER_AREA_Poison = StringKeyToIntKey("DELIVERER_AREA_POISON");
        DELIVERER_AREA_Charmbase = StringKeyToIntKey("DELIVERER_AREA_CHARMBASE");
        DELIVERER_AREA_Nuke = StringKeyToIntKey("DELIVERER_AREA_NUKE");
        DELIVERER_AREA_Mahjong0 = StringKeyToIntKey("DELIVERER_AREA_MAHJONG0");
        DELIVERER_AREA_Mahjong1 = StringKeyToIntKey("DELIVERER_AREA_MAHJONG1");
        DELIVERER_AREA_Mahjong2 = StringKeyToIntKey("DELIVERER_AREA_MAHJONG2");
        DELIVERER_AREA_Mahjong3 = StringKeyToIntKey("DELIVERER_AREA_MAHJONG3");
        DELIVERER_AREA_Mahjong4 = StringKeyToIntKey("DELIVERER_AREA_MAHJONG4");
        DELIVERER_AREA_Mine = StringKeyToIntKey("DELIVERER_AREA_MINE");
        DELIVERER_AREA_Thunder = StringKeyToIntKey("DELIVERER_AREA_THUNDER");
        DELIVERER_AREA_Meteor = StringKeyToIntKey("DELIVERER_AREA_METEOR");
        // Continuing that trace, DELIVERER_PROJECTILE_Explode is 21. Because Elephant is
        // registered before Bluebird here, DELIVERER_PROJECTILE_Elephant is 27 and
        // DELIVERER_PROJECTILE_Bluebird is 28, the reverse of their declaration order.
        DELIVERER_PROJECTILE_Explode = StringKeyToIntKey("DELIVERER_PROJECTILE_EXPLODE");
        DELIVERER_PROJECTILE_Lightning = StringKeyToIntKey("DELIVERER_PROJECTILE_LIGHTNING");
        DELIVERER_PROJECTILE_Spear = StringKeyToIntKey("DELIVERER_PROJECTILE_SPEAR");
        DELIVERER_PROJECTILE_Water = StringKeyToIntKey("DELIVERER_PROJECTILE_WATER");
        DELIVERER_PROJECTILE_Fire = StringKeyToIntKey("DELIVERER_PROJECTILE_TAKO_FIRE");
        DELIVERER_PROJECTILE_Poison = StringKeyToIntKey("DELIVERER_PROJECTILE_POISON");
        DELIVERER_PROJECTILE_Elephant = StringKeyToIntKey("DELIVERER_PROJECTILE_ELEPHANT");
        DELIVERER_PROJECTILE_Bluebird = StringKeyToIntKey("DELIVERER_PROJECTILE_BLUEBIRD");
        DELIVERER_PROJECTILE_ElephantSpecial = StringKeyToIntKey("DELIVERER_PROJECTILE_ELEPHANT_SPECIAL");
        DELIVERER_PROJECTILE_BladeForce = StringKeyToIntKey("DELIVERER_PROJECTILE_BLADEFORCE");
        DELIVERER_PROJECTILE_Munch = StringKeyToIntKey("DELIVERER_PROJECTILE_MUNCH");
        DELIVERER_PROJECTILE_Fireworks = StringKeyToIntKey("DELIVERER_PROJECTILE_FIREWORKS");
        DELIVERER_PROJECTILE_Charm1 = StringKeyToIntKey("DELIVERER_PROJECTILE_CHARM1");
        DELIVERER_PROJECTILE_Charm2 = StringKeyToIntKey("DELIVERER_PROJECTILE_CHARM2");
        DELIVERER_PROJECTILE_BusterBullet = StringKeyToIntKey("DELIVERER_PROJECTILE_BUSTERBULLET");
        DELIVERER_PROJECTILE_Rock = StringKeyToIntKey("DELIVERER_PROJECTILE_ROCK");
        DELIVERER_PROJECTILE_Tomato = StringKeyToIntKey("DELIVERER_PROJECTILE_TOMATO");

        SUMMONEE_Scarecrow = StringKeyToIntKey("SUMMONEE_SCARECROW");
        SUMMONEE_Turret = StringKeyToIntKey("SUMMONEE_TURRET");
        SUMMONEE_Dropbox = StringKeyToIntKey("SUMMONEE_DROPBOX");
        // UFO and Bus are registered before John, so SUMMONEE_John gets the highest id of the
        // three.
        SUMMONEE_UFO = StringKeyToIntKey("SUMMONEE_UFO");
        SUMMONEE_Bus = StringKeyToIntKey("SUMMONEE_BUS");
        SUMMONEE_John = StringKeyToIntKey("SUMMONEE_JOHN");
        SUMMONEE_AlienGirl = StringKeyToIntKey("SUMMONEE_ALIENGIRL");
        SUMMONEE_Giant_Punch = StringKeyToIntKey("SUMMONEE_GIANT_PUNCH");
        SUMMONEE_Giant_Head = StringKeyToIntKey("SUMMONEE_GIANT_HEAD");
        SUMMONEE_Father = StringKeyToIntKey("SUMMONEE_FATHER");

        DROP_SportsDrink = StringKeyToIntKey("DROP_SPORTSDRINK");
        DROP_Cash = StringKeyToIntKey("DROP_CASH_OBJECT");
        DROP_Sack = StringKeyToIntKey("DROP_SACK_OBJECT");
        DROP_Gold = StringKeyToIntKey("DROP_GOLD_OBJECT");
        DROP_Crystal = StringKeyToIntKey("DROP_CRYSTAL_OBJECT");
        DROP_Food = StringKeyToIntKey("DROP_FOOD_OBJECT");
        DROP_Beer = StringKeyToIntKey("DROP_BEER_OBJECT");
        DROP_TutorialMarker = StringKeyToIntKey("DROP_TUTORIAL_MARKER");

        // The numbered drops are registered back to back, so on the empty-table trace their ids
        // are adjacent. This holds only because no earlier call registered any of them.
        DROP_Edible1 = StringKeyToIntKey("DROP_EDIBLE1");
        DROP_Edible2 = StringKeyToIntKey("DROP_EDIBLE2");
        DROP_Edible3 = StringKeyToIntKey("DROP_EDIBLE3");
        DROP_Inedible1 = StringKeyToIntKey("DROP_INEDIBLE1");
        DROP_Inedible2 = StringKeyToIntKey("DROP_INEDIBLE2");
        DROP_Fruit1 = StringKeyToIntKey("DROP_FRUIT1");
        DROP_Fruit2 = StringKeyToIntKey("DROP_FRUIT2");
        DROP_Fruit3 = StringKeyToIntKey("DROP_FRUIT3");
        DROP_Fruit4 = StringKeyToIntKey("DROP_FRUIT4");

        BUFF_Stun = StringKeyToIntKey("BUFF_STUN");
        BUFF_Butterfly = StringKeyToIntKey("BUFF_BUTTERFLY");
        BUFF_FlowerShoot = StringKeyToIntKey("BUFF_FLOWERSHOOT");
        BUFF_TeamSpirit = StringKeyToIntKey("BUFF_TEAMSPIRIT");
        BUFF_CollectSportsDrink = StringKeyToIntKey("BUFF_COLLECT_SPORTS_DRINK");
        BUFF_HermitPrickle = StringKeyToIntKey("BUFF_HERMIT_PRICKLE");
        BUFF_SingleBeam = StringKeyToIntKey("BUFF_SINGLE_BEAM");
        BUFF_LightningGun = StringKeyToIntKey("BUFF_LIGHTNING_GUN");
        BUFF_Stealth = StringKeyToIntKey("BUFF_STEALTH");
        BUFF_SlotMachineSelfHeal = StringKeyToIntKey("BUFF_SLOTMACHINE_SELFHEAL");
        BUFF_SkillKungFuSelfMove = StringKeyToIntKey("BUFF_SKILL_KUNGFU_SELFMOVE");
        BUFF_SkillBodySlamSelfMove = StringKeyToIntKey("BUFF_SKILL_BODYSLAM_SELFMOVE");
        BUFF_Water_Poison = StringKeyToIntKey("BUFF_WATER_POISON");
        BUFF_EntanglingRoots = StringKeyToIntKey("BUFF_ENTANGLINGROOTS");
        BUFF_Moq_Acceleration = StringKeyToIntKey("BUFF_MOQ_ACCELERATION");
        BUFF_Smooth_Talk = StringKeyToIntKey("BUFF_SMOOTH_TALK");
        BUFF_First_Aid = StringKeyToIntKey("BUFF_FIRST_AID");
        BUFF_Charm = StringKeyToIntKey("BUFF_CHARM");
        BUFF_Smooth_Talk_Birth = StringKeyToIntKey("BUFF_SMOOTH_TALK_BIRTH");
        BUFF_Warp_Invisible = StringKeyToIntKey("BUFF_WARP_INVISIBLE");
        BUFF_Tag_Invincible = StringKeyToIntKey("BUFF_TAG_INVINCIBLE");
        BUFF_BasicGoldOnHit = StringKeyToIntKey("BUFF_BASIC_GOLD_ONHIT");
        BUFF_Booster_Mov = StringKeyToIntKey("BUFF_BOOSTER_MOV");
        BUFF_Booster_Att = StringKeyToIntKey("BUFF_BOOSTER_ATT");
        BUFF_Booster_Def = StringKeyToIntKey("BUFF_BOOSTER_DEF");
        BUFF_Booster_Dex = StringKeyToIntKey("BUFF_BOOSTER_DEX");
        BUFF_Booster_Heal = StringKeyToIntKey("BUFF_BOOSTER_HEAL");
        BUFF_TOMATO_Slow = StringKeyToIntKey("BUFF_TOMATO_SLOW");
        BUFF_ShaMonkey_Avoid_Damage = StringKeyToIntKey("BUFF_SHAMONKEY_AVOID_DAMAGE");
        
        // CYCLOID_Basic_Gold is registered ahead of the other cycloids, even though it is declared
        // after them.
        CYCLOID_Basic_Gold = StringKeyToIntKey("CYCLOID_BASIC_GOLD");

        CYCLOID_Root2 = StringKeyToIntKey("CYCLOID_ROOT2");
        CYCLOID_Basic2 = StringKeyToIntKey("CYCLOID_BASIC2");
        CYCLOID_Devil = StringKeyToIntKey("CYCLOID_DEVIL");
        CYCLOID_Bomber = StringKeyToIntKey("CYCLOID_BOMBER");
        CYCLOID_Slotmachine = StringKeyToIntKey("CYCLOID_SLOTMACHINE");
        CYCLOID_Cuckoo = StringKeyToIntKey("CYCLOID_CUCKOO");
        CYCLOID_CuckooBonus = StringKeyToIntKey("CYCLOID_CUCKOO_BONUS");
        // ENEMY_JakoMelee is registered inside the cycloid group, from "ENEMY_JAKO_MELEE".
        ENEMY_JakoMelee = StringKeyToIntKey("ENEMY_JAKO_MELEE");

        CYCLOID_Baby_Scorpion = StringKeyToIntKey("CYCLOID_BABY_SCORPION");
        CYCLOID_Scorpion = StringKeyToIntKey("CYCLOID_SCORPION");

        CYCLOID_Tutorial_Root = StringKeyToIntKey("CYCLOID_TUTORIAL_ROOT");
        CYCLOID_Tutorial_Moq = StringKeyToIntKey("CYCLOID_TUTORIAL_MOQ");
        CYCLOID_Moq = StringKeyToIntKey("CYCLOID_MOQ");
        CYCLOID_Dolharubang_Bonus = StringKeyToIntKey("CYCLOID_DOLHARUBANG_BONUS");
        CYCLOID_BabyMonkey_Bonus = StringKeyToIntKey("CYCLOID_BABYMONKEY_BONUS");

        PLAYER_SPAWN_ZONE = StringKeyToIntKey("PLAYER_SPAWN_ZONE");
        Something_EnemyCount = StringKeyToIntKey("ENEMY_COUNT");
        Something_Kill = StringKeyToIntKey("KILL");

        EPISODE_FirstEpisode = StringKeyToIntKey("EPISODE_1");
        STAGE_FirstStage = StringKeyToIntKey("STAGE_EP1_OPENING_NARRATIVE");
        STAGE_EP1_TUTORIAL_1 = StringKeyToIntKey("STAGE_EP1_TEXAS_FARM_1");
        STAGE_EP1_TUTORIAL_2 = StringKeyToIntKey("STAGE_EP1_TEXAS_FARM_2");

        CURRENCY_Coin = StringKeyToIntKey("CURRENCY_COIN");
        CURRENCY_Crystal = StringKeyToIntKey("CURRENCY_CRYSTAL");
    
        GAMEITEM_ScientistLv = StringKeyToIntKey("ITEM_CHARACTER_LEVEL_SCIENTIST");

        // IAP_Coins is registered before IAP_Crystals, the reverse of their declaration order.
        IAP_Coins = StringKeyToIntKey("IAP_COINS");
        IAP_Crystals = StringKeyToIntKey("IAP_CRYSTALS");
        IAP_Platinum_pass = StringKeyToIntKey("IAP_PLATINUM_PASS");
        IAP_COIN_Doubler = StringKeyToIntKey("IAP_COIN_DOUBLER");

        ITEM_Platinum_Pass = StringKeyToIntKey("ITEM_PLATINUM_PASS");
        ITEM_Episode_2_Unlock = StringKeyToIntKey("ITEM_EPISODE_2_UNLOCK");
        ITEM_Crystal_Doubler = StringKeyToIntKey("ITEM_CRYSTAL_DOUBLER");
        ITEM_Coin_Doubler = StringKeyToIntKey("ITEM_COIN_DOUBLER");
        ITEM_CHARACTER_Slot2_Unlock = StringKeyToIntKey("ITEM_CHARACTER_SLOT2_UNLOCK");
        ITEM_CHARACTER_Slot3_Unlock = StringKeyToIntKey("ITEM_CHARACTER_SLOT3_UNLOCK");

        TEXT_Attribute_Short_STR = StringKeyToIntKey("TEXT_ATTRIBUTE_SHORT_STR");
        TEXT_Attribute_Short_DEX = StringKeyToIntKey("TEXT_ATTRIBUTE_SHORT_DEX");
        TEXT_Attribute_Short_HT = StringKeyToIntKey("TEXT_ATTRIBUTE_SHORT_HT");
        TEXT_Attribute_Short_MV = StringKeyToIntKey("TEXT_ATTRIBUTE_SHORT_MV");
        TEXT_Attribute_Short_CRI = StringKeyToIntKey("TEXT_ATTRIBUTE_SHORT_CRI");
        TEXT_Attribute_Short_DR = StringKeyToIntKey("TEXT_ATTRIBUTE_SHORT_DR");
        TEXT_Attribute_Short_DEF = StringKeyToIntKey("TEXT_ATTRIBUTE_SHORT_DEF");
        TEXT_Attribute_Short_Lv = StringKeyToIntKey("TEXT_ATTRIBUTE_SHORT_LV");
        TEXT_Attribute_STR = StringKeyToIntKey("TEXT_ATTRIBUTE_STR");
        TEXT_Attribute_DEX = StringKeyToIntKey("TEXT_ATTRIBUTE_DEX");
        TEXT_Attribute_HT = StringKeyToIntKey("TEXT_ATTRIBUTE_HT");
        TEXT_Attribute_MV = StringKeyToIntKey("TEXT_ATTRIBUTE_MV");
        TEXT_Attribute_CRI = StringKeyToIntKey("TEXT_ATTRIBUTE_CRI");
        TEXT_Attribute_DR = StringKeyToIntKey("TEXT_ATTRIBUTE_DR");
        TEXT_Attribute_DEF = StringKeyToIntKey("TEXT_ATTRIBUTE_DEF");
        TEXT_Attribute_Lv = StringKeyToIntKey("TEXT_ATTRIBUTE_LV");
        TEXT_UI_QUITGAME_Title = StringKeyToIntKey("TEXT_UI_QUITGAME_TITLE");
        TEXT_UI_QUITGAME_Desc = StringKeyToIntKey("TEXT_UI_QUITGAME_DESC");
        TEXT_UI_Round = StringKeyToIntKey("TEXT_UI_INFINITE_ROUND");
        TEXT_UI_Shop = StringKeyToIntKey("TEXT_UI_SHOP");
        TEXT_UI_Title_Gamble = StringKeyToIntKey("TEXT_UI_TITLE_LABORATORY");
        TEXT_UI_Owned = StringKeyToIntKey("TEXT_UI_OWNED");
        TEXT_UI_Stage_Rating = StringKeyToIntKey("TEXT_UI_STAGE_RATING");
        TEXT_UI_Stage_Record = StringKeyToIntKey("TEXT_UI_STAGE_RECORD");
        TEXT_UI_Biography = StringKeyToIntKey("TEXT_UI_BIOGRAPHY");
        TEXT_UI_PerkTitle = StringKeyToIntKey("TEXT_UI_PERK_TITLE");
        TEXT_UI_PerkMaxlevel = StringKeyToIntKey("TEXT_UI_PERK_MAXLEVEL");
        TEXT_Error_01 = StringKeyToIntKey("TEXT_ERROR_01");
        TEXT_Error_02 = StringKeyToIntKey("TEXT_ERROR_02");
        TEXT_Error_03 = StringKeyToIntKey("TEXT_ERROR_03");
        TEXT_Error_04 = StringKeyToIntKey("TEXT_ERROR_04");
        TEXT_Error_05 = StringKeyToIntKey("TEXT_ERROR_05");

        // The credit and episode text keys are registered in a different order from their
        // declarations; for example, TEXT_UI_EPI_SELECT_ICON_Desc comes before
        // TEXT_UI_Coming_Soon.
        TEXT_Credits_ThanksTo = StringKeyToIntKey("TEXT_CREDITS_THANKS_TO");
        TEXT_UI_Episode_Need = StringKeyToIntKey("TEXT_UI_EPISODE_NEED");
        TEXT_UI_EPI_SELECT_ICON_Desc = StringKeyToIntKey("TEXT_UI_EPI_SELECT_ICON_DESC");
        TEXT_UI_Coming_Soon = StringKeyToIntKey("TEXT_UI_COMING_SOON");
        TEXT_UI_Will_Be_Updated = StringKeyToIntKey("TEXT_UI_WILL_BE_UPDATED");
        TEXT_Credits_Copyright = StringKeyToIntKey("TEXT_CREDITS_COPYRIGHT");
        TEXT_UI_EP_Purchase_Subtitle = StringKeyToIntKey("TEXT_UI_EP_PURCHASE_SUBTITLE");

        TEXT_UI_RateThisApp_Title = StringKeyToIntKey("TEXT_UI_RATE_THIS_APP_TITLE");
        TEXT_UI_RateThisApp_Content = StringKeyToIntKey("TEXT_UI_RATE_THIS_APP_CONTENT");

        TEXT_UI_RateThisApp_Confirm = StringKeyToIntKey("TEXT_UI_RATE_THIS_APP_CONFIRM");
        TEXT_UI_RateThisApp_Remindme = StringKeyToIntKey("TEXT_UI_RATE_THIS_APP_REMINDME");
        TEXT_UI_RateThisApp_Dontask = StringKeyToIntKey("TEXT_UI_RATE_THIS_APP_DONTASKAGAIN");
        TEXT_UI_Shop_Episode = StringKeyToIntKey("TEXT_UI_SHOP_EPISODE");
        TEXT_UI_Shop_Resource = StringKeyToIntKey("TEXT_UI_SHOP_RESOURCE");
        TEXT_UI_Shop_Restore = StringKeyToIntKey("TEXT_UI_SHOP_RESTORE");
        TEXT_UI_Shop_Purchase_Complete = StringKeyToIntKey("TEXT_UI_SHOP_PURCHASE_COMPLETE");
        TEXT_UI_Shop_Restore_Complete = StringKeyToIntKey("TEXT_UI_SHOP_RESTORE_COMPLETE");

        TEXT_UI_TEAM_MATCH_Bonus = StringKeyToIntKey("TEXT_UI_TEAM_MATCH_BONUS");
        TEXT_UI_TEAM_Clear = StringKeyToIntKey("TEXT_UI_TEAM_CLEAR");
        TEXT_UI_TEAM_Cleared = StringKeyToIntKey("TEXT_UI_TEAM_CLEARED");

        TEXT_RESULT_ADDITIONAL_Crystal = StringKeyToIntKey("TEXT_RESULT_ADDITIONAL_CRYSTAL");
        TEXT_RESULT_TEAMMISSION_Cleared = StringKeyToIntKey("TEXT_RESULT_TEAMMISSION_CLEARED");
        
        TEXT_DISPLAY_SLOT_UNLOCK1_Title = StringKeyToIntKey("TEXT_DISPLAY_SLOT_UNLOCK1_TITLE");
        TEXT_DISPLAY_SLOT_UNLOCK1_Description = StringKeyToIntKey("TEXT_DISPLAY_SLOT_UNLOCK1_DESCRIPTION");
        TEXT_DISPLAY_SLOT_UNLOCK2_Title = StringKeyToIntKey("TEXT_DISPLAY_SLOT_UNLOCK2_TITLE");
        TEXT_DISPLAY_SLOT_UNLOCK2_Description = StringKeyToIntKey("TEXT_DISPLAY_SLOT_UNLOCK2_DESCRIPTION");
        
        // The reward popup keys are declared beside the error texts but registered after the slot
        // unlock texts, so their ids come later than their declaration position suggests.
        TEXT_REWARD_POPUP_Title = StringKeyToIntKey("TEXT_REWARD_POPUP_TITLE");
		TEXT_REWARD_POPUP_Kakao = StringKeyToIntKey("TEXT_REWARD_POPUP_KAKAO");
		TEXT_REWARD_POPUP_Daily = StringKeyToIntKey("TEXT_REWARD_POPUP_DAILY");
		TEXT_REWARD_POPUP_CheckList = StringKeyToIntKey("TEXT_REWARD_POPUP_CHECKLIST");

        TEXT_UI_NOCOM_LOGOUT_Desc = StringKeyToIntKey("TEXT_UI_NOCOM_LOGOUT_DESC");
        TEXT_UI_EPISODE_Buy = StringKeyToIntKey("TEXT_UI_EPISODE_BUY");

        TIPGROUP_Loading = StringKeyToIntKey("TIPGROUP_LOADING");

        OBJECTIVE_Male = StringKeyToIntKey("MALE");
        OBJECTIVE_Female = StringKeyToIntKey("FEMALE");
        OBJECTIVE_Range = StringKeyToIntKey("RANGE");
        OBJECTIVE_Melee = StringKeyToIntKey("MELEE");

        // Skill handler slots are SkillHandlerType values, not registered strings, so they take no
        // number from the counter.
        SKILL_FarmerSwingMovement = (int)SkillHandlerType.FarmerSwingMovement;
        SKILL_FarmerSwing1 = (int)SkillHandlerType.FarmerSwing1;
        SKILL_FarmerSwing2 = (int)SkillHandlerType.FarmerSwing2;
        SKILL_FarmerSwing3 = (int)SkillHandlerType.FarmerSwing3;
        SKILL_FarmerSwing4 = (int)SkillHandlerType.FarmerSwing4;
        // Where a slot's name and its SkillHandlerType member differ, the member sets the value.
        // Here the two Stickroll slots take the StickrollMinorDamage and StickrollFinishDamage
        // members.
        SKILL_StickrollMinor = (int)SkillHandlerType.StickrollMinorDamage;
        SKILL_StickrollFinish = (int)SkillHandlerType.StickrollFinishDamage;
        SKILL_CallScareCrow = (int)SkillHandlerType.CallScareCrowCreate;
        SKILL_ScareCrowIntimidate = (int)SkillHandlerType.ScareCrowIntimidate;
        SKILL_ScareCrowDisappear = (int)SkillHandlerType.ScareCrowDisappear;
        SKILL_CallHerd = (int)SkillHandlerType.CallHerd;
        SKILL_HerdDamage = (int)SkillHandlerType.HerdDamage;
        SKILL_ShoulderChargeKnockbackEnemy1 = (int)SkillHandlerType.ShoulderChargeKnockbackEnemy1;
        SKILL_ShoulderChargeKnockbackEnemy2 = (int)SkillHandlerType.ShoulderChargeKnockbackEnemy2;
        SKILL_ShoulderChargeFinish = (int)SkillHandlerType.ShoulderChargeFinishDamage;
        SKILL_TouchDownFinish = (int)SkillHandlerType.TouchDownFinish;
        SKILL_TeamSpiritStart = (int)SkillHandlerType.TeamSpiritStart;
        // SKILL_TeamSpirit takes TeamSpiritBuff, while SKILL_TeamSpiritStart takes
        // TeamSpiritStart, so the two slots hold different handler values.
        SKILL_TeamSpirit = (int)SkillHandlerType.TeamSpiritBuff;
        SKILL_ShootSportDrink = (int)SkillHandlerType.ShootSportDrink;
        SKILL_CollectSportsDrink = (int)SkillHandlerType.CollectSportsDrink;
        SKILL_ShootWaterTrap = (int)SkillHandlerType.ShootWaterTrap;
        SKILL_IntoxicateWater = (int)SkillHandlerType.WaterIntoxicate;
        SKILL_IssueOrderWaterTrapExplode = (int)SkillHandlerType.IssueOrderWaterTrapExplode;
        SKILL_SeduceNearby = (int)SkillHandlerType.SeduceNearby;
        SKILL_WaterGround = (int)SkillHandlerType.WaterGround;
        SKILL_FirstAid = (int)SkillHandlerType.FirstAidBuff;
        // The only BUFF_ field set in this block. It takes NurseHealOverTime, while SKILL_FirstAid
        // just above takes FirstAidBuff.
        BUFF_FirstAidHeal = (int)SkillHandlerType.NurseHealOverTime;
        SKILL_ShootFlowerMissile = (int)SkillHandlerType.ShootFlowerMissile;
        SKILL_MissileExplode = (int)SkillHandlerType.MissileExplode;
        SKILL_CallFlowerbed = (int)SkillHandlerType.CallFlowerbed;
        SKILL_FlowerBedIntoxicate = (int)SkillHandlerType.FlowerBedIntoxicate;
        SKILL_FlameThrowHit = (int)SkillHandlerType.FlameThrowHit;
        SKILL_FlameThrowStart = (int)SkillHandlerType.FlameThrowStart;
        SKILL_EntanglingRoots = (int)SkillHandlerType.EntanglingRoots;
        SKILL_MibShotGun = (int)SkillHandlerType.MibShotgun;
        SKILL_MemoryEraser = (int)SkillHandlerType.MibMemoryEraser;
        SKILL_CallBackUp = (int)SkillHandlerType.MibCallBackUp;
        SKILL_Reaver = (int)SkillHandlerType.MibReaverDrop;
        SKILL_BackUpSeduce = (int)SkillHandlerType.MibBackUpSeduce;
        SKILL_ExplosionAlienGirl = (int)SkillHandlerType.MibAlienGirlExplosion;
        SKILL_DisappearAlienGirl = (int)SkillHandlerType.MibAlienGirlDisappear;
        SKILL_IndianaShot = (int)SkillHandlerType.IndianaShot;
        SKILL_IndianaTumble = (int)SkillHandlerType.IndianaTumble;
        SKILL_BusterShot = (int)SkillHandlerType.IndianaBusterShot;
        SKILL_IndianaBombardment = (int)SkillHandlerType.IndianaBombardment;
        SKILL_IndianaBombardmentDamage = (int)SkillHandlerType.BombardmentDamage;
        SKILL_MineBomb = (int)SkillHandlerType.MineBomb;
        SKILL_BusterShotCheckEnemy = (int)SkillHandlerType.BusterShotCheckNearEnemy;
        SKILL_FRUITMAN_FruitThrow = (int)SkillHandlerType.FruitThrow;
        SKILL_FruitStomp = (int)SkillHandlerType.FruitStomp;
        SKILL_FRUITMAN_FruitScatterStart = (int)SkillHandlerType.FruitScatterStart;
        SKILL_FRUITMAN_FruitScatter = (int)SkillHandlerType.FruitScatter;
        SKILL_FRUITMAN_FruitBomb = (int)SkillHandlerType.FruitBomb;
        SKILL_FRUITMAN_FruitBombStart = (int)SkillHandlerType.FruitBombStart;
        SKILL_TomatoMakesSlow = (int)SkillHandlerType.TomatoMakesSlow;
        SKILL_TomatoPoison = (int)SkillHandlerType.TomatoPoison;
        SKILL_FruitExplosion_Apple = (int)SkillHandlerType.FruitExplosionApple;
        SKILL_FruitExplosion_Mango = (int)SkillHandlerType.FruitExplosionMango;
        SKILL_FruitExplosion_Orange = (int)SkillHandlerType.FruitExplosionOrange;
        SKILL_FruitExplosion_Kiwi = (int)SkillHandlerType.FruitExplosionKiwi;
        SKILL_FruitAssistExplosion_Apple = (int)SkillHandlerType.FruitAssistExplosionApple;
        SKILL_FruitAssistExplosion_Mango = (int)SkillHandlerType.FruitAssistExplosionMango;
        SKILL_FruitAssistExplosion_Orange = (int)SkillHandlerType.FruitAssistExplosionOrange;
        SKILL_FruitAssistExplosion_Kiwi = (int)SkillHandlerType.FruitAssistExplosionKiwi;
        SKILL_HermitCrushLoop = (int)SkillHandlerType.HermitCrushLoop;
        SKILL_HermitSpinChargeStart = (int)SkillHandlerType.HermitSpinChargeStart;
        SKILL_HermitSpinChargeHit = (int)SkillHandlerType.HermitSpinChargeHit;
        SKILL_HermitClawsAttack = (int)SkillHandlerType.HermitClawsAttack1;
        SKILL_HermitClawsAttack2 = (int)SkillHandlerType.HermitClawsAttack2;
        SKILL_HermitPrickleStart = (int)SkillHandlerType.HermitPrickleStart;
        SKILL_NyancatBite = (int)SkillHandlerType.NyancatBite;
        SKILL_NyancatDash = (int)SkillHandlerType.NyancatDash;
        SKILL_NyancatSummon = (int)SkillHandlerType.NyancatSummon;
        SKILL_NyancatDashBegin = (int)SkillHandlerType.NyancatDashBegin;
        SKILL_MahjongDrop = (int)SkillHandlerType.MahjongDrop;
        // From here several slots have names that differ from their members: SKILL_HealFrog is
        // HealFrogHeal, SKILL_Cobra_01 is CobraShoot, SKILL_Croc is CrocBite and
        // SKILL_MonkeyCaptain_01 is BigMonkeySmash.
        SKILL_HealFrog = (int)SkillHandlerType.HealFrogHeal;
        SKILL_Cobra_01 = (int)SkillHandlerType.CobraShoot;
        SKILL_Croc = (int)SkillHandlerType.CrocBite;
        SKILL_MonkeyCaptain_01 = (int)SkillHandlerType.BigMonkeySmash;
        SKILL_NoodleWhipHit = (int)SkillHandlerType.NoodleWhipHit;
        SKILL_NoodleWhipShotHit = (int)SkillHandlerType.NoodleWhipShotHit;
        SKILL_NoodleSpliting = (int)SkillHandlerType.NoodleSpliting;
        SKILL_ChopsticHit = (int)SkillHandlerType.NoodleChopsticHit;
        // SKILL_NoodleHeadAttack holds NoodleBackBodyAttack, and SKILL_NoodleBodyAttack holds
        // NoodleBodyAttack, so the two slots carry different values despite their similar names.
        SKILL_NoodleHeadAttack = (int)SkillHandlerType.NoodleBackBodyAttack;
        SKILL_NoodleBodyAttack = (int)SkillHandlerType.NoodleBodyAttack;
    }
}
