/*
 * Loads every static profile table from XML once and keeps each one in a static dictionary keyed
 * by ID. Init reads the base tables and then applies binder tables that wire profiles together:
 * skins onto characters, requirements onto episodes, next-stage data and grid positions onto
 * stages, narratives onto stages, and objectives onto missions. Each public property and Find
 * method runs Init lazily while its dictionary is still null, so callers need no setup step. Each
 * binder looks up profiles loaded earlier in Init, so the order of the load steps matters.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;

public class ProfileDB
{
    private static Dictionary<int, Profile_PC> m_PCProfiles;
    private static Dictionary<int, Profile_Skin> m_SkinProfiles;
    private static Dictionary<int, Profile_Episode> m_EpisodeProfiles ;
    private static Dictionary<int, Profile_Stage> m_StageProfiles;
    private static Dictionary<int, Profile_Narrative> m_NarrativeProfiles;
    private static Dictionary<int, Profile_GameItem> m_GameItemProfiles;
    private static Dictionary<int, Profile_Mission> m_MissionProfiles;
    private static Dictionary<int, Profile_MissionObjective> m_MissionObjectiveProfiles;
    private static Dictionary<int, Profile_IAP> m_IAPProfiles;
    private static Dictionary<int, Profile_Credits> m_CreditsProfiles;
    /// <summary>
    /// Tips are grouped at two levels: the outer key is the tips profile ID and the inner key is
    /// the TextID, so one ID can own several tip texts.
    /// </summary>
    private static Dictionary<int, Dictionary<int, Profile_Tips>> m_TipsProfiles;

    /// <summary>
    /// These properties return the live dictionary rather than a copy, so a caller that edits it
    /// changes the shared table.
    /// </summary>
    public static Dictionary<int, Profile_Episode> EpisodeProfiles {
        get {
            if (null == m_EpisodeProfiles)
                Init();
            return m_EpisodeProfiles;
        }
    }

    public static Dictionary<int, Profile_Credits> CreditsProfiles {
        get {
            if (null == m_CreditsProfiles)
                Init();
            return m_CreditsProfiles;
        }
    }

    public static Dictionary<int, Profile_IAP> IAPProfiles {
        get {
            if (null == m_IAPProfiles)
                Init();
            return m_IAPProfiles;
        }
    }

    public static Dictionary<int, Profile_Stage> StageProfile {
        get {
            if (null == m_StageProfiles)
                Init();
            return m_StageProfiles;
        }
    }

    public static Dictionary<int, Profile_Mission> MissionProfile {
        get {
            if (null == m_MissionProfiles)
                Init();
            return m_MissionProfiles;
        }
    }

    public static Dictionary<int, Profile_PC> PCProfile {
        get {
            if (null == m_PCProfiles)
                Init();
            return m_PCProfiles;
        }
    }

    /// <summary>
    /// Each Find method follows the same pattern: Init if needed, then ContainsKey before indexing,
    /// so an unknown key returns null instead of throwing KeyNotFoundException.
    /// </summary>
    public static Profile_Stage FindStageProfile(int key)
    {
        if(m_StageProfiles == null)
            Init();
        
        if(m_StageProfiles.ContainsKey(key))
            return m_StageProfiles[key];
            
        return null;
    }

    public static Profile_Episode FindEpisodeProfile(int key)
    {
        if(m_EpisodeProfiles == null)
            Init();

        if(m_EpisodeProfiles.ContainsKey(key))
            return m_EpisodeProfiles[key];
            
        return null;
    }

	public static Profile_PC FindPCProfile(int key)
	{
		if(m_PCProfiles == null)
			Init();
		
		if(m_PCProfiles.ContainsKey(key))
			return m_PCProfiles[key];
			
		return null;
	}

    public static Profile_Skin FindSkinProfile(int key)
    {
        if(m_SkinProfiles == null)
            Init();
		
		if(m_SkinProfiles.ContainsKey(key))
			return m_SkinProfiles[key];
			
		return null;
    }
	
	public static Profile_Narrative FindNarrativeProfile(int key)
	{
		if(m_NarrativeProfiles == null)
			Init();
		
		if(m_NarrativeProfiles.ContainsKey(key))
			return m_NarrativeProfiles[key];
			
		return null;
	}
		
	public static Profile_GameItem FindGameItemProfile(int key)
	{
		if (m_GameItemProfiles == null)
			Init();
		
		if(m_GameItemProfiles.ContainsKey(key))
			return m_GameItemProfiles[key];
			
		return null;
	}

    /// <summary>
    /// Returns the inner TextID-to-tip dictionary for one tips ID, or null when that ID has no
    /// tips.
    /// </summary>
    public static Dictionary<int, Profile_Tips> FindTipsProfileList(int key)
    {
        if (m_TipsProfiles == null)
            Init();

        if (m_TipsProfiles.ContainsKey(key))
            return m_TipsProfiles[key];

        return null;
    }

    private static bool m_Initialized = false;
    public static void Init()
    {
        // The flag is set before any loading starts, so a second call returns at once, including a
        // re-entrant call made while loading is still under way.
        if (m_Initialized)
            return;
        m_Initialized = true;
        
        TextDB.Init();
        
        m_PCProfiles = new Dictionary<int, Profile_PC>();
        XMLSerializer<Profile_PC> PCResult = new XMLSerializer<Profile_PC>("Profile_Character");
        foreach(Profile_PC profile in PCResult.ResultObjects)
        {
            // Dictionary.Add throws on a duplicate key, so each table needs unique IDs.
            m_PCProfiles.Add(profile.ID, profile);
        }

        m_SkinProfiles = new Dictionary<int, Profile_Skin>();
        XMLSerializer<Profile_Skin> SkinResult = new XMLSerializer<Profile_Skin>("Profile_Skin");
        foreach(Profile_Skin profile in SkinResult.ResultObjects)
        {
            // Characters load first so that each skin can attach to its owning character; a skin
            // whose PCID matches no character is still registered in m_SkinProfiles.
            if (m_PCProfiles.ContainsKey(profile.PCID))
            {
                Profile_PC pcProfile = m_PCProfiles[profile.PCID];
                pcProfile.Skins.Add(profile.ID, profile);
                // When several skins of one character are marked default, the last one read wins.
                if (profile.IsDefault)
                    pcProfile.DefaultSkin = profile;
            }
            m_SkinProfiles.Add(profile.ID, profile);
        }
        
        m_EpisodeProfiles = new Dictionary<int, Profile_Episode>();
        XMLSerializer<Profile_Episode> EpisodeResult = new XMLSerializer<Profile_Episode>("Profile_Episode");
        foreach(Profile_Episode profile in EpisodeResult.ResultObjects)
        {
            m_EpisodeProfiles.Add(profile.ID, profile);
        }
        
        XMLSerializer<Binder_Episode_Requirement> EpisodeRequirementResult = new XMLSerializer<Binder_Episode_Requirement>("Binder_Episode_Requirement");
        foreach (Binder_Episode_Requirement binder in EpisodeRequirementResult.ResultObjects)
        {
            // Requirements are appended in file order; binders that name an unknown episode are
            // dropped.
            if (m_EpisodeProfiles.ContainsKey(binder.EpisodeID))
            {
                EpisodeRequirement requirement = new EpisodeRequirement(binder);
                m_EpisodeProfiles[binder.EpisodeID].Requirements.Add(requirement);
            }
        }

        m_StageProfiles = new Dictionary<int, Profile_Stage>();
        XMLSerializer<Profile_Stage> StageResult = new XMLSerializer<Profile_Stage>("Profile_Stage");
        foreach(Profile_Stage profile in StageResult.ResultObjects)
        {
            m_StageProfiles.Add(profile.ID, profile);
        }
        
        XMLSerializer<Binder_Stage_Next> nextBinderResult = new XMLSerializer<Binder_Stage_Next>("Binder_Stage_Next");
        foreach(Binder_Stage_Next binder in nextBinderResult.ResultObjects)
        {
            // Binders for unknown stages are skipped, and when several binders name the same
            // stage, the last one sets its NextStageID and IsBattleCheck.
            if(m_StageProfiles.ContainsKey(binder.StageID))
            {
                m_StageProfiles[binder.StageID].NextStageID = binder.NextStageID;
				m_StageProfiles[binder.StageID].IsBattleCheck = binder.IsBattleCheck;
			}
        }
        
        // This first pass only places stages into each episode's grid at [GridY][GridX]. Links are
        // resolved in a second pass over the same binders, so a link can reach a stage whose
        // binder comes later in the file.
        XMLSerializer<Binder_Episode_Stage> episodeBinderResult = new XMLSerializer<Binder_Episode_Stage>("Binder_Episode_Stage");
        foreach(Binder_Episode_Stage binder in episodeBinderResult.ResultObjects)
        {
            if(m_EpisodeProfiles.ContainsKey(binder.EpisodeID) && m_StageProfiles.ContainsKey(binder.NodeID))
            {
                Profile_Episode episode = m_EpisodeProfiles[binder.EpisodeID];
                Profile_Stage stage = m_StageProfiles[binder.NodeID];

                episode.StageGrid[binder.GridY][binder.GridX] = stage;
            }
        }

        // Step vectors per direction index: index 0 moves y by -1, index 1 moves y by +1, index 2
        // moves x by -1 and index 3 moves x by +1. reverseDirection gives, for each index, the
        // slot the found neighbour uses to point back.
        int[] axisX = new int[4] { 0, 0, -1, 1 };
        int[] axisY = new int[4] { -1, 1, 0, 0 };
        StageLinkDirection[] reverseDirection = new StageLinkDirection[4] { StageLinkDirection.Down, StageLinkDirection.Up, StageLinkDirection.Right, StageLinkDirection.Left };
        foreach (Binder_Episode_Stage binder in episodeBinderResult.ResultObjects)
        {
            if (m_EpisodeProfiles.ContainsKey(binder.EpisodeID) && m_StageProfiles.ContainsKey(binder.NodeID))
            {
                Profile_Episode episode = m_EpisodeProfiles[binder.EpisodeID];
                Profile_Stage stage = m_StageProfiles[binder.NodeID];

                for (int index = 0; index < (int)StageLinkDirection.Count; index++)
                {
                    int gridX = binder.GridX;
                    int gridY = binder.GridY;

                    // The search walks cell by cell from the stage's own position, skips empty
                    // cells and links to the first occupied one; from (2,3) with index 3 set, for
                    // example, if (3,3) and (4,3) are empty, the stage at (5,3) is linked.
                    // Stepping off the grid ends the search with no link.
                    if (binder.Links[index])
                    {
                        // Find
                        while (true)
                        {
                            gridX += axisX[index];
                            gridY += axisY[index];

                            if (gridX < 0 || gridX >= StageConstants.EpisodeGridColCount)
                                break;
                            if (gridY < 0 || gridY >= StageConstants.EpisodeGridRowCount)
                                break;

                            Profile_Stage linkStage = episode.StageGrid[gridY][gridX];
                            if (linkStage != null)
                            {
                                stage.Links[index] = linkStage;
                                // The neighbour gets a back-reference in the opposite slot, so
                                // links can be followed in both directions.
                                linkStage.ReverseLinks[(int)reverseDirection[index]] = stage;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // A direction not flagged in the binder's Links is cleared explicitly.
                        stage.Links[index] = null;
                    }
                }
            }
        }

        m_NarrativeProfiles = new Dictionary<int, Profile_Narrative>();
        XMLSerializer<Profile_Narrative> NarrativeResult = new XMLSerializer<Profile_Narrative>("Profile_Narrative");
		foreach(Profile_Narrative profile in NarrativeResult.ResultObjects)
        {
            m_NarrativeProfiles.Add(profile.ID, profile);
        }
        
        XMLSerializer<Binder_Narrative_Chapter> narrativeBinderResult = new XMLSerializer<Binder_Narrative_Chapter>("Binder_Narrative_Chapter");
        foreach (Binder_Narrative_Chapter binder in narrativeBinderResult.ResultObjects)
        {
            // A narrative is attached only when both the stage and the narrative exist, and it is
            // keyed by the binder's Priority.
            if (m_StageProfiles.ContainsKey(binder.StageID) && m_NarrativeProfiles.ContainsKey(binder.NarrativeID))
            {
                Profile_Stage stage = m_StageProfiles[binder.StageID];
                Profile_Narrative narrative = m_NarrativeProfiles[binder.NarrativeID];
                stage.Narratives.Add(binder.Priority, narrative);
            }
        }
        
        m_GameItemProfiles = new Dictionary<int, Profile_GameItem>();
		XMLSerializer<Profile_GameItem> GameItemResult = new XMLSerializer<Profile_GameItem>("Profile_GameItem");
		foreach(Profile_GameItem profile in GameItemResult.ResultObjects)
		{
			m_GameItemProfiles.Add(profile.ID, profile);
		}	
			
		m_MissionProfiles = new Dictionary<int, Profile_Mission>();
		XMLSerializer<Profile_Mission> MissionResult = new XMLSerializer<Profile_Mission>("Profile_Mission");
		foreach(Profile_Mission profile in MissionResult.ResultObjects)
		{
			m_MissionProfiles.Add(profile.ID, profile);
		}	
			
		m_MissionObjectiveProfiles = new Dictionary<int, Profile_MissionObjective>();
		XMLSerializer<Profile_MissionObjective> MissionObjectiveTable = new XMLSerializer<Profile_MissionObjective>("Profile_MissionObjective");
		foreach(Profile_MissionObjective profile in MissionObjectiveTable.ResultObjects)
		{
			m_MissionObjectiveProfiles.Add(profile.ID, profile);
		}	
			
		XMLSerializer<Binder_Mission_Objective> MissionObjectiveResult = new XMLSerializer<Binder_Mission_Objective>("Binder_Mission_Objective");
		foreach(Binder_Mission_Objective binder in MissionObjectiveResult.ResultObjects)
		{
			Profile_Mission missionProfile = null;
			Profile_MissionObjective missionObjectiveProfile = null;
			if(m_MissionProfiles.TryGetValue(binder.MissionID, out missionProfile) 
				&& m_MissionObjectiveProfiles.TryGetValue(binder.ObjectiveID, out missionObjectiveProfile))
			{
				// Objectives and IsNecessaryObjectives are appended together, so position i in
				// both lists describes the same objective.
				missionProfile.Objectives.Add(missionObjectiveProfile);
				missionProfile.IsNecessaryObjectives.Add(binder.IsNecessary);
			}
		}
		
        m_IAPProfiles = new Dictionary<int, Profile_IAP>();
        XMLSerializer<Profile_IAP> IAPResult = new XMLSerializer<Profile_IAP>("Profile_IAP");
        foreach (Profile_IAP profile in IAPResult.ResultObjects)
        {
            m_IAPProfiles.Add(profile.ID, profile);
        }

        m_CreditsProfiles = new Dictionary<int, Profile_Credits>();
        XMLSerializer<Profile_Credits> CreditsResult = new XMLSerializer<Profile_Credits>("Profile_Credits");
        foreach (Profile_Credits profile in CreditsResult.ResultObjects)
        {
            m_CreditsProfiles.Add(profile.Name, profile);
        }

        m_TipsProfiles = new Dictionary<int, Dictionary<int, Profile_Tips>>();
        XMLSerializer<Profile_Tips> TipsResult = new XMLSerializer<Profile_Tips>("Profile_Tips");
        foreach (Profile_Tips profile in TipsResult.ResultObjects)
        {
            // Tips rows that share an ID are collected into one inner dictionary; a repeated
            // TextID under the same ID makes Add throw.
            if (m_TipsProfiles.ContainsKey(profile.ID))
            {
                m_TipsProfiles[profile.ID].Add(profile.TextID, profile);
            }
            else
            {
                Dictionary<int, Profile_Tips> temp = new Dictionary<int, Profile_Tips>();
                temp.Add(profile.TextID, profile);
                m_TipsProfiles.Add(profile.ID, temp);
            }
        }
    }
}
