using UnityEngine;
using System.Collections.Generic;
using System;

// =============================================================================
// Data - Stage Victory Condition (row of "Data_StageVictoryCondition")
// =============================================================================

public class Data_StageVictoryCondition
{
	public int ID;
	public StageVictoryCondition VictoryCondition;
	/// <summary>
	/// What is counted: an object ID, or one of KeyChain's Something_ keys.
	/// </summary>
	public int Something;
	public int CountValue;
	public StageResult Result;

	public string XML_u_id				{ set { ID = KeyChain.StringKeyToIntKey(value); } }
	public string XML_victoryCondition	{ set { VictoryCondition = (StageVictoryCondition)Enum.Parse(typeof(StageVictoryCondition), value); } }
	public string XML_something			{ set { Something = KeyChain.StringKeyToIntKey(value); } }
	public int XML_countValue			{ set { CountValue = value; } }
	public string XML_result			{ set { Result = (StageResult)Enum.Parse(typeof(StageResult), value); } }
}
