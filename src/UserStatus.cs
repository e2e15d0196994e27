/*
 * Keeps the player's progress as static state: item ledgers, per-stage and per-episode status,
 * selected characters, flags and last positions. Init sets defaults, builds a status entry for
 * every stage and episode profile from ProfileDB, and registers OnKeyValueLoaded and
 * OnKeyValueSaved with KeyValueManager, so it has to run before any load or save callback. Loading
 * copies a ProgressStorage into this state and then creates required items that are missing;
 * saving copies the state back into the storage. Game items are created lazily by GetGameItem the
 * first time they are asked for.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UserStatus
{
    public static int LastClearedStageID = 0;

    public static int LastStageID = 0;
    public static int LastEpisodeID = 0;

    public static int DailyEventDate = 0;
    public static int KakaoEventDate = 0;

    public static int DailyEventCount = 0;

    public static bool IsGambleTutorial = false;

    public static bool IsBuyEpisodeTutorial = false;

    public static bool IsUseRestore = false;
    public static bool IsGetFaceBookReward = false;
    public static bool IsFirstStart;

    public static string LCRankingAuthID;
    public static string LCRankingNickname;

    public static float AccumulatedPayment = 0;

    /// <summary>
    /// Keyed by item profile ID; the entries here are the live objects, while the storage object
    /// holds separate copies.
    /// </summary>
    public static Dictionary<int, GameItem> GameItemList = new Dictionary<int, GameItem>();

    public static List<int> SelectedPlayerCharacters
    {
        get { return m_SelectedPlayerCharacters; }
        set { m_SelectedPlayerCharacters = value; }
    }

    /// <summary>
    /// Holds the selected character IDs; saving and the string helpers both use three fixed slots.
    /// </summary>
    private static List<int> m_SelectedPlayerCharacters = new List<int>();
    private static Dictionary<int, StageStatus> m_StageStatuses = new Dictionary<int, StageStatus>();
    private static Dictionary<int, EpisodeStatus> m_EpisodeStatuses = new Dictionary<int, EpisodeStatus>();

    public static LanguageType Language = LanguageType.Count;
    
    /// <summary>
    /// 스테이지 프로그레스를 가져옵니다.
    /// </summary>
    /// <param name="key">스테이지 프로그레스의</param>
    public static StageStatus GetStageStatus(int key)
	{
        StageStatus progress = null;
        // Unlike GetGameItem, a missing key returns null here and nothing is created.
        if (m_StageStatuses != null && m_StageStatuses.TryGetValue(key, out progress))
            return progress;
        return null;
	}
	
    /// <summary>
    /// 에피소드 프로그레스를 가져옵니다.
    /// </summary>
    /// <param name="key">에피소드 프로그레스의 전역 KEY입니다.</param>
	public static EpisodeStatus GetEpisodeStatus(int key)
	{
        if(m_EpisodeStatuses.ContainsKey(key))
		    return m_EpisodeStatuses[key];
        return null;
	}

    /// <summary>
    /// 유저 스테이트를 초기화합니다.
    /// </summary>
	public static void Init()
	{	
		// Character
        m_SelectedPlayerCharacters.Add(KeyChain.PC_Farmer);


        // The build flag chooses the starting episode from a fixed key instead of the usual first
        // episode.
        if (GameConstants.UseGStarBuild)
            LastEpisodeID = KeyChain.StringKeyToIntKey("EPISODE_GSTAR");
        else
            LastEpisodeID = KeyChain.EPISODE_FirstEpisode;

        LCRankingAuthID = string.Empty;
		// -1 means no stage yet.
		LastClearedStageID = -1;
        LastStageID = -1;
        DailyEventDate = 0;
        KakaoEventDate = 0;
        DailyEventCount = 0;

        Language = LanguageType.Count;

        IsBuyEpisodeTutorial = true;
        IsUseRestore = false;
        IsGetFaceBookReward = false;
        IsGambleTutorial = true;
        IsFirstStart = true;
		
        // 스테이지 데이터 1차 세팅.
        foreach (KeyValuePair<int, Profile_Stage> pair in ProfileDB.StageProfile)
        {
			Profile_Stage profile = pair.Value;
			// Every stage profile gets a fresh status, so a known stage has an entry even before
			// any saved data is loaded.
			StageStatus progress = new StageStatus(profile.ID);
            m_StageStatuses.Add(progress.StageID, progress);
        }


        // 에피소드 데이터 1차 세팅.
        foreach (KeyValuePair<int, Profile_Episode> pair in ProfileDB.EpisodeProfiles)
        {
            EpisodeStatus item = new EpisodeStatus(pair.Value.ID);
            m_EpisodeStatuses.Add(pair.Value.ID, item);
        }

        // 키발류 핸들러 등록
		KeyValueManager.RegisterLoadCallback(OnKeyValueLoaded);
		KeyValueManager.RegisterSaveCallback(OnKeyValueSaved);
    }

    /// <summary>
    /// 키발류 핸들러에 의해서 저장되어진 값을 세팅합니다.
    /// </summary>
	public static void OnKeyValueLoaded(IKeyValueStorage rawStorage)
	{
        // Other storage types reach this same callback and are ignored.
        if (rawStorage == null || rawStorage.Type != KeyValueType.Progress)
			return;
		
		ProgressStorage storage = (ProgressStorage)rawStorage;
        Language = (LanguageType)storage.Language;
		AccumulatedPayment = storage.AccumulatedPayment;
		
		GameItemList.Clear();
		// Each loaded item is copied, so later changes here do not alter the storage object until
		// the next save.
		foreach(KeyValuePair<int, GameItem> pair in storage.GameItemList)
			GameItemList.Add(pair.Key, new GameItem(pair.Value));

        foreach (KeyValuePair<int, EpisodeStatus> episodeProgress in storage.EpisodeStatusList)
		{
			EpisodeStatus stat = episodeProgress.Value;
			// Known episodes are updated in place, so status objects already handed out see the
			// loaded values; saved episodes not known here are added as copies. Stages below
			// follow the same rule.
			if (m_EpisodeStatuses.ContainsKey(stat.EpisodeID))
				m_EpisodeStatuses[stat.EpisodeID].Init(stat);
			else
			{
				EpisodeStatus progress = new EpisodeStatus(stat);
                m_EpisodeStatuses.Add(progress.EpisodeID, progress);
			}
		}
		
        foreach (KeyValuePair<int, StageStatus> stageProgress in storage.StageProgressList)
		{
            StageStatus stat = stageProgress.Value;
            if (m_StageStatuses.ContainsKey(stat.StageID))
                m_StageStatuses[stat.StageID].Init(stat);
			else
			{
                StageStatus progress = new StageStatus(stat);
                m_StageStatuses.Add(progress.StageID, progress);
			}
		}
		
		// An empty saved key leaves the default from Init in place.
		if(storage.LastClearedStageID.Length > 0)
			LastClearedStageID = KeyChain.StringKeyToIntKey(storage.LastClearedStageID);

        if (storage.LastStageID.Length > 0)
            LastStageID = KeyChain.StringKeyToIntKey(storage.LastStageID);

        if (storage.LastEpisodeID.Length > 0)
            LastEpisodeID = KeyChain.StringKeyToIntKey(storage.LastEpisodeID);

        KakaoEventDate = storage.KakaoEventDate;
        DailyEventDate = storage.DailyEventDate;
       
        DailyEventCount = storage.DailyEventCount;

        IsBuyEpisodeTutorial = storage.IsBuyEpisodeTutorial;
        IsGambleTutorial = storage.IsGambleTutorial;

        IsFirstStart = storage.IsFirstStart;

        IsGetFaceBookReward = storage.IsGetFaceBookReward;
        IsUseRestore = storage.IsUseRestore;

		m_SelectedPlayerCharacters.Clear();
        foreach (int pc in storage.SelectedPlayerCharacterList)
        {
            // -1 fills unused slots in the saved three-slot list and is dropped here.
            if (pc != -1)
                m_SelectedPlayerCharacters.Add(pc);
        }

        LCRankingAuthID = storage.LCRankingAuthID;
        LCRankingNickname = storage.LCRankingNickName;

        //coin / crystal
        Profile_GameItem profile = ProfileDB.FindGameItemProfile(KeyChain.CURRENCY_Coin);
        if (GameItemList.ContainsKey(profile.ID) == false)
        {
            GameItem item = new GameItem(profile);
            item.AddValue(GameItemAddReason.Obtain, 99999999);
            GameItemList.Add(item.ID, item);
        }

        profile = ProfileDB.FindGameItemProfile(KeyChain.CURRENCY_Crystal);
        if (GameItemList.ContainsKey(profile.ID) == false)
        {
            GameItem item = new GameItem(profile);
            item.AddValue(GameItemAddReason.Obtain, 99999999);
            GameItemList.Add(item.ID, item);
        }
        
        // 기본 캐릭핏8의 레벨은 1로 보정
		Profile_PC pcProfile = ProfileDB.FindPCProfile(KeyChain.PC_Farmer);
		// Only a missing growth item is created, at 1; a growth item that came from the save is
		// not changed here.
		profile = ProfileDB.FindGameItemProfile(pcProfile.GrowthLinkedItemID);
		if(GameItemList.ContainsKey(profile.ID) == false)
		{
			GameItem item = new GameItem(profile);
			item.AddValue(GameItemAddReason.Obtain, 1);
            GameItemList.Add(item.ID, item);
		}
		
        // 기본 캐릭핏8의 레벨은 1로 보정
		pcProfile = ProfileDB.FindPCProfile(KeyChain.PC_Scientist);
		profile = ProfileDB.FindGameItemProfile(pcProfile.GrowthLinkedItemID);
		if(GameItemList.ContainsKey(profile.ID) == false)
		{
			GameItem item = new GameItem(profile);
			item.AddValue(GameItemAddReason.Obtain, 1);
            GameItemList.Add(item.ID, item);
		}
		
		// The third starter character gets the same level-1 seeding.
		pcProfile = ProfileDB.FindPCProfile(KeyChain.PC_Football);
		profile = ProfileDB.FindGameItemProfile(pcProfile.GrowthLinkedItemID);
		if(GameItemList.ContainsKey(profile.ID) == false)
		{
			GameItem item = new GameItem(profile);
			item.AddValue(GameItemAddReason.Obtain, 1);
            GameItemList.Add(item.ID, item);
		}

        // Under the build flag, every occupied cell in the grid of LastEpisodeID gets ClearCount
        // 1, and each released character's growth item is set to 5.
        if (GameConstants.UseGStarBuild)
        {
            // 지스타 버젼은 에피소드의 모든 미(?) 가 클리어된 것으로 취급.
            for (int row = 0; row < StageConstants.EpisodeGridRowCount; row++)
            {
                for (int col = 0; col < StageConstants.EpisodeGridColCount; col++)
                {
                    Profile_Stage stage = ProfileDB.EpisodeProfiles[LastEpisodeID].StageGrid[row][col];
                    if(stage != null)
                        m_StageStatuses[stage.ID].ClearCount = 1;
                }
            }

            // 지스타는 캐릭터를 이미 사용가능한 상태로 세팅하여 제공
            foreach (Profile_PC pcProf in ProfileDB.PCProfile.Values)
            {
                // GetGameItem creates the growth item if it was never stored.
                GameItem item = GetGameItem(pcProf.GrowthLinkedItemID);
                if (item.Profile.IsReleased)
                    item.SetValue(GameItemSetReason.GamePlay, 5);
            }
        }
	}

    /// <summary>
    /// 키발류 핸들러에 의해서 서버로 보내지는 직전의 값입니다.
    /// </summary>
	public static void OnKeyValueSaved(IKeyValueStorage rawStorage)
	{
        if (rawStorage == null || rawStorage.Type != KeyValueType.Progress)
			return;
		
		ProgressStorage storage = (ProgressStorage)rawStorage;

        storage.Language = (int)Language;
		storage.AccumulatedPayment = AccumulatedPayment;
		
		// Storage receives copies, so the saved snapshot does not follow later changes to live
		// items.
		storage.GameItemList.Clear();
		foreach(KeyValuePair<int, GameItem> pair in GameItemList)
			storage.GameItemList.Add(pair.Key, new GameItem(pair.Value));
		
        foreach (KeyValuePair<int, EpisodeStatus> episodeProgress in m_EpisodeStatuses)
		{
            EpisodeStatus progress = episodeProgress.Value;
            // Existing storage entries are overwritten in place from the live status; storage
            // entries with no live counterpart are kept as they are.
            if (storage.EpisodeStatusList.ContainsKey(progress.EpisodeID))
                storage.EpisodeStatusList[progress.EpisodeID].Init(progress);
			else
			{
                EpisodeStatus stat = new EpisodeStatus(progress);
                storage.EpisodeStatusList.Add(stat.EpisodeID, stat);
			}
		}

        foreach (KeyValuePair<int, StageStatus> stageProgress in m_StageStatuses)
		{
            StageStatus progress = stageProgress.Value;
            if (storage.StageProgressList.ContainsKey(progress.StageID))
                storage.StageProgressList[progress.StageID].Init(progress);
			else
			{
                StageStatus stat = new StageStatus(progress);
                storage.StageProgressList.Add(stat.StageID, stat);
			}
		}

        storage.KakaoEventDate = KakaoEventDate;
        storage.DailyEventDate = DailyEventDate;

        storage.DailyEventCount = DailyEventCount;

        // IDs are written back as string keys, matching the StringKeyToIntKey calls in the load
        // callback.
        storage.LastClearedStageID = KeyChain.IntKeyToStringKey(LastClearedStageID);
        storage.LastStageID = KeyChain.IntKeyToStringKey(LastStageID);
        storage.LastEpisodeID = KeyChain.IntKeyToStringKey(LastEpisodeID);

        storage.IsBuyEpisodeTutorial = IsBuyEpisodeTutorial;
        storage.IsGambleTutorial = IsGambleTutorial;

        storage.IsFirstStart = IsFirstStart;

        storage.IsUseRestore = IsUseRestore;
        storage.IsGetFaceBookReward = IsGetFaceBookReward;

        storage.LCRankingAuthID = LCRankingAuthID;
        storage.LCRankingNickName = LCRankingNickname;
		
		// Character.
        for (int index = 0; index < 3; index++) {
            storage.SelectedPlayerCharacterList[index] = -1;
        }

        for (int index = 0; index < m_SelectedPlayerCharacters.Count; index++) {
            storage.SelectedPlayerCharacterList[index] = m_SelectedPlayerCharacters[index];
        }
    }

    /// <summary>
    /// 현재 유저 스테이타스에서 key 에 해당하는 아이템의 게임 아이템을 가져옵니다. 
    /// </summary>
    /// <param name="key">전치 UserStatus.GameItemList.ContainsKey(key) == false 가 나오지 않도록한다. </param>
	public static GameItem GetGameItem(int key)
	{
        // A missing entry is created with zero totals and stored, so later calls return the same
        // object; an unknown profile key returns null and stores nothing.
        GameItem item = null;
        if (GameItemList.TryGetValue(key, out item))
            return item;

        Profile_GameItem profile = ProfileDB.FindGameItemProfile(key);
        if (profile == null)
            return null;
        
        item = new GameItem(profile);
        GameItemList.Add(item.ID, item);
		return item;
	}
	
	public static int GetGameItemCount(int key)
	{
        // Reading a count can add an empty entry to GameItemList as a side effect.
        GameItem item = GetGameItem(key);
        if (item == null)
            return 0;
		return item.Remain;
	}

    public static string GetCharacterListString()
    {
        string result = string.Empty;
        // Always writes three slots separated by '|', and an empty slot stays blank; two selected
        // characters A and B, for example, give "A|B|".
        for (int index = 0; index < 3; index++)
        {
            if (index < SelectedPlayerCharacters.Count)
                result += KeyChain.IntKeyToStringKey(SelectedPlayerCharacters[index]);
            if (index != 2)
                result += "|";
        }
        return result;
    }

    public static string GetCharacterLevelString()
    {
        string result = string.Empty;
        // Each slot holds the remaining count of that character's growth item, or 0 when the slot
        // is empty or the character profile is unknown; for example, "3|1|0".
        for (int index = 0; index < 3; index++)
        {
            if (index < SelectedPlayerCharacters.Count)
            {
                Profile_PC pcProfile = ProfileDB.FindPCProfile(SelectedPlayerCharacters[index]);
                if (pcProfile == null)
                    result += "0";
                else
                    result += GetGameItemCount(pcProfile.GrowthLinkedItemID).ToString();
            }
            else
            {
                result += "0";
            }
            if (index != 2)
                result += "|";
        }
        return result;
    }
}
