/*
 * Holds one buff's settings: timing, a forced move, an airborne lift, action bans, avoidance
 * flags, an effect to show and per-stat multipliers. Each XML_ setter writes one field and
 * converts on the way: string keys become int IDs through KeyChain, enum names are parsed,
 * forced-move amounts are scaled to per-step distances, and multipliers land in a StatType-indexed
 * slot. Handlers start empty and are filled from outside.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

// =============================================================================
// Data - Buff (row of "Data_Buff"; Buff.cs also builds rows in code through the same setters)
// =============================================================================

public class Data_Buff
{
	public int ID;
	public bool IsTimeBased;
	public float Duration;
	public bool IsExtendable;

	public bool ForceMoving;
	/// <summary>
	/// Each axis is written by its own setter, so a row that gives only the X amount leaves Y as it
	/// was.
	/// </summary>
	public LogicalVector2 ForcedMoveAmount;
	public float ForcedMoveTime;

	public bool Airborne;
	public float AirborneAmount;
	public float AirborneTime;
	public float AirborneBeginProgress;
	public bool AirborneAllowRandom;

	public bool ProhibitCast;
	public bool ProhibitChase;
	public bool ProhibitOrder;
	public bool AvoidDamage;
	public bool AvoidTargetting;
	public bool AvoidInterrupt;
	public bool Stealth;
	public bool IsForceCritical;

	/// <summary>
	/// Starts as the empty string rather than null, so a row without an effect name still holds a
	/// string.
	/// </summary>
	public string EffectName = string.Empty;
	public ObjectEffectPart EffectPart;
	public ObjectEffectSide EffectSide;

	/// <summary>
	/// Indexed by StatType; 0 means the stat is not touched.
	/// </summary>
	public float[] StatMultiplier = new float[5];

	/// <summary>
	/// Filled by DataDB from Data_SkillHandlerInfo rows whose ID is this buff's.
	/// </summary>
	public List<Data_SkillHandler> Handlers = new List<Data_SkillHandler>();

	public string XML_u_id					{ set { ID = KeyChain.StringKeyToIntKey(value); } }
	public bool XML_isTimeBased				{ set { IsTimeBased = value; } }
	public float XML_duration				{ set { Duration = value; } }
	public bool XML_isExtendable			{ set { IsExtendable = value; } }
	public bool XML_forceMoving				{ set { ForceMoving = value; } }
	// Forced-move amounts are given per second (the farmer's "at 100 for 0.878, about 88 units"); the move is applied once per fixed step.
	public float XML_forcedMoveAmountX		{ set { ForcedMoveAmount.x = value * GameConstants.FixedTimeStep; } }
	/// <summary>
	/// Same scaling as X: the stored value is a distance per fixed step, so the number of steps
	/// times it gives the total move.
	/// </summary>
	public float XML_forcedMoveAmountY		{ set { ForcedMoveAmount.y = value * GameConstants.FixedTimeStep; } }
	public float XML_forcedMoveTime			{ set { ForcedMoveTime = value; } }
	public bool XML_airborne				{ set { Airborne = value; } }
	public float XML_airborneAmount			{ set { AirborneAmount = value; } }
	public float XML_airborneTime			{ set { AirborneTime = value; } }
	public float XML_airborneBeginProgress	{ set { AirborneBeginProgress = value; } }
	public bool XML_airborneAllowRandom		{ set { AirborneAllowRandom = value; } }
	public bool XML_prohibitCast			{ set { ProhibitCast = value; } }
	public bool XML_prohibitChase			{ set { ProhibitChase = value; } }
	public bool XML_prohibitOrder			{ set { ProhibitOrder = value; } }
	public bool XML_avoidDamage				{ set { AvoidDamage = value; } }
	public bool XML_avoidTargetting			{ set { AvoidTargetting = value; } }
	public bool XML_avoidInterrupt			{ set { AvoidInterrupt = value; } }
	public bool XML_stealth					{ set { Stealth = value; } }
	public bool XML_isForceCritical			{ set { IsForceCritical = value; } }
	public string XML_effectName			{ set { EffectName = value; } }
	/// <summary>
	/// Enum.Parse is case-sensitive here and throws ArgumentException on a name outside
	/// ObjectEffectPart or ObjectEffectSide; a row without these columns keeps each enum's zero
	/// value.
	/// </summary>
	public string XML_effectPart			{ set { EffectPart = (ObjectEffectPart)Enum.Parse(typeof(ObjectEffectPart), value); } }
	public string XML_effectSide			{ set { EffectSide = (ObjectEffectSide)Enum.Parse(typeof(ObjectEffectSide), value); } }
	/// <summary>
	/// The five multiplier setters each fill one slot of the five-slot array, so a StatType value
	/// of 5 or more would throw IndexOutOfRangeException; an unset slot stays 0, the untouched
	/// marker.
	/// </summary>
	public float XML_attackMultiplier		{ set { StatMultiplier[(int)StatType.Attack] = value; } }
	public float XML_defenseMultiplier		{ set { StatMultiplier[(int)StatType.Defense] = value; } }
	public float XML_speedMultiplier		{ set { StatMultiplier[(int)StatType.Speed] = value; } }
	public float XML_criticalMultiplier		{ set { StatMultiplier[(int)StatType.Critical] = value; } }
	public float XML_healthMultiplier		{ set { StatMultiplier[(int)StatType.Health] = value; } }
}
