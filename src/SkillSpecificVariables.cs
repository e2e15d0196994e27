/*
 * Holds shared skill tuning as static read-only fields: int keys built from names by
 * KeyChain.StringKeyToIntKey, plus damage multipliers, heal ratios, durations and counts. The key
 * arrays are filled during the class's static initialization, so KeyChain must be usable then.
 * FruitAssistPos is the only field that isn't readonly, which makes it mutable state shared by
 * every reader.
 */
using UnityEngine;

public class SkillSpecificVariables
{
    /// <summary>
    /// readonly fixes only the array reference; any code can still overwrite its elements.
    /// </summary>
    public static readonly int[] StrongEnemyList = { KeyChain.StringKeyToIntKey("CYCLOID_MOQ"), KeyChain.StringKeyToIntKey("CYCLOID_LIKE"), KeyChain.StringKeyToIntKey("CYCLOID_FOX"),
                                       KeyChain.StringKeyToIntKey("CYCLOID_TAKO"), KeyChain.StringKeyToIntKey("CYCLOID_DEVIL"), KeyChain.StringKeyToIntKey("CYCLOID_CUCKOO") };
    /// <summary>
    /// BASIC5 and ROOT5 appear twice each, so there are six entries but four distinct keys; an
    /// index picked uniformly lands on each of those two twice as often.
    /// </summary>
    public static readonly int[] ShaMonkeySummoneeList = { KeyChain.StringKeyToIntKey("CYCLOID_BIGMONKEY"), KeyChain.StringKeyToIntKey("CYCLOID_CROC"), KeyChain.StringKeyToIntKey("CYCLOID_BASIC5"),
                                              KeyChain.StringKeyToIntKey("CYCLOID_BASIC5"), KeyChain.StringKeyToIntKey("CYCLOID_ROOT5"), KeyChain.StringKeyToIntKey("CYCLOID_ROOT5")  };
    public static readonly int[] FruitProjectileList = { KeyChain.StringKeyToIntKey("DELIVERER_PROJECTILE_FRUITAPPLE"), KeyChain.StringKeyToIntKey("DELIVERER_PROJECTILE_FRUITMANGO"),
                                            KeyChain.StringKeyToIntKey("DELIVERER_PROJECTILE_FRUITKIWI"), KeyChain.StringKeyToIntKey("DELIVERER_PROJECTILE_FRUITORANGE") };

    /// <summary>
    /// Lists the same four fruits in the same order as FruitProjectileList, so one index names the
    /// same fruit in both arrays.
    /// </summary>
    public static readonly int[] FruitAreaList = { KeyChain.StringKeyToIntKey("DELIVERER_AREA_FRUITAPPLE"), KeyChain.StringKeyToIntKey("DELIVERER_AREA_FRUITMANGO"),
                                            KeyChain.StringKeyToIntKey("DELIVERER_AREA_FRUITKIWI"), KeyChain.StringKeyToIntKey("DELIVERER_AREA_FRUITORANGE") };

    /// <summary>
    /// Starts as a default LogicalVector2, and any writer changes it for every reader.
    /// </summary>
    public static LogicalVector2 FruitAssistPos = new LogicalVector2();

    /// <summary>
    /// Only swings 1, 3 and 4 have their own multiplier here.
    /// </summary>
    public static readonly float Mult_FarmerSwing1 = 0.2f;
    public static readonly float Mult_FarmerSwing3 = 0.3f;
    public static readonly float Mult_FarmerSwing4 = 0.5f;

    public static readonly float Mult_StickrollMinor = 0.3f;
    public static readonly float Mult_StickrollFinish = 1.3f;

    public static readonly float Mult_HerdDamage = 2f;

    /// <summary>
    /// First and finish add up to 0.7 + 0.3 = 1.0.
    /// </summary>
    public static readonly float Mult_LightningGunFirst = 0.7f;
    public static readonly float Mult_LightningGunFinish = 0.3f;
    public static readonly float Mult_ScienceBeam = 3f;

    /// <summary>
    /// The three stages add up to 0.1 + 0.1 + 0.5 = 0.7.
    /// </summary>
    public static readonly float Mult_ShoulderCharge1 = 0.1f;
    public static readonly float Mult_ShoulderCharge2 = 0.1f;
    public static readonly float Mult_ShoulderChargeFinish = 0.5f;

    public static readonly float Mult_TouchDown = 1.5f;

    /// <summary>
    /// A fraction of 0.25, one quarter, rather than a damage multiplier.
    /// </summary>
    public static readonly float Mult_SportsDrinkHealRatio = 0.25f;

    /// <summary>
    /// Hits 1, 4, 5 and the finish add up to 0.2 + 0.3 + 0.3 + 0.4 = 1.2.
    /// </summary>
    public static readonly float Mult_KungFuHit_1 = 0.2f;
    public static readonly float Mult_KungFuHit_4 = 0.3f;
    public static readonly float Mult_KungFuHit_5 = 0.3f;
    public static readonly float Mult_KungFuHitFinish = 0.4f;

    public static readonly float Mult_BodySlam = 1.5f;

    public static readonly float Mult_Penetration = 2.0f;
    public static readonly float Mult_MissileExplode = 1.0f;

    /// <summary>
    /// An int count, unlike the float multipliers around it.
    /// </summary>
    public static readonly int Flowerbed_Count = 3;
    public static readonly float Mult_FlameThrow = 0.35f;

    public static readonly float Mult_Water = 0.15f;
    public static readonly float Mult_WaterExplode = 1.5f;

    public static readonly float Mult_DoubleBlade = 0.31f;
    public static readonly float Mult_BladeForce = 1.3f;

    /// <summary>
    /// Damage and heal are separate values: 0.02 for the damage multiplier and 0.08 for the heal
    /// ratio.
    /// </summary>
    public static readonly float Mult_VampiricDamage = 0.02f;
    public static readonly float Ratio_VampiricHeal = 0.08f;
    public static readonly float Mult_VampiricFinish = 0.5f;

    public static readonly float Mult_PhantomBlade = 1.5f;

    public static readonly float Mult_MibShotgun = 0.6f;

    /// <summary>
    /// A duration, not a multiplier; the float type alone doesn't keep it apart from the Mult_
    /// values.
    /// </summary>
    public static readonly float MemoryEraserTime = 5f;

    public static readonly float JohnLifeTime = 20f;

    public static readonly float AlienGirlBombTime = 5f;
    public static readonly float Mult_AlienGirlExplosion = 2f;

    public static readonly float Mult_IndianaShot = 0.5f;
    public static readonly float Mult_IndianaMine = 1.6f;
    public static readonly float Mult_IndianaBustShot = 1.6f;
    public static readonly float Mult_IndianaBombardment = 2f;

    public static readonly float Mult_FruitManTomato = 0.5f;
    public static readonly float Mult_FruitManTomatoPoison = 0.05f;
    public static readonly float Mult_FruitManStomp = 0.75f;
    public static readonly float Mult_FruitManExplosion = 0.6f;
    public static readonly float Mult_FruitManAssistExplosion = 0.8f;

    public static readonly float Mult_RootSting = 1.0f;
    public static readonly float Mult_BasicBonk = 1.0f;

    public static readonly float Mult_MunchExplode = 1f;

    public static readonly float Mult_MoqBite = 1f;

    public static readonly float Mult_FoxBonk = 1f;

    public static readonly float Mult_DevilSpear = 1.0f;

    public static readonly float Mult_GolemWindMill = 0.3f;
    public static readonly float Mult_GolemSlam = 1f;
    public static readonly float Mult_GolemSwing = 0.6f;
    public static readonly float Mult_GolemSwingLoop = 0.2f;

    public static readonly float Mult_CuckooPunch = 1f;

    public static readonly float Mult_LikeHammer = 1f;

    public static readonly float Mult_TakoFire = 1f;

    public static readonly float Mult_HermitCrush = 0.07f;  //(Works like regents, 15 hits)

    /// <summary>
    /// The Hermit values below 0.6 and 0.3 are ordinary multipliers next to the 6.667 reflex value.
    /// </summary>
    public static readonly float Mult_HermitClawsAttack = 0.6f;
    public static readonly float Mult_HermitSpinCharge = 0.3f;
    public static readonly float Mult_HermitPrickleReflex = 6.667f;

    public static readonly float Mult_ScorpionSting = 0.55f;
    public static readonly float Mult_ScorpionRagePunch = 0.3f;
    public static readonly float Mult_ScorpionRageSting = 0.3f;
    /// <summary>
    /// Punch, sting, dash and finish add up to 0.3 + 0.3 + 0.1 + 0.5 = 1.2.
    /// </summary>
    public static readonly float Mult_ScorpionRageDash = 0.1f;
    public static readonly float Mult_ScorpionRageFinish = 0.5f;
    public static readonly float Mult_ScorpionPoison = 0.05f;
    public static readonly float Mult_BabyScorpionSting = 1f;

    public static readonly float Mult_BullStomp = 1f;
    /// <summary>
    /// Charge and finish are separate: 0.25 and 1.
    /// </summary>
    public static readonly float Mult_BullCharge = 0.25f;
    public static readonly float Mult_BullChargeFinish = 1f;
    public static readonly float Mult_BullSteakForked = 0.2f;
    public static readonly float Mult_BullSteakKnife = 0.3f;
    public static readonly float Mult_BullHeadThrowHit = 0.4f;

    public static readonly float Mult_SlotBoom = 0.5f;
    /// <summary>
    /// A ratio beside the 0.5 boom multiplier, used for the self heal rather than for damage.
    /// </summary>
    public static readonly float Mult_SlotSelfHealRatio = 0.1f;

    public static readonly float Mult_SlotWindmill = 0.1f;


    public static readonly float Mult_SlotLaserBeam = 0.3f;


    public static readonly float Mult_BombExplosion = 1f;

    public static readonly float Mult_AndroHeadspin = 0.1f;
    public static readonly float Mult_AndroTwitter = 0.45f;
    public static readonly float Mult_AndroEvernote = 0.8f;

    public static readonly float Mult_Fireworks = 1f;

    public static readonly float Mult_HarubangSlam = 1f;

    public static readonly float Mult_UmbrellaUnfold = 1f;

    /// <summary>
    /// The three NyanCat attacks are 0.7, 0.8 and 0.7.
    /// </summary>
    public static readonly float Mult_NyanCatBite = 0.7f;
    public static readonly float Mult_NyanCatDash = 0.8f;
    public static readonly float Mult_NyanCatMahjong = 0.7f;

    public static readonly float Mult_GeneralKimParade = 1f;
    public static readonly float Mult_GeneralKimNuke = 1f;
    /// <summary>
    /// Fire at 0.2 is the only GeneralKim value below 1.
    /// </summary>
    public static readonly float Mult_GeneralKimFire = 0.2f;
    public static readonly float Mult_GeneralKimWarp = 1f;

    public static readonly float Mult_GangshiClaw = 1f;
    /// <summary>
    /// Charm and slam share 0.7, and explode is 0.9.
    /// </summary>
    public static readonly float Mult_GangshiCharm = 0.7f;
    public static readonly float Mult_GangshiSlam = 0.7f;
    public static readonly float Mult_GangshiExplode = 0.9f;

    public static readonly float Mult_TrapSpike = 0.1f;

    /// <summary>
    /// A heal ratio of one fifth.
    /// </summary>
    public static readonly float Mult_FrogHealRatio = 0.2f;

    public static readonly float Mult_CrocBite = 1.3f;

    public static readonly float Mult_BigMonkeySmash = 1f;

    /// <summary>
    /// WhipShot and Whip share 0.4.
    /// </summary>
    public static readonly float Mult_NoodleWhipShot = 0.4f;
    public static readonly float Mult_NoodleWhip = 0.4f;
    public static readonly float Mult_NoodleChopstic = 0.5f;
    public static readonly float Mult_NoodleBackBodyAttack = 1f;
    public static readonly float Mult_NoodleBodyAttack = 1f;

    public static readonly float Mult_GiantBreathShoot = 1f;
    public static readonly float Mult_GiantPunchHit = 1f;
    public static readonly float Mult_GiantFootPress = 1f;
    public static readonly float Mult_GiantSoccerKickHit = 1f;
    public static readonly float Mult_GiantMeteor = 1f;
    /// <summary>
    /// The one duration among the Giant values, which are otherwise all 1.
    /// </summary>
    public static readonly float GiantStunTime = 3f;

    public static readonly float Mult_RockDamage = 1.1f;

    public static readonly float Mult_ShaMonkeyStomp = 0.5f;
    /// <summary>
    /// The thunder value of 1.1 is the same as Mult_RockDamage.
    /// </summary>
    public static readonly float Mult_ShaMonkeyThunder = 1.1f;

    /// <summary>
    /// An int cap rather than a multiplier.
    /// </summary>
    public static readonly int GoldBasicMaxCount = 20;
}
