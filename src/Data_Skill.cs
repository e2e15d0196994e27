/*
 * Holds one skill's timing, range, fire point and animation, with a targeting pattern filled
 * column by column; the assist flag, handlers and preload entries are left for DataDB.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

// =============================================================================
// Data - Skill (row of "Data_Skill")
// =============================================================================

public class Data_Skill
{
	public int ID;
	/// <summary>
	/// FullName and Description are int keys converted from string keys, not the texts themselves.
	/// </summary>
	public int FullName;
	public int Description;
	/// <summary>
	/// The field starts as "None", so a row without the animation column behaves like one that
	/// names none.
	/// </summary>
	public string AnimationName = "None";
	/// <summary>
	/// Cooltime, Duration and Range are stored as read, with no scaling, unlike the buff's
	/// forced-move amounts.
	/// </summary>
	public float Cooltime;
	public float Duration;
	public float Range;
	public float FirePointX;
	public float FirePointY;
	public bool EffectOnce;
	/// <summary>
	/// Each skill creates its own pattern, and the five targeting setters write into it, so their
	/// order among the columns does not matter.
	/// </summary>
	public SkillTargettingPattern TargettingPattern = new SkillTargettingPattern();

	/// <summary>
	/// Set by DataDB from Binder_Character_Skill.
	/// </summary>
	public bool IsAssist;
	/// <summary>
	/// Filled by DataDB from Data_SkillHandlerInfo and Data_SkillPreloadTable.
	/// </summary>
	public List<Data_SkillHandler> Handlers = new List<Data_SkillHandler>();
	public List<Data_SkillPreloadTable> PreloadTable = new List<Data_SkillPreloadTable>();

	public string XML_u_id				{ set { ID = KeyChain.StringKeyToIntKey(value); } }
	public string XML_fullName			{ set { FullName = KeyChain.StringKeyToIntKey(value); } }
	public string XML_description		{ set { Description = KeyChain.StringKeyToIntKey(value); } }
	/// <summary>
	/// "None" plays no animation on cast.
	/// </summary>
	public string XML_animationName		{ set { AnimationName = value; } }
	public float XML_cooltime			{ set { Cooltime = value; } }
	public float XML_duration			{ set { Duration = value; } }
	public float XML_range				{ set { Range = value; } }
	public float XML_firePointX			{ set { FirePointX = value; } }
	public float XML_firePointY			{ set { FirePointY = value; } }
	public bool XML_effectOnce			{ set { EffectOnce = value; } }
	public bool XML_needChase			{ set { TargettingPattern.NeedChase = value; } }
	public bool XML_guided				{ set { TargettingPattern.Guided = value; } }
	public bool XML_listenLocation		{ set { TargettingPattern.ListenLocation = value; } }
	public bool XML_alignY				{ set { TargettingPattern.AlignY = value; } }
	public bool XML_useLastTarget		{ set { TargettingPattern.UseLastTarget = value; } }
}
