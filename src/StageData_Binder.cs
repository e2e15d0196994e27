/*
 * Binder classes for rows of XML data tables. Each write-only XML_ property takes one raw
 * attribute value and stores it in a public field: string IDs pass through
 * KeyChain.StringKeyToIntKey, while ints, floats and bools are copied as they are. Because the
 * properties have setters only, a loader fills rows through them and game code reads the fields.
 * Binder_Episode_Requirement is the one class that also parses an enum name.
 */
using System;
using Object = UnityEngine.Object;

/// <summary>
/// Links a character to a skill, with a priority and flags read from the isAssist and isDefault
/// attributes.
/// </summary>
public class Binder_Character_Skill
{
	public int	PCID;
	public int 	SkillID;
	public int	Priority;
	public bool	IsAssist;
	public bool	IsDefault;
	
	/// <summary>
	/// The character_id string is turned into an int key, so PCID holds that key rather than the
	/// text.
	/// </summary>
	public string XML_character_id { set { PCID = KeyChain.StringKeyToIntKey(value); } }
	public string XML_skill_id { set { SkillID = KeyChain.StringKeyToIntKey(value); } }
	public int XML_Priority { set { Priority = value; } }	
	public bool XML_isAssist { set { IsAssist = value; } }	
	public bool XML_isDefault { set { IsDefault = value; } }
}

/// <summary>
/// Places an episode node on a grid, with four link flags.
/// </summary>
public class Binder_Episode_Stage
{
	public int EpisodeID;
	public int NodeID;
	public int GridX;
	public int GridY;
	/// <summary>
	/// The indices are 0 up, 1 down, 2 left and 3 right, as set by the XML_linkTo setters below.
	/// </summary>
	public bool[] Links = new bool[ 4 ];
	
	public string XML_episode_id { set { EpisodeID = KeyChain.StringKeyToIntKey(value); } }
	public string XML_node_id { set { NodeID = KeyChain.StringKeyToIntKey(value); } }
	public int XML_grid_x { set { GridX = value; } }
	public int XML_grid_y { set { GridY = value; } }
	public bool XML_linkToUp { set { Links[ 0 ] = value; } }
	public bool XML_linkToDown { set { Links[ 1 ] = value; } }
	public bool XML_linkToLeft { set { Links[ 2 ] = value ; } }
	public bool XML_linkToRight { set { Links[ 3 ] = value; } }
}

/// <summary>
/// 스테이지의 웨이브에 대한 정보.
/// 어떤 스테이지에 대한 웨이브인지, 웨이브 순서는 어떻게 되고 그 웨이브의 ID는 무엇인지 여부가 serialize 된다.
/// </summary>
public class Binder_Stage_Wave
{
	/// <summary>
	/// The two ID fields hold keys from StringKeyToIntKey, while Priority is the raw number from
	/// the XML.
	/// </summary>
	public int StageID;
	public int Priority;
	public int WaveID;
	
	public string XML_stage_id { set { StageID = KeyChain.StringKeyToIntKey(value); } }
	public int XML_priority { set { Priority = value; } }
	public string XML_wave_id { set { WaveID = KeyChain.StringKeyToIntKey(value); } }
}

/// <summary>
/// 웨이브의 스폰에 대한 정보.
/// 어떤 웨이브에 대한 스폰인지, 스폰 순서는 어떻게 되고 최소 몇 초마다 스폰시켜야 하는지에 대한 여부가 serialize 된다.
/// </summary>
public class Binder_Wave_Spawn
{
	public int WaveID;
	public int Priority;
	public int SpawnID;
	/// <summary>
	/// A float read straight from the leastSpawnTime attribute.
	/// </summary>
	public float LeastSpawnTime;
	
	public string XML_wave_id { set { WaveID = KeyChain.StringKeyToIntKey(value); } }
	public int XML_priority { set { Priority = value; } }
	/// <summary>
	/// The creation_id attribute is what fills SpawnID.
	/// </summary>
	public string XML_creation_id { set { SpawnID = KeyChain.StringKeyToIntKey(value); } }
	public float XML_leastSpawnTime { set { LeastSpawnTime = value; } }
}
	
/// <summary>
/// 스테이지의 초기화에 대한 정보.
/// 어떤 스테이지에 대한 초기화인지, 그리고 그 초기화는 어떤 초기화인지 여부가 serialize 된다.
/// </summary>
public class Binder_Stage_Init
{
	/// <summary>
	/// Both IDs are int keys converted from the stage_id and init_id strings.
	/// </summary>
	public int StageID;
	public int InitID;
		
	public string XML_stage_id { set { StageID = KeyChain.StringKeyToIntKey(value); } }
	public string XML_init_id { set { InitID = KeyChain.StringKeyToIntKey(value); } }
}

/// <summary>
/// 스테이지의 승리조건에 대한 정보.
/// 어떤 스테이지에 대한 승리조건인지, 그리고 그 승리조건은 어떤 승리조건 여부가 serialize 된다.
/// </summary>
public class Binder_Stage_VictoryCondition
{
	/// <summary>
	/// The victory_id attribute is what fills VictoryConditionID.
	/// </summary>
	public int StageID;
	public int VictoryConditionID;
		
	public string XML_stage_id { set { StageID = KeyChain.StringKeyToIntKey(value); } }
	public string XML_victory_id { set { VictoryConditionID = KeyChain.StringKeyToIntKey(value); } }
}

/// <summary>
/// Maps a stage and an object to a drop table, all three converted to int keys.
/// </summary>
public class Binder_Stage_DropTables
{
	public int StageID;
	public int ObjectID;
	public int DropTableID;
	
	public string XML_stage_id { set { StageID = KeyChain.StringKeyToIntKey(value); } }
	public string XML_object_id { set { ObjectID = KeyChain.StringKeyToIntKey(value); } }
	public string XML_dropTable_id { set { DropTableID = KeyChain.StringKeyToIntKey(value); } }
}

/// <summary>
/// Orders chapters within a narrative by priority.
/// </summary>
public class Binder_Narrative_Chapter
{
	public int StageID;
	public int Priority;
	public int NarrativeID;
	
	/// <summary>
	/// The narrative_id value is stored in StageID, and chapter_id fills NarrativeID.
	/// </summary>
	public string XML_narrative_id { set { StageID = KeyChain.StringKeyToIntKey(value); } }
	public int XML_priority { set { Priority = value; } }
	public string XML_chapter_id { set { NarrativeID = KeyChain.StringKeyToIntKey(value); } }
}

/// <summary>
/// Links a mission to an objective; is_necessary fills IsNecessary.
/// </summary>
public class Binder_Mission_Objective
{
	public int MissionID;
	public int ObjectiveID;
	public bool IsNecessary;
	
	public string XML_mission_id { set { MissionID = KeyChain.StringKeyToIntKey(value); } }
	public string XML_objective_id { set { ObjectiveID = KeyChain.StringKeyToIntKey(value); } }
	public bool XML_is_necessary { set { IsNecessary = value; } }
}

/// <summary>
/// Grants a perk to a character at a level, and at_lv is copied as a plain int.
/// </summary>
public class Binder_Level_Perk
{
	public int CharacterID;
	public int Level;
	public int PerkID;
	
	public string XML_character_id { set { CharacterID = KeyChain.StringKeyToIntKey(value); } }
	public int XML_at_lv { set { Level = value; } }
	public string XML_perk_id { set { PerkID = KeyChain.StringKeyToIntKey(value); } }
}

/// <summary>
/// Links a stage to the stage after it, with a flag read from isBattleCheck.
/// </summary>
public class Binder_Stage_Next
{
	public int StageID;
	public int NextStageID;
	public bool IsBattleCheck;
	
	public string XML_stage_id { set { StageID = KeyChain.StringKeyToIntKey(value); } }
	public string XML_next_stage_id { set { NextStageID = KeyChain.StringKeyToIntKey(value); } }
	public bool XML_isBattleCheck { set { IsBattleCheck = value; } }
}

/// <summary>
/// An episode's unlock requirement, made of a condition and an argument key.
/// </summary>
public class Binder_Episode_Requirement
{
	public int EpisodeID;
	public EpisodeRequirementCondition Condition;
	public int ArgumentID;
	
	public string XML_episode_id { set { EpisodeID = KeyChain.StringKeyToIntKey(value); } }
	/// <summary>
	/// Enum.Parse matches the member name case-sensitively and throws ArgumentException for a name
	/// the enum does not define.
	/// </summary>
	public string XML_condition { set { Condition = (EpisodeRequirementCondition)Enum.Parse(typeof(EpisodeRequirementCondition), value); } }
	public string XML_argument { set { ArgumentID = KeyChain.StringKeyToIntKey(value); } }
}
