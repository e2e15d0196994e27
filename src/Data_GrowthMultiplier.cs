/*
 * Holds one growth multiplier for a grade and level pair.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

// =============================================================================
// Data - Growth Multiplier (row of "Data_Growth_Multiplier")
// =============================================================================

public class Data_GrowthMultiplier
{
	/// <summary>
	/// GameConstants.GrowthMultipliers[Grade][Level] = Multiplier.
	/// </summary>
	public int Grade;
	public int Level;
	public float Multiplier;

	/// <summary>
	/// The grade name is parsed to GrowthFactorGrade, then cast to int so it can index an array
	/// directly; an unknown name throws ArgumentException.
	/// </summary>
	public string XML_grade			{ set { Grade = (int)(GrowthFactorGrade)Enum.Parse(typeof(GrowthFactorGrade), value); } }
	public int XML_level			{ set { Level = value; } }
	public float XML_multiplier		{ set { Multiplier = value; } }
}
