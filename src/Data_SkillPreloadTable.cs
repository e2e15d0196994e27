using UnityEngine;
using System.Collections.Generic;
using System;

// =============================================================================
// Data - Skill Preload Table (row of "Data_SkillPreloadTable")
// =============================================================================

public class Data_SkillPreloadTable
{
	public int SkillID;
	/// <summary>
	/// Either a prefab name or an object key (string); the empty one is not preloaded.
	/// </summary>
	public string PrefabID = string.Empty;
	public string ObjectID = string.Empty;
	public int Amount;

	public string XML_skill_id		{ set { SkillID = KeyChain.StringKeyToIntKey(value); } }
	public string XML_prefab_id		{ set { PrefabID = value; } }
	public string XML_object_id		{ set { ObjectID = value; } }
	public int XML_amount			{ set { Amount = value; } }
}
