/*
 * Loads game tables from XML through XMLSerializer into static dictionaries, links them to each
 * other, and serves them through lookup methods and properties. Loading is split into eight
 * numbered stages in Init, and a flag guards each stage so it runs once. InitAll runs the stages
 * in order 0 to 7 because later stages attach rows to objects built earlier, such as perks to
 * stage 0 characters and waves to stage 1 stages. Most accessors check their own dictionary for
 * null and call InitAll on first use, so any of them can trigger the whole load. Binder tables
 * hold no data of their own: each row links two loaded records by ID and is dropped when either ID
 * is missing.
 */
using System.Collections.Generic;

/// <summary>
/// We are handling this data as a static object Here 
/// 
/// Upon requesting DataDB.~~objectName~~ , returns corresponding object.
/// </summary>
public class DataDB
{
    /// <summary>
    /// One flag per Init stage, indexes 0 to 7. A flag is set only at the end of its stage, so a
    /// stage that throws partway stays unset, and a later Init call for it starts over with fresh
    /// dictionaries.
    /// </summary>
    private static bool[] m_Initialized = new bool[8];
    #region Objects

    /// <summary>
    /// Characters, deliverers, areas and drop objects share this one table keyed by ID. An ID may
    /// therefore appear in only one of those four XML files; a repeat makes Dictionary.Add throw
    /// during stage 0.
    /// </summary>
    private static Dictionary<int, Data_Object> m_ObjectDatas = null;

    #endregion

    #region Skills & Buffs

    /// <summary>
    /// Skills and buffs are loaded in stage 1, their Handlers lists are filled in stage 3, and
    /// skill preload tables are filled in stage 7, so these records are complete only after all
    /// stages have run.
    /// </summary>
    private static Dictionary<int, Data_Skill> m_SkillDatas = null;
    private static Dictionary<int, Data_SkillActionType> m_SkillActionTypes = null;
    private static Dictionary<int, Data_Buff> m_BuffDatas = null;

    #endregion

    #region Stages
    private static Dictionary<int, Data_Stage> m_StageDatas = null;
    private static Dictionary<int, Data_Wave> m_WaveDatas = null;
    private static Dictionary<int, Data_WaveHandler> m_WaveHandlerDatas = null;
    private static Dictionary<int, Data_Spawning> m_SpawningDatas = null;
    private static Dictionary<int, Data_StageInit> m_StageInitDatas = null;
    private static Dictionary<int, Data_StageVictoryCondition> m_StageVictoryConditions = null;
    private static Dictionary<int, Data_DropTableState> m_DropTableStates = null;

    #endregion

    #region Perks
    private static Dictionary<int, Data_Perk> m_PerkDatas = null;
    #endregion

    #region Gambles
     private static Dictionary<int, Data_GambleProfile> m_GambleProfiles = null;
    #endregion
    #region Magic Numbers (Game Item Price)
    /// <summary>
    /// Two-level table: the outer key is the price row's ID and the inner key is its Count. Rows
    /// with ID 5 and Counts 1 and 10 give one outer entry 5 that holds two inner entries.
    /// </summary>
    private static Dictionary<int, Dictionary<int, Data_GameItemPrice>> m_GameItemPrice = null;
    #endregion

    #region Audios

    /// <summary>
    /// Keyed by model ID; each list keeps every audio row for that model in file order.
    /// </summary>
    private static Dictionary<string, List<Data_Audio>> m_Audios = null;

    #endregion

    #region Purchases

    /// <summary>
    /// Filled per market and location in stage 2. m_IAPPricing serves non-Korean users and
    /// m_IAPPricing_kr serves Korean ones, and rows that go to both tables are the same object in
    /// each.
    /// </summary>
    private static Dictionary<int, Data_IAPPricing> m_IAPPricing = null;
    private static Dictionary<int, Data_IAPPricing> m_IAPPricing_kr = null;
    private static Dictionary<int, Data_ShopDisplay> m_ShopDisplay = null;

	/// <summary>
	/// Two-level like m_GameItemPrice: the outer key is the reward's ID and the inner key is its
	/// Count.
	/// </summary>
	private static Dictionary<int, Dictionary<int, Data_EventReward>> m_EventReward = null;

    /// <summary>
    /// Linear scan by store product string over the non-Korean table only; it returns the first
    /// match in enumeration order, or null. It does not trigger loading itself, so stage 2 must
    /// have run before it is called.
    /// </summary>
    public static Data_IAPPricing FindIAPPricingByIAPID( string iapid) 
    {
        foreach (KeyValuePair<int, Data_IAPPricing> pair in m_IAPPricing)
        {
            if (pair.Value.IAP_ID == iapid)
                return pair.Value;
        }
        return null;
    }
    #endregion
    /// <summary>
    /// Chooses the table by the current language on every read, so a language change switches which
    /// table later reads see without reloading. A null table triggers a full InitAll.
    /// </summary>
    public static Dictionary<int, Data_IAPPricing> IAPPricing 
	{ 
		get 
		{
            if (UserStatus.Language == LanguageType.Ko_KR)
            {
                if (m_IAPPricing_kr == null)
                    InitAll();
                return m_IAPPricing_kr;

            }
            else
            {
                if (m_IAPPricing == null)
                    InitAll();
                return m_IAPPricing;
            }
		} 
	}
 
    /// <summary>
    /// Holds only rows whose Location matched GameConstants.Location when stage 2 ran. The stage
    /// does not run again, so a later location change is not reflected here.
    /// </summary>
    public static Dictionary<int, Data_ShopDisplay> ShopDisplay
    {
        get
        {
            if (m_ShopDisplay == null)
                InitAll();
            return m_ShopDisplay;
        }
    }

    public static Dictionary<int, Data_GambleProfile> GambleProfiles
    {
        get
        {
            if (m_GambleProfiles == null)
                InitAll();
            return m_GambleProfiles;
        }
    }

    #region Audios

    public static Dictionary<string, List<Data_Audio>> AudioDatas
    {
        get 
        {
            if (m_Audios == null) InitAll();

            return m_Audios;
        }
    }

    /// <summary>
    /// Returns the stored list for the model, or null when the model has no audio rows, so callers
    /// must check for null.
    /// </summary>
    public static List<Data_Audio> FindAudioListByModelID(string modelID)
    {
        if (m_Audios == null) InitAll();

        List<Data_Audio> result = null;
        m_Audios.TryGetValue(modelID, out result);

        return result;
    }
#endregion

/// <summary>
/// Returns null when either the ID or the count is missing at its level. For example, with rewards
/// stored under ID 3 with Counts 1 and 5, a call with (3, 5) returns the second, while (3, 2) or
/// (4, 1) returns null.
/// </summary>
public static Data_EventReward FindEventReward(int key, int count)
{
    if (m_EventReward == null) InitAll();

    if (m_EventReward.ContainsKey(key) && m_EventReward[key].ContainsKey(count))
    {
        return m_EventReward[key][count];
    }

    return null;
}

/// <summary>
/// Same two-level lookup as FindEventReward, over the price table; a missing ID or Count at either
/// level gives null rather than an exception.
/// </summary>
public static Data_GameItemPrice FindeGameItemPrice(int key, int count)
{
    if (m_GameItemPrice == null) InitAll();

    if (m_GameItemPrice.ContainsKey(key) && m_GameItemPrice[key].ContainsKey(count))
    {
        return m_GameItemPrice[key][count];
    }

    return null;
}

/// <summary>
/// Single lookup across all four object kinds loaded in stage 0. The result has the base type, so
/// callers check Type before casting, as stage 2 does for ReservableUnit.
/// </summary>
public static Data_Object FindObjectData(int key)
{
    if (m_ObjectDatas == null) InitAll();

    if (m_ObjectDatas.ContainsKey(key))
    {
        return m_ObjectDatas[key];
    }
    return null;
}

/// <summary>
/// m_SkillActionTypes is created in stage 3, so a null here still runs every stage through InitAll.
/// </summary>
public static Data_SkillActionType FindSkillActionType(int key)
{
    if (m_SkillActionTypes == null) InitAll();

    if (m_SkillActionTypes.ContainsKey(key))
        return m_SkillActionTypes[key];

    return null;
}

public static Data_Buff FindBuffData(int key)
{
    if (m_BuffDatas == null) InitAll();

    if (m_BuffDatas.ContainsKey(key))
    {
        return m_BuffDatas[key];
    }

    return null;
}


/// <summary>
/// Once loading has finished, the stage records returned here already carry the waves, init data,
/// victory conditions and drop tables linked in stages 4 and 7.
/// </summary>
public static Data_Stage FindStageData(int key)
{
    if (m_StageDatas == null) InitAll();

    if (m_StageDatas.ContainsKey(key))
    {
        return m_StageDatas[key];
    }

    return null;
}

public static Data_DropTableState FindDropTableState(int key)
{
    if (m_DropTableStates == null) InitAll();

    if (m_DropTableStates.ContainsKey(key))
    {
        return m_DropTableStates[key];
    }

    return null;
}

public static Data_WaveHandler FindWaveHandler(int key)
{
    if (m_WaveHandlerDatas == null) InitAll();

    if (m_WaveHandlerDatas.ContainsKey(key))
    {
        return m_WaveHandlerDatas[key];
    }

    return null;
}

/// <summary>
/// Runs stages 0 to 7 in ascending order and skips stages already flagged. Repeat calls after a
/// full load do no work, and a call after a partial load runs only the missing stages.
/// </summary>
public static void InitAll()
{
    for (int i = 0; i < 8; i++)
    {
        Init(i);
    }

	//call order = dependence~of~data;
	//Binders's Dependency = Data : Binders' are using data ptr from Data_xxxx;
}

/// <summary>
/// Runs the stage whose number equals callCount, once; any other value does nothing. Calling a
/// stage directly before the stages it depends on fails on a null dictionary; for example, stage 2
/// reads m_ObjectDatas from stage 0.
/// </summary>
public static void Init(int callCount)
{
	if( callCount == 0 && !m_Initialized[callCount] )
	{
	    // Stage 0 pools four XML sources into m_ObjectDatas. Character rows are stored as
	    // Data_ReservableUnit so stage 2 can cast them back to attach perks.
	    m_ObjectDatas = new Dictionary<int, Data_Object>();
		#region character data
		XMLSerializer<Data_ReservableUnit> dcXmlSer = new XMLSerializer<Data_ReservableUnit>("Data_Character");
		foreach (Data_ReservableUnit dcChar in dcXmlSer.ResultObjects)
		{
		    m_ObjectDatas.Add(dcChar.ID, dcChar);
		}
		#endregion

        #region Deliverer data
        XMLSerializer<Data_Object> dcXmlSer2 = new XMLSerializer<Data_Object>("Data_Deliverer");
        foreach (Data_Object dcChar in dcXmlSer2.ResultObjects)
        {
            m_ObjectDatas.Add(dcChar.ID, dcChar);
        }
        #endregion

        #region Area data
        XMLSerializer<Data_Area> dcXmlSer3 = new XMLSerializer<Data_Area>("Data_Area");
        foreach (Data_Area dcArea in dcXmlSer3.ResultObjects)
        {
            m_ObjectDatas.Add(dcArea.ID, dcArea);
        }
        #endregion

        #region DropObject data
        XMLSerializer<Data_DropObject> dcXmlSer4 = new XMLSerializer<Data_DropObject>("Data_DropObject");
        foreach (Data_DropObject dcDrop in dcXmlSer4.ResultObjects)
        {
            m_ObjectDatas.Add(dcDrop.ID, dcDrop);
        }
        #endregion
        m_Initialized[callCount] = true;
	}

	if( callCount == 1 && !m_Initialized[callCount] )
	{
	    // Stage 1 loads tables that link to no others: skills, buffs, stages and growth
	    // multipliers.
	    m_SkillDatas = new Dictionary<int, Data_Skill>();
		#region skill data
		XMLSerializer<Data_Skill> dcXmlSer = new XMLSerializer<Data_Skill>("Data_Skill");
		foreach (Data_Skill dcSkill in dcXmlSer.ResultObjects)
		{
		    m_SkillDatas.Add(dcSkill.ID, dcSkill);
		}
		#endregion
        #region buff data
        m_BuffDatas = new Dictionary<int, Data_Buff>();
        XMLSerializer<Data_Buff> dcXmlSer2 = new XMLSerializer<Data_Buff>("Data_Buff");
        foreach (Data_Buff dcBuff in dcXmlSer2.ResultObjects)
        {
            m_BuffDatas.Add(dcBuff.ID, dcBuff);
        }
        #endregion
        #region stage data
        m_StageDatas = new Dictionary<int, Data_Stage>();
        XMLSerializer<Data_Stage> dcXmlSer3 = new XMLSerializer<Data_Stage>("Data_Stage");
        foreach (Data_Stage dcStage in dcXmlSer3.ResultObjects)
        {
            m_StageDatas.Add(dcStage.ID, dcStage);
        }
        #endregion
        #region inserting growth multiplier
        // Nine grades, each sized GrowthMaxLevel + 1 so that levels 0 through GrowthMaxLevel are
        // valid indexes; with GrowthMaxLevel 50, every grade gets 51 slots. Slots with no XML row
        // stay 0, and a row with Grade outside 0 to 8 or Level above the maximum throws
        // IndexOutOfRangeException.
        GameConstants.GrowthMultipliers = new float[9][];
        for (int i = 0; i < 9; i++)
        {
            GameConstants.GrowthMultipliers[i] = new float[GameConstants.GrowthMaxLevel + 1];
        }
        XMLSerializer<Data_GrowthMultiplier> dcXmlSer4 = new XMLSerializer<Data_GrowthMultiplier>("Data_Growth_Multiplier");

        foreach (Data_GrowthMultiplier dcMo in dcXmlSer4.ResultObjects)
        {
            GameConstants.GrowthMultipliers[dcMo.Grade][dcMo.Level] = dcMo.Multiplier;
        }
        #endregion
        m_Initialized[callCount] = true;
	}

	if( callCount == 2 && !m_Initialized[callCount] )
	{
	    // Stage 2 loads perks, prices, store products, shop display, gamble profiles and event
	    // rewards. Only the perk binding below depends on an earlier stage.
	    m_PerkDatas = new Dictionary<int, Data_Perk>();

        #region Additional Data setting
		XMLSerializer<Data_Perk> temp = new XMLSerializer<Data_Perk>("Data_Perk");
        foreach( Data_Perk perk in temp.ResultObjects )
        {
            m_PerkDatas.Add(perk.ID, perk);
        }
		
        Data_Object dataObject = null;
        Data_Perk dataPerk = null;

        //Add Perks To Data_Character
        XMLSerializer<Binder_Level_Perk> bindedObjects = new XMLSerializer<Binder_Level_Perk>("Binder_Level_Perk");
        // A perk is attached only when both IDs resolve and the object is a reservable unit, so
        // deliverer, area and drop object IDs are passed over. Perks are added under the binder's
        // Level.
        foreach (Binder_Level_Perk bindedObject in bindedObjects.ResultObjects)
        {
            if (m_ObjectDatas.TryGetValue(bindedObject.CharacterID, out dataObject)
                && m_PerkDatas.TryGetValue(bindedObject.PerkID, out dataPerk))
            {
                if (dataObject.Type == ObjectType.ReservableUnit)
                {
                    Data_ReservableUnit unit = (Data_ReservableUnit)dataObject;
                    
                    unit.Perks.Add(bindedObject.Level, dataPerk);
                }
            }
        }

        #region Add Magic Number

        m_GameItemPrice = new Dictionary<int, Dictionary<int, Data_GameItemPrice>>();

        XMLSerializer<Data_GameItemPrice> magicNumbers2 = new XMLSerializer<Data_GameItemPrice>("Data_GameItemPrice");
        // Groups rows by ID, then by Count. The first row for an ID creates its inner dictionary,
        // and a repeated ID and Count pair makes the inner Add throw.
        foreach (Data_GameItemPrice magicnum in magicNumbers2.ResultObjects)
        {
            if (m_GameItemPrice.ContainsKey(magicnum.ID))
            {
                m_GameItemPrice[magicnum.ID].Add(magicnum.Count, magicnum);
            }
            else
            {
                Dictionary<int, Data_GameItemPrice> temp2 = new Dictionary<int, Data_GameItemPrice>();
                temp2.Add(magicnum.Count, magicnum);
                m_GameItemPrice.Add(magicnum.ID, temp2);
            }
        }
        #endregion

		m_IAPPricing = new Dictionary<int, Data_IAPPricing>();
        m_IAPPricing_kr = new Dictionary<int, Data_IAPPricing>();
        XMLSerializer<Data_IAPPricing> magicNumbers3 = new XMLSerializer<Data_IAPPricing>("Data_IAPPricing");
        // Rows with PlatformCode None are never loaded. The market type decides which platform
        // codes are accepted, and with a market type not listed below, both tables stay empty.
        // Accepted rows are keyed by ProductID, so two accepted rows with one ProductID in the
        // same table throw.
        foreach (Data_IAPPricing iapData in magicNumbers3.ResultObjects)
        {
            if (iapData.PlatformCode != IAP_PlatformCode.None)
            {
                // On Google Play, the US and JP codes are taken only when the device location
                // matches, and they go to the non-Korean table. GOOGLEPLAY_KR rows go to the
                // Korean table whatever the location. A GOOGLEPLAY_JP row with location US matches
                // no branch and is dropped.
                if (GameConstants.MarketType == AndroidMarketType.GooglePlay)
                {
                    if (GameConstants.Location == LocationType.US && iapData.PlatformCode == IAP_PlatformCode.GOOGLEPLAY_US)
                    {
                        m_IAPPricing.Add(iapData.ProductID, iapData);
                    }
                    else if (GameConstants.Location == LocationType.JP && iapData.PlatformCode == IAP_PlatformCode.GOOGLEPLAY_JP)
                    {
                        m_IAPPricing.Add(iapData.ProductID, iapData);
                    }
                    else if (iapData.PlatformCode == IAP_PlatformCode.GOOGLEPLAY_KR)
                    {
                        m_IAPPricing_kr.Add(iapData.ProductID, iapData);
                    }
                    else if (iapData.PlatformCode == IAP_PlatformCode.LOADCOMPLETE)
                    {
                        m_IAPPricing.Add(iapData.ProductID, iapData);
                        m_IAPPricing_kr.Add(iapData.ProductID, iapData);
                    }
                }
                else if (GameConstants.MarketType == AndroidMarketType.OllehMarket)
                {
                    if (iapData.PlatformCode == IAP_PlatformCode.OLLEH_KR)
                    {
                        m_IAPPricing.Add(iapData.ProductID, iapData);
                        m_IAPPricing_kr.Add(iapData.ProductID, iapData);
                    }
                    else if (iapData.PlatformCode == IAP_PlatformCode.LOADCOMPLETE)
                    {
                        m_IAPPricing.Add(iapData.ProductID, iapData);
                        m_IAPPricing_kr.Add(iapData.ProductID, iapData);
                    }
                }
                else if (GameConstants.MarketType == AndroidMarketType.TStore)
                {
                    if (iapData.PlatformCode == IAP_PlatformCode.SKT_KR)
                    {
                        m_IAPPricing.Add(iapData.ProductID, iapData);
                        m_IAPPricing_kr.Add(iapData.ProductID, iapData);
                    }
                    else if (iapData.PlatformCode == IAP_PlatformCode.LOADCOMPLETE)
                    {
                        m_IAPPricing.Add(iapData.ProductID, iapData);
                        m_IAPPricing_kr.Add(iapData.ProductID, iapData);
                    }
                }
                else if (GameConstants.MarketType == AndroidMarketType.UPlusMarket)
                {
                    if (iapData.PlatformCode == IAP_PlatformCode.LGUP_KR)
                    {
                        m_IAPPricing.Add(iapData.ProductID, iapData);
                        m_IAPPricing_kr.Add(iapData.ProductID, iapData);
                    }
                    else if (iapData.PlatformCode == IAP_PlatformCode.LOADCOMPLETE)
                    {
                        m_IAPPricing.Add(iapData.ProductID, iapData);
                        m_IAPPricing_kr.Add(iapData.ProductID, iapData);
                    }
                }
                else if (GameConstants.MarketType == AndroidMarketType.NaverStore)
                {
                    if (iapData.PlatformCode == IAP_PlatformCode.NAVER_KR)
                    {
                        m_IAPPricing.Add(iapData.ProductID, iapData);
                        m_IAPPricing_kr.Add(iapData.ProductID, iapData);
                    }
                    else if (iapData.PlatformCode == IAP_PlatformCode.LOADCOMPLETE)
                    {
                        m_IAPPricing.Add(iapData.ProductID, iapData);
                        m_IAPPricing_kr.Add(iapData.ProductID, iapData);
                    }
                }
            }
        }

        #region ShopUI 표시
        m_ShopDisplay = new Dictionary<int, Data_ShopDisplay>();
        XMLSerializer<Data_ShopDisplay> magicNumbers4 = new XMLSerializer<Data_ShopDisplay>("Data_ShopDisplay");
        foreach (Data_ShopDisplay shopData in magicNumbers4.ResultObjects)
        {
            // Rows for other locations are skipped, so display IDs need to be unique only within
            // one location.
            if (GameConstants.Location == shopData.Location)
            {
                m_ShopDisplay.Add(shopData.ID, shopData);
            }
        }


        #endregion



		#region Gamble Profiles

        m_GambleProfiles = new Dictionary<int, Data_GambleProfile>();

        XMLSerializer<Data_GambleProfile> magicNumbers5 = new XMLSerializer<Data_GambleProfile>("Data_GambleProfile");
        foreach (Data_GambleProfile doGP in magicNumbers5.ResultObjects)
        {
            m_GambleProfiles.Add(doGP.ID, doGP);

        }
        #endregion
		#endregion

		#region Event Reward
		
		m_EventReward = new Dictionary<int, Dictionary<int, Data_EventReward>>();
		XMLSerializer<Data_EventReward> eventReward = new XMLSerializer<Data_EventReward>("Data_EventReward");
		// Same ID-then-Count grouping as the price table: the first row for an ID creates its
		// inner dictionary, later rows add to it, and a repeated pair throws.
		foreach (Data_EventReward reward in eventReward.ResultObjects)
		{
			if(m_EventReward.ContainsKey(reward.ID))
			{
				m_EventReward[reward.ID].Add(reward.Count, reward);
			}
			else
			{
                m_EventReward.Add ( reward.ID, new Dictionary <int,Data_EventReward>());
                m_EventReward[reward.ID].Add(reward.Count, reward);
			}
		}
		
		#endregion
        m_Initialized[callCount] = true;
	}

	// Stage 3 needs m_ObjectDatas from stage 0, and m_SkillDatas and m_BuffDatas from stage 1.
	if( callCount == 3 && !m_Initialized[callCount] )
	{
        #region Audio Data binding

        m_Audios = new Dictionary<string, List<Data_Audio>>();

        XMLSerializer<Data_Audio> dataAudioXMLSer = new XMLSerializer<Data_Audio>("Data_Audio");
        foreach (Data_Audio dataAudio in dataAudioXMLSer.ResultObjects)
        {
            List<Data_Audio> temp1 = null;
            // Unlike the other tables, repeated keys are expected here. Each new ModelID gets a
            // list the first time it appears, and every row is appended to its model's list.
            if (!m_Audios.TryGetValue(dataAudio.ModelID, out temp1))
            {
                temp1 = new List<Data_Audio>();
                m_Audios.Add(dataAudio.ModelID, temp1);
            }

            temp1.Add(dataAudio);
        }
        #endregion

		#region Data_SkillHandler
		
        XMLSerializer<Data_SkillHandler> handlerXMLSer = new XMLSerializer<Data_SkillHandler>("Data_SkillHandlerInfo");
        // A handler's SkillID is matched against skills first, then buffs. An ID present in both
        // goes only to the skill, and an ID in neither is dropped.
        foreach (Data_SkillHandler skillHandler in handlerXMLSer.ResultObjects)
        {
            if (m_SkillDatas.ContainsKey(skillHandler.SkillID))
            {
                m_SkillDatas[skillHandler.SkillID].Handlers.Add(skillHandler);
            }

            else if (m_BuffDatas.ContainsKey(skillHandler.SkillID))
            {
                m_BuffDatas[skillHandler.SkillID].Handlers.Add(skillHandler);
            }
        }

        #endregion

        #region Binder_Character_Skill
        m_SkillActionTypes = new Dictionary<int, Data_SkillActionType>();
        XMLSerializer<Data_SkillActionType> skillActionTypeXML = new XMLSerializer<Data_SkillActionType>("Data_SkillActionType");
        foreach (Data_SkillActionType skillType in skillActionTypeXML.ResultObjects)
        {
            m_SkillActionTypes.Add(skillType.ID, skillType);
        }

        XMLSerializer<Binder_Character_Skill> characterSkillXMLSer = new XMLSerializer<Binder_Character_Skill>("Binder_Character_Skill");
        foreach (Binder_Character_Skill binder in characterSkillXMLSer.ResultObjects)
        {
            // Both the character and the skill must exist; otherwise the binder row is ignored.
            if (m_ObjectDatas.ContainsKey(binder.PCID) && m_SkillDatas.ContainsKey(binder.SkillID))
            {
                Data_Object obj = m_ObjectDatas[binder.PCID];
                Data_Skill skill = m_SkillDatas[binder.SkillID];
                // One Data_Skill object is shared by every character that uses it, so IsAssist
                // ends up with the value from the last binder row that names that skill.
                skill.IsAssist = binder.IsAssist;

                // When several rows for one character are marked default, the last one in file
                // order sets DefaultSkill.
                if (binder.IsDefault)
                {
                    obj.DefaultSkill = binder.SkillID;
                }

                // Skills are added under the binder's Priority, so each character holds its skills
                // in priority slots.
                obj.Skills.Add(binder.Priority, m_SkillDatas[binder.SkillID]);
            }
        }
		#endregion
        m_Initialized[callCount] = true;
	}


	if( callCount == 4 && !m_Initialized[callCount] )
	{
        #region wave handler
        m_WaveHandlerDatas = new Dictionary<int, Data_WaveHandler>();
        XMLSerializer<Data_WaveHandler> dcXmlSer1 = new XMLSerializer<Data_WaveHandler>("Data_WaveHandler");
        foreach (Data_WaveHandler dcHandler in dcXmlSer1.ResultObjects)
        {
            m_WaveHandlerDatas.Add(dcHandler.ID, dcHandler);
        }
        #endregion

        #region waves
        m_WaveDatas = new Dictionary<int, Data_Wave>();
        XMLSerializer<Data_Wave> dcXmlSer2 = new XMLSerializer<Data_Wave>("Data_Wave");
        foreach (Data_Wave dcWave in dcXmlSer2.ResultObjects)
        {
            m_WaveDatas.Add(dcWave.ID, dcWave);
        }
		#endregion

		#region Binder_Stage_Wave
        // Stage 4 needs m_StageDatas from stage 1. Waves are added to a stage under the binder's
        // Priority, and one wave object may be attached to several stages.
        XMLSerializer<Binder_Stage_Wave> dcXmlSer3 = new XMLSerializer<Binder_Stage_Wave>("Binder_Stage_Wave");
        foreach (Binder_Stage_Wave dcBinder in dcXmlSer3.ResultObjects)
        {
            if (m_StageDatas.ContainsKey(dcBinder.StageID) && m_WaveDatas.ContainsKey(dcBinder.WaveID))
            {
                Data_Stage stage = m_StageDatas[dcBinder.StageID];
                Data_Wave wave = m_WaveDatas[dcBinder.WaveID];
                stage.WaveDatas.Add(dcBinder.Priority, wave);
            }
        }
		#endregion
        m_Initialized[callCount] = true;
	}

	if( callCount == 5 && !m_Initialized[callCount] )
	{
        #region Data_Spawning
        // Spawn rows load in a stage of their own so that stage 6 can link them to waves once both
        // waves (stage 4) and spawns exist.
        m_SpawningDatas = new Dictionary<int, Data_Spawning>();
        XMLSerializer<Data_Spawning> dcXmlSer1 = new XMLSerializer<Data_Spawning>("Data_Spawning");
        foreach (Data_Spawning dcSpawning in dcXmlSer1.ResultObjects)
        {
            m_SpawningDatas.Add(dcSpawning.ID, dcSpawning);
        }
		#endregion
        m_Initialized[callCount] = true;
	}

	if( callCount == 6 && !m_Initialized[callCount] )
	{
        #region Binder_Wave_Spawn
        XMLSerializer<Binder_Wave_Spawn> dcXmlSer2 = new XMLSerializer<Binder_Wave_Spawn>("Binder_Wave_Spawn");
        foreach (Binder_Wave_Spawn dcBinder in dcXmlSer2.ResultObjects)
        {
            if (m_WaveDatas.ContainsKey(dcBinder.WaveID) && m_SpawningDatas.ContainsKey(dcBinder.SpawnID))
            {
                Data_Wave dcWave = m_WaveDatas[dcBinder.WaveID];
                Data_Spawning spawn = m_SpawningDatas[dcBinder.SpawnID];
                // SpawnDatas and SpawnLeastSpawnTime receive the same Priority key in the same
                // step, so they stay aligned for each wave: the spawn at priority 2 also has its
                // least spawn time under priority 2.
                dcWave.SpawnDatas.Add(dcBinder.Priority, spawn);
                dcWave.SpawnLeastSpawnTime.Add(dcBinder.Priority, dcBinder.LeastSpawnTime);
            }
        }
		#endregion
        m_Initialized[callCount] = true;
	}

	// Stage 7 attaches init data, victory conditions, drop tables and preload tables to stages and
	// skills loaded in stage 1.
	if( callCount == 7 && !m_Initialized[callCount] )
	{
        #region StageInit
        m_StageInitDatas = new Dictionary<int, Data_StageInit>();
        XMLSerializer<Data_StageInit> dcXmlSer1 = new XMLSerializer<Data_StageInit>("Data_StageInit");
        foreach (Data_StageInit dcData in dcXmlSer1.ResultObjects)
        {
            m_StageInitDatas.Add(dcData.ID, dcData);
        }

        XMLSerializer<Binder_Stage_Init> dcXmlSerBR1 = new XMLSerializer<Binder_Stage_Init>("Binder_Stage_Init");
        foreach (Binder_Stage_Init dcBinder in dcXmlSerBR1.ResultObjects)
        {
            if (m_StageDatas.ContainsKey(dcBinder.StageID) && m_StageInitDatas.ContainsKey(dcBinder.InitID))
            {
                Data_Stage stage = m_StageDatas[dcBinder.StageID];
                Data_StageInit init = m_StageInitDatas[dcBinder.InitID];

                // Init records are added under their own ID rather than under a binder priority;
                // victory conditions below follow the same rule.
                stage.InitDatas.Add(init.ID, init);
            }
        }
        #endregion

        #region stage victory condition
        m_StageVictoryConditions = new Dictionary<int, Data_StageVictoryCondition>();
        XMLSerializer<Data_StageVictoryCondition> dcXmlSer2 = new XMLSerializer<Data_StageVictoryCondition>("Data_StageVictoryCondition");
        foreach (Data_StageVictoryCondition dcData in dcXmlSer2.ResultObjects)
        {
            m_StageVictoryConditions.Add(dcData.ID, dcData);
        }

        XMLSerializer<Binder_Stage_VictoryCondition> dcXmlSer3 = new XMLSerializer<Binder_Stage_VictoryCondition>("Binder_Stage_Victory");
        foreach (Binder_Stage_VictoryCondition dcBinder in dcXmlSer3.ResultObjects)
        {
            if (m_StageDatas.ContainsKey(dcBinder.StageID) && m_StageVictoryConditions.ContainsKey(dcBinder.VictoryConditionID))
            {
                Data_Stage stage = m_StageDatas[dcBinder.StageID];
                Data_StageVictoryCondition cond = m_StageVictoryConditions[dcBinder.VictoryConditionID];

                stage.VictoryConditions.Add(cond.ID, cond);
            }
        }
		#endregion

        #region Binder_Stage_DropTables
        m_DropTableStates = new Dictionary<int, Data_DropTableState>();
        XMLSerializer<Data_DropTableState> dcXmlSerDrop1 = new XMLSerializer<Data_DropTableState>("Data_DropTableState");
        foreach (Data_DropTableState dcDrop in dcXmlSerDrop1.ResultObjects)
        {
            m_DropTableStates.Add(dcDrop.ID, dcDrop);
        }

        XMLSerializer<Data_DropTable> dcXmlSerDrop2 = new XMLSerializer<Data_DropTable>("Data_DropTable");
        // Drop table rows carry the ID of the state they belong to, so many rows can share one ID
        // and be appended to that state's DropData. Rows with no matching state are ignored.
        foreach (Data_DropTable dcDrop2 in dcXmlSerDrop2.ResultObjects)
        {
            if (m_DropTableStates.ContainsKey(dcDrop2.ID))
            {
                m_DropTableStates[dcDrop2.ID].DropData.Add(dcDrop2);
            }
        }

        XMLSerializer<Binder_Stage_DropTables> dcXmlSerDrop3 = new XMLSerializer<Binder_Stage_DropTables>("Binder_Stage_DropTables");
        foreach (Binder_Stage_DropTables dcDrops in dcXmlSerDrop3.ResultObjects)
        {
            if (m_StageDatas.ContainsKey(dcDrops.StageID) && m_DropTableStates.ContainsKey(dcDrops.DropTableID))
            {
                Data_Stage stage = m_StageDatas[dcDrops.StageID];
                Data_DropTableState drops = m_DropTableStates[dcDrops.DropTableID];

                // A stage's drop tables are added under the binder's ObjectID, which maps each
                // object on the stage to one drop table state; one state object can serve many
                // stages.
                stage.DropTableStates.Add(dcDrops.ObjectID, drops);
            }
        }
        #endregion
        #region Preload Table
        // Preload entries depend on m_SkillDatas from stage 1, and entries for unknown skills are
        // ignored.
        XMLSerializer<Data_SkillPreloadTable> dcXmlSerPreLoadTable = new XMLSerializer<Data_SkillPreloadTable>("Data_SkillPreloadTable");
        foreach (Data_SkillPreloadTable table in dcXmlSerPreLoadTable.ResultObjects)
        {
            if (m_SkillDatas.ContainsKey(table.SkillID))
            {
                Data_Skill skill = m_SkillDatas[table.SkillID];
                skill.PreloadTable.Add(table);
            }
        }
        #endregion
        m_Initialized[callCount] = true;
	}
}
}
