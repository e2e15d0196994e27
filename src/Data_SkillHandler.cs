using UnityEngine;
using System.Collections.Generic;
using System;

// =============================================================================
// Data - Skill Handler (row of "Data_SkillHandlerInfo")
// =============================================================================

public class Data_SkillHandler
{
	/// <summary>
	/// ID of the skill, or of the buff, the handler belongs to.
	/// </summary>
	public int SkillID;
	public SkillHandlerType HandlerType;
	/// <summary>
	/// ID of a Data_SkillActionType row.
	/// </summary>
	public int ActionType;

	public string XML_skill_id			{ set { SkillID = KeyChain.StringKeyToIntKey(value); } }
	public string XML_handlerType		{ set { HandlerType = (SkillHandlerType)Enum.Parse(typeof(SkillHandlerType), value); } }
	public string XML_actionType		{ set { ActionType = KeyChain.StringKeyToIntKey(value); } }
}
