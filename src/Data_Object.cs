/*
 * Holds the fields shared by object rows: identity, type and AI, prefab and shadow, death timing,
 * hit height, altitude, targeting priority and two flags, plus starting stats and growth grades
 * per ObjectStat. Data_Area and Data_DropObject build on it. Setters convert string keys through
 * KeyChain and parse enum names, while the skill list and default skill are left for DataDB to
 * fill.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

// =============================================================================
// Data - Object (row of "Data_Deliverer"; base of the unit, area and drop object rows)
// =============================================================================

public class Data_Object
{
	public int ID;
	public string name;
	public ObjectType Type;
	public ObjectAIType AIType;
	public string Prefab;
	public ShadowType ShadowModel;
	public float DeathShadowLength;
	public float DeathAnimationLength;
	public float ProjectileHitY;
	public float Altitude;
	public int TargettingPriority;
	public bool IsLaidOnFloor;
	public bool IsSeduceable;

	/// <summary>
	/// Both indexed by ObjectStat.
	/// </summary>
	public float[] InitialStat = new float[(int)ObjectStat.Count];
	/// <summary>
	/// Both arrays are sized by ObjectStat.Count, so any stat below Count fits; an unset growth
	/// grade holds the enum's zero value.
	/// </summary>
	public GrowthFactorGrade[] GrowthFactorGrade = new GrowthFactorGrade[(int)ObjectStat.Count];

	/// <summary>
	/// Filled by DataDB from Binder_Character_Skill, ordered by the binder's priority.
	/// </summary>
	public int DefaultSkill = -1;
	public OrderedList<Data_Skill> Skills = new OrderedList<Data_Skill>();

	/// <summary>
	/// The string key is kept as the object's name; the int key is its ID.
	/// </summary>
	public string XML_u_id					{ set { name = value; ID = KeyChain.StringKeyToIntKey(value); } }
	/// <summary>
	/// Case-sensitive Enum.Parse: a type, AI or shadow name outside its enum throws
	/// ArgumentException.
	/// </summary>
	public string XML_type					{ set { Type = (ObjectType)Enum.Parse(typeof(ObjectType), value); } }
	public string XML_aiType				{ set { AIType = (ObjectAIType)Enum.Parse(typeof(ObjectAIType), value); } }
	public string XML_prefab				{ set { Prefab = value; } }
	public string XML_shadowModel			{ set { ShadowModel = (ShadowType)Enum.Parse(typeof(ShadowType), value); } }
	public float XML_deathShadowLength		{ set { DeathShadowLength = value; } }
	public float XML_deathAnimationLength	{ set { DeathAnimationLength = value; } }
	public float XML_projectileHitY			{ set { ProjectileHitY = value; } }
	public float XML_altitude				{ set { Altitude = value; } }
	public int XML_targettingPriority		{ set { TargettingPriority = value; } }
	/// <summary>
	/// Both flags default to false, so a row without these columns is neither laid on the floor nor
	/// seduceable.
	/// </summary>
	public bool XML_isLaidOnFloor			{ set { IsLaidOnFloor = value; } }
	public bool XML_isSeduceable			{ set { IsSeduceable = value; } }

	public float XML_strength				{ set { InitialStat[(int)ObjectStat.Strength] = value; } }
	public float XML_defence				{ set { InitialStat[(int)ObjectStat.Defence] = value; } }
	public float XML_dexterity				{ set { InitialStat[(int)ObjectStat.Dexterity] = value; } }
	public float XML_health					{ set { InitialStat[(int)ObjectStat.Health] = value; } }
	/// <summary>
	/// The speed column fills the ObjectStat.Move slot, and growthSpeed below does the same for the
	/// growth grade.
	/// </summary>
	public float XML_speed					{ set { InitialStat[(int)ObjectStat.Move] = value; } }

	/// <summary>
	/// Each growth setter parses a GrowthFactorGrade name into the same ObjectStat slot its
	/// initial-stat setter uses; an unknown name throws ArgumentException.
	/// </summary>
	public string XML_growthStrength		{ set { GrowthFactorGrade[(int)ObjectStat.Strength] = (GrowthFactorGrade)Enum.Parse(typeof(GrowthFactorGrade), value); } }
	public string XML_growthDefence			{ set { GrowthFactorGrade[(int)ObjectStat.Defence] = (GrowthFactorGrade)Enum.Parse(typeof(GrowthFactorGrade), value); } }
	public string XML_growthDexterity		{ set { GrowthFactorGrade[(int)ObjectStat.Dexterity] = (GrowthFactorGrade)Enum.Parse(typeof(GrowthFactorGrade), value); } }
	public string XML_growthHealth			{ set { GrowthFactorGrade[(int)ObjectStat.Health] = (GrowthFactorGrade)Enum.Parse(typeof(GrowthFactorGrade), value); } }
	public string XML_growthSpeed			{ set { GrowthFactorGrade[(int)ObjectStat.Move] = (GrowthFactorGrade)Enum.Parse(typeof(GrowthFactorGrade), value); } }
}
