using UnityEngine;
using System.Collections.Generic;
using System;

// =============================================================================
// Data - Skill Action Type (row of "Data_SkillActionType")
// =============================================================================

public class Data_SkillActionType
{
	public int ID;
	public SkillActionType Type;
	/// <summary>
	/// OnceAt: ArgTime1 is the delay. LoopInterval: from ArgTime1 to ArgTime2 every ArgTime3.
	/// </summary>
	public float ArgTime1;
	public float ArgTime2;
	public float ArgTime3;

	public string XML_u_id			{ set { ID = KeyChain.StringKeyToIntKey(value); } }
	public string XML_type			{ set { Type = (SkillActionType)Enum.Parse(typeof(SkillActionType), value); } }
	public float XML_argTime1		{ set { ArgTime1 = value; } }
	public float XML_argTime2		{ set { ArgTime2 = value; } }
	public float XML_argTime3		{ set { ArgTime3 = value; } }
}
