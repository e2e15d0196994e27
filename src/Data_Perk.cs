/*
 * Holds one perk: its icon and description text, two enabling flags, bonuses to critical rate,
 * critical multiplier and health replenish, and cooldown cuts for skills and for assists.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

// =============================================================================
// Data - Perk (row of "Data_Perk")
// =============================================================================

public class Data_Perk
{
	public int ID;
	/// <summary>
	/// Icon starts empty and DescriptionTextID at -1, so a row missing either column keeps these
	/// values rather than null or 0.
	/// </summary>
	public string Icon = string.Empty;
	public int DescriptionTextID = -1;
	public bool EnableSecondSkill;
	public bool EnableInterruptGuard;
	public float BonusCriticalRate;
	public float BonusCriticalMultiplier;
	public float BonusHealthReplenish;
	/// <summary>
	/// Fraction of the cooldown taken off (0.1 = 10% faster).
	/// </summary>
	public float CooltimeReductionSkill;
	public float CooltimeReductionAssist;

	public string XML_u_id						{ set { ID = KeyChain.StringKeyToIntKey(value); } }
	public string XML_icon						{ set { Icon = value; } }
	/// <summary>
	/// The description key is turned into an int text ID the same way as the row key.
	/// </summary>
	public string XML_descriptionText			{ set { DescriptionTextID = KeyChain.StringKeyToIntKey(value); } }
	public bool XML_enableSecondSkill			{ set { EnableSecondSkill = value; } }
	public bool XML_enableInterruptGuard		{ set { EnableInterruptGuard = value; } }
	public float XML_bonusCriticalRate			{ set { BonusCriticalRate = value; } }
	public float XML_bonusCriticalMultiplier	{ set { BonusCriticalMultiplier = value; } }
	public float XML_bonusHealthReplenish		{ set { BonusHealthReplenish = value; } }
	public float XML_cooltimeReductionSkill		{ set { CooltimeReductionSkill = value; } }
	public float XML_cooltimeReductionAssist	{ set { CooltimeReductionAssist = value; } }
}
