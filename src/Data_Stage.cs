/*
 * Holds one stage's briefing texts, enemy level, init and result handlers, timing and reward
 * factor, defeat tips, background textures and size, and up to three mission members. Setters
 * convert keys and parse handler names, and the three member setters share one helper that
 * appends. Waves, init data, victory conditions and drop states start empty for DataDB to fill.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

// =============================================================================
// Data - Stage (row of "Data_Stage")
// =============================================================================

public class Data_Stage
{
	public int ID;
	public int BriefingTitle;
	public int BriefingDescription;
	public int EnemyLevel;
	public StageHandlerType InitHandler;
	public StageHandlerType ResultHandler;
	public int StandardTime;
	public int SavedTimeRewardMultiplier;
	public int DefeatTipGroupID;

	/// <summary>
	/// Texture names and positions come straight from the row; nothing here ties them to StageWidth
	/// or StageHeight.
	/// </summary>
	public string FarTexture;
	public float FarPosition;
	public string GroundTexture;
	public float GroundPosition;
	public float StageWidth;
	public float StageHeight;
	public int StageLeftGap;

	/// <summary>
	/// PC IDs of the team mission, from the missionMember1..3 fields; "NULL" leaves a slot out.
	/// </summary>
	public List<int> MissionMember = new List<int>();

	/// <summary>
	/// Filled by DataDB from the stage binders.
	/// </summary>
	public OrderedList<Data_Wave> WaveDatas = new OrderedList<Data_Wave>();
	public Dictionary<int, Data_StageInit> InitDatas = new Dictionary<int, Data_StageInit>();
	public Dictionary<int, Data_StageVictoryCondition> VictoryConditions = new Dictionary<int, Data_StageVictoryCondition>();
	public Dictionary<int, Data_DropTableState> DropTableStates = new Dictionary<int, Data_DropTableState>();

	public string XML_u_id						{ set { ID = KeyChain.StringKeyToIntKey(value); } }
	public string XML_briefingTitle				{ set { BriefingTitle = KeyChain.StringKeyToIntKey(value); } }
	public string XML_briefingDescription		{ set { BriefingDescription = KeyChain.StringKeyToIntKey(value); } }
	public int XML_enemyLevel					{ set { EnemyLevel = value; } }
	/// <summary>
	/// Case-sensitive Enum.Parse: an unknown handler name throws ArgumentException.
	/// </summary>
	public string XML_initHandler				{ set { InitHandler = (StageHandlerType)Enum.Parse(typeof(StageHandlerType), value); } }
	public string XML_resultHandler				{ set { ResultHandler = (StageHandlerType)Enum.Parse(typeof(StageHandlerType), value); } }
	public int XML_standardTime				{ set { StandardTime = value; } }
	public int XML_savedTimeRewardMultiplier	{ set { SavedTimeRewardMultiplier = value; } }
	public string XML_defeatTipGroup			{ set { DefeatTipGroupID = KeyChain.StringKeyToIntKey(value); } }
	public string XML_farTexture				{ set { FarTexture = value; } }
	public float XML_farPosition				{ set { FarPosition = value; } }
	public string XML_groundTexture				{ set { GroundTexture = value; } }
	public float XML_groundPosition				{ set { GroundPosition = value; } }
	public float XML_stageWidth					{ set { StageWidth = value; } }
	public float XML_stageHeight				{ set { StageHeight = value; } }
	public int XML_stageLeftGap					{ set { StageLeftGap = value; } }
	/// <summary>
	/// All three member setters append to the same list, so members sit in the order the setters
	/// run, not by column number, and setting one twice adds it twice.
	/// </summary>
	public string XML_missionMember1			{ set { AddMissionMember(value); } }
	public string XML_missionMember2			{ set { AddMissionMember(value); } }
	public string XML_missionMember3			{ set { AddMissionMember(value); } }

	/// <summary>
	/// Converts the key and skips -1. With member1 "NULL", member2 "A" and member3 "B", the list
	/// holds A's ID then B's ID, so index 0 is member2.
	/// </summary>
	void AddMissionMember(string key)
	{
		int id = KeyChain.StringKeyToIntKey(key);
		if (id != -1)
			MissionMember.Add(id);
	}
}
