/*
 * Declares the definition rows for skins, episodes, stages, narratives, game items, missions and
 * their objectives, IAP products, credits and localized text, plus the episode requirement type
 * and mission operator parsing. Each row keeps public fields and write-only XML_ properties that
 * convert one column each: text keys become int IDs through KeyChain.StringKeyToIntKey, enum
 * columns go through Enum.Parse and must match a member name exactly, and some int columns become
 * bools. Episodes and stages also hold object references: a stage grid, link arrays and ordered
 * narratives, all starting empty. Text keeps one string per language.
 */
using UnityEngine;
using System.Collections.Generic;
using System;



// =============================================================================
// Profile - Episode
// =============================================================================

public class EpisodeRequirement
{
	/// <summary>
	/// Copies condition and argument from the binder at construction; later changes to the binder
	/// are not reflected.
	/// </summary>
	public EpisodeRequirementCondition Condition;
	public int ArgumentID;

	public EpisodeRequirement(Binder_Episode_Requirement binder)
	{
		Condition = binder.Condition;
		ArgumentID = binder.ArgumentID;
	}
}

// =============================================================================
// Profile - Skin
// =============================================================================

public class Profile_Skin
{
	public int ID;
	public int PCID;
	public bool IsDefault;
	public string Suffix;
	public string Prefab;
	
	public string XML_u_id				{ set { ID = KeyChain.StringKeyToIntKey(value); } }
	/// <summary>
	/// The applyTo column is a key, so PCID holds the converted int ID of the target character.
	/// </summary>
	public string XML_applyTo			{ set { PCID = KeyChain.StringKeyToIntKey(value); } }
	public bool XML_isDefault			{ set { IsDefault = value; } }
	public string XML_skin_suffix		{ set { Suffix = value; } }
	public string XML_resource			{ set { Prefab = value; } }
}


// =============================================================================
// Profile - Episode
// =============================================================================

public class Profile_Episode
{
	public int ID;								// Unique ID
	public int Number;							// EP번호 - 01, 02, 03 ...
	public int Title;							// EP이름 - Ep.01: 출륙거 섬멸전
	public int LocationTextID;
	public string Icon;							// 앞에 번호만 바꿔서 몇번까지 있는지 보고 가져옴
	public int Info;							// EP설명
	public int InitialStageID;					// 이전 EP에서 요 EP를 넘겨주는 스테이지 ID
	public int LastStageID;						// 클리어시 다음 EP로 넘어가는 스테이지 ID
	public bool IsReleased;						// Release 되었는지
	public bool IsVisible;						// 보이는지
	public int ShopID;							// Shop ID
	public int LockedDesc;						// Shop 아이콘 밑에 Locked Desc.
	
	/// <summary>
	/// A jagged grid of EpisodeGridRowCount rows, each EpisodeGridColCount wide, indexed [y][x];
	/// every cell starts null.
	/// </summary>
	public Profile_Stage[][] StageGrid;
	public List<EpisodeRequirement> Requirements = new List<EpisodeRequirement>();
	
	public Profile_Episode()
	{
		StageGrid = new Profile_Stage[StageConstants.EpisodeGridRowCount][];
		for (int y = 0; y < StageConstants.EpisodeGridRowCount; ++y)
		{
			StageGrid[y] = new Profile_Stage[StageConstants.EpisodeGridColCount];
			for (int x = 0; x < StageConstants.EpisodeGridColCount; ++x)
				StageGrid[y][x] = null;
		}
	}
	
	public string XML_u_id				{ set { ID = KeyChain.StringKeyToIntKey(value); } }
	public int XML_episode_no			{ set { Number = value; } }
	public string XML_episode_title		{ set { Title = KeyChain.StringKeyToIntKey(value); } }
	public string XML_episode_icon		{ set { Icon = value; } }
	public string XML_episode_info		{ set { Info = KeyChain.StringKeyToIntKey(value); } }
	public string XML_initial_stage		{ set { InitialStageID = KeyChain.StringKeyToIntKey(value); } }
	public string XML_last_stage		{ set { LastStageID = KeyChain.StringKeyToIntKey(value); } }
	/// <summary>
	/// Takes an int, not a bool: 0 means false and any other number, such as 2 or -1, means true.
	/// </summary>
	public int XML_isReleased			{ set { IsReleased = value == 0 ? false : true; } }
	public int XML_isVisible			{ set { IsVisible = value == 0 ? false : true; } }
	public string XML_shop_id			{ set { ShopID = KeyChain.StringKeyToIntKey(value); } }
	public string XML_locked_desc		{ set { LockedDesc = KeyChain.StringKeyToIntKey(value); } }
	public string XML_episode_location	{ set { LocationTextID = KeyChain.StringKeyToIntKey(value); } }
}

// =============================================================================
// Profile - Stage
// =============================================================================

public class Profile_Stage
{
	public int ID;								// Unique ID
	public int Name;
	public int History;
	public int Description;
	public StageCategory Category;				// 스테이지의 종류
	public bool IsBattleCheck;
	public string GameCenterRankingCategory;
	public bool IsKeyStage;

	/// <summary>
	/// Four link slots in each direction; the constructor sets all of them to null explicitly.
	/// </summary>
	public Profile_Stage[] Links = new Profile_Stage[4];
	public Profile_Stage[] ReverseLinks = new Profile_Stage[4];
	public OrderedList<Profile_Narrative> Narratives = new OrderedList<Profile_Narrative>();

	/// <summary>
	/// Starts at -1 and is not set by any XML_ property here.
	/// </summary>
	public int NextStageID = -1;

	public Profile_Stage()
	{
		for (int i = 0; i < 4; ++i)
		{
			Links[i] = null;
			ReverseLinks[i] = null;
		}
	}
	
	public string XML_u_id						{ set { ID = KeyChain.StringKeyToIntKey(value); } }
	public string XML_stage_name				{ set { Name = KeyChain.StringKeyToIntKey(value); } }
	public string XML_stage_history				{ set { History = KeyChain.StringKeyToIntKey(value); } }
	public string XML_stage_description			{ set { Description = KeyChain.StringKeyToIntKey(value); } }
	/// <summary>
	/// Throws if the category text is not an exact StageCategory name.
	/// </summary>
	public string XML_stage_category			{ set { Category = (StageCategory)Enum.Parse(typeof(StageCategory), value); } }
	public string XML_gamecenter_rankingCategory{ set { GameCenterRankingCategory = value; } }
	public bool XML_is_keystage					{ set { IsKeyStage = value; } }
}

// =============================================================================
// Profile - Narrative
// =============================================================================

public class Profile_Narrative
{
	public int ID;			// Unique ID
	public string Resource;
	public int Text;

	public string XML_u_id				{ set { ID = KeyChain.StringKeyToIntKey(value); } }
	public string XML_backgroundResource	{ set { Resource = value; } }
	public string XML_narrativeText			{ set { Text = KeyChain.StringKeyToIntKey(value); } }
}

// =============================================================================
// Profile - GameItem
// =============================================================================

public class Profile_GameItem
{
	public int ID;
	public bool IsStackable;
	public bool IsGiftableFromStock;
	public bool IsReleased;
	public bool IsVisible;
	public int Pricing_ID;
	
	public string XML_u_id					{ set { ID = KeyChain.StringKeyToIntKey(value); } }
	/// <summary>
	/// These setters take bool, so a "1" or "0" column relies on SetProperty's int fallback to
	/// convert.
	/// </summary>
	public bool XML_isStackable				{ set { IsStackable = value; } }
	public bool XML_isGiftableFromStock		{ set { IsGiftableFromStock = value; } }
	public bool XML_isReleased				{ set { IsReleased = value; } }
	public bool XML_isVisible				{ set { IsVisible = value; } }
	public string XML_pricing_id			{ set { Pricing_ID = KeyChain.StringKeyToIntKey(value); } }
}

// =============================================================================
// Profile - MissionObjective
// =============================================================================

public class Profile_MissionObjective
{
	public int ID;								// Unique ID
	public MissionObjectiveType ObjectiveType;
	public int TargetID;
	public int Amount;
	public MissionCheckType CheckType;
	public MissionOperatorType OperatorType;
	
	public string XML_u_id				{ set { ID = KeyChain.StringKeyToIntKey(value); } }
	public string XML_objective_type	{ set { ObjectiveType = (MissionObjectiveType)Enum.Parse(typeof(MissionObjectiveType), value); } }
	public string XML_target_id			{ set { TargetID = KeyChain.StringKeyToIntKey(value); } }
	public int XML_amount				{ set { Amount = value; } }
	public string XML_check_type		{ set { CheckType = (MissionCheckType)Enum.Parse(typeof(MissionCheckType), value); } }
	/// <summary>
	/// Goes through StringToOperatorType instead of Enum.Parse, so the short codes are accepted and
	/// unknown text never throws.
	/// </summary>
	public string XML_operator			{ set { OperatorType = MissionConstants.StringToOperatorType(value); } }
}

public class MissionConstants
{
	/// <summary>
	/// Maps short codes to operators, for example "GoE" to GreaterThanOrEqual and "NE" to NotEqual.
	/// Matching is exact and case-sensitive, and any other string, including null, returns None.
	/// </summary>
	public static MissionOperatorType StringToOperatorType(string str)
	{
		switch (str)
		{
		case "None":	return MissionOperatorType.None;
		case "GoE":		return MissionOperatorType.GreaterThanOrEqual;
		case "G":		return MissionOperatorType.GreaterThan;
		case "E":		return MissionOperatorType.Equal;
		case "L":		return MissionOperatorType.LesserThan;
		case "LoE":		return MissionOperatorType.LesserThanOrEqual;
		case "NE":		return MissionOperatorType.NotEqual;
		default:		return MissionOperatorType.None;
		}
	}
}

// =============================================================================
// Profile - Mission (과 Objective)
// =============================================================================

public class Profile_Mission
{
	public int ID;								// Unique index
	public int Title;							// Title
	public int Description;						// Description
	/// <summary>
	/// Starts empty; no XML_ property here adds to this list or to IsNecessaryObjectives.
	/// </summary>
	public List<Profile_MissionObjective> Objectives = new List<Profile_MissionObjective>();
	public List<bool> IsNecessaryObjectives = new List<bool>();
	public int ObjectiveCountToComplete;		// 이거 몇 개나 충족했을때 클리어 되는지
	public string GameCenterID;					// Game Center ID
	/// <summary>
	/// Six slots indexed by MissionCheckSituation: slot 0 starts true and the rest false. Each
	/// check_on setter writes the slot at its enum value, so those values must stay below 6 or the
	/// setter throws IndexOutOfRangeException.
	/// </summary>
	public bool[] CheckOn = new bool[] { true, false, false, false, false, false };

	public string XML_u_id						{ set { ID = KeyChain.StringKeyToIntKey(value); } }
	public string XML_title						{ set { Title = KeyChain.StringKeyToIntKey(value); } }
	public string XML_description				{ set { Description = KeyChain.StringKeyToIntKey(value); } }
	public int XML_objective_count_to_complete	{ set { ObjectiveCountToComplete = value; } }
	public string XML_gamecenter_id				{ set { GameCenterID = value; } }
	public bool XML_check_on_upgrade			{ set { CheckOn[(int)MissionCheckSituation.OnUpgrade] = value; } }
	public bool XML_check_on_gamble				{ set { CheckOn[(int)MissionCheckSituation.OnGamble] = value; } }
	public bool XML_check_on_IAP				{ set { CheckOn[(int)MissionCheckSituation.OnIAP] = value; } }
	public bool XML_check_on_stage_end			{ set { CheckOn[(int)MissionCheckSituation.OnStageEnd] = value; } }
	public bool XML_check_on_credit				{ set { CheckOn[(int)MissionCheckSituation.OnCredit] = value; } }
}

// =============================================================================
// Profile - IAP
// =============================================================================

public class Profile_IAP
{
	public int ID;								// actual product ID to be used when IAP is called
	public IAP_Handler_Type IAPHandlerType;		// which handler is used to process the IAP 
	public int IAPHandlerValue1;				// handler argument 1
	public int IAPHandlerValue2;				// handler argument 2
	public string PlayStoreID;					// Google play store 의 Raw ID
	
	public string XML_u_id						{ set { ID = KeyChain.StringKeyToIntKey(value); } }
	public string XML_IAP_Handler				{ set { IAPHandlerType = (IAP_Handler_Type)Enum.Parse(typeof(IAP_Handler_Type), value); } }
	/// <summary>
	/// Arg1 is a key converted to an int ID, while Arg2 is taken as a plain int.
	/// </summary>
	public string XML_IAP_HandlerArg1			{ set { IAPHandlerValue1 = KeyChain.StringKeyToIntKey(value); } }
	public int XML_IAP_HandlerArg2				{ set { IAPHandlerValue2 = value; } }
	public string XML_id_playstore				{ set { PlayStoreID = value; } }
}

// =============================================================================
// Profile - Credit
// =============================================================================

public class Profile_Credits
{

	/// <summary>
	/// Unlike the other rows, credits have no u_id; Sequence is the only numeric ordering field.
	/// </summary>
	public int Name;
	public int Role;
	public int Sequence;
	public string Icon;

	public int XML_sequence	{ set { Sequence = value; } }
	public string XML_role	{ set { Role = KeyChain.StringKeyToIntKey(value); } }
	public string XML_name	{ set { Name = KeyChain.StringKeyToIntKey(value); } }
	public string XML_icon	{ set { Icon = value; } }
}


// =============================================================================
// Text Bind
// =============================================================================

public class Text
{
	public int ID;
	public string[] Texts;

	public Text()
	{
		// One slot per LanguageType below Count, each set to an empty string, so a language
		// missing from the row reads as "" rather than null.
		Texts = new string[(int)LanguageType.Count];
		for (int i = 0; i < (int)LanguageType.Count; ++i)
		{
			Texts[i] = string.Empty;
		}
	}

	public string XML_u_id				{ set { ID = KeyChain.StringKeyToIntKey(value); } }
	/// <summary>
	/// Only Korean, Japanese and English have setters; other language slots stay empty.
	/// </summary>
	public string XML_ko_KR				{ set { Texts[(int)LanguageType.Ko_KR] = value; } }
	public string XML_ja_JP				{ set { Texts[(int)LanguageType.Ja_JP] = value; } }
	public string XML_en_US				{ set { Texts[(int)LanguageType.En_US] = value; } }
}
