/*
 * Tracks gameplay counters and decides when missions built from ProfileDB profiles are cleared.
 * During a game the Add methods accumulate into a per-game record that OnStartGame resets.
 * OnEndGame folds that record into the lifetime record and then runs CheckMissionComplete, which
 * marks statuses cleared, saves through KeyValueManager, and passes cleared, unsynced missions to
 * GameCenterManager. Persistence goes through the two callbacks that Init registers: loading
 * rebuilds the mission maps from stored statuses, and saving writes totals and statuses back. Init
 * must run before most other members, because every container is null until then.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MissionManager
{
    /// <summary>
    /// Lifetime totals across finished games. They are restored on load, written on save, and grown
    /// by OnEndGame.
    /// </summary>
    private static MissionAccumulatedData m_AccumulatedData = null;

    /// <summary>
    /// Counters for the game in progress only. OnStartGame clears them, and they are never written
    /// to storage directly.
    /// </summary>
    private static MissionAccumulatedData m_CurrentGameAccumulatedData = null;

    ///<summary>Mission : 진행상태</summary>
    private static Dictionary<int, MissionStatus> m_MissionStatusList = null;

    /// <summary>
    /// Holds the same Mission objects as m_MissionList, keyed by the platform achievement ID so
    /// that replies arriving in GameCenterManager can find their mission.
    /// </summary>
    private static Dictionary<string, Mission> m_MissionListByGameCenterID = null;
    private static Dictionary<int, Mission> m_MissionList = null;

    /// <summary>
    /// Returns the live dictionary itself, and null before Init. A load replaces it with a new
    /// instance, so a caller holding an older reference keeps seeing the previous missions.
    /// </summary>
    public static Dictionary<int, Mission> MissionList
    {
        get { return m_MissionList; }
    }


    public static Mission FindMissionByGameCenterID(string gamecenterID)
    {
        // Before Init the map is null, so a lookup at that point yields null instead of throwing.
        if (m_MissionListByGameCenterID == null)
            return null;

        Mission buffMission = null;

        if (m_MissionListByGameCenterID.TryGetValue(gamecenterID, out buffMission))
            return buffMission;
        else
            return null;
    }

    public static void Init()
    {
        // Recreates every container, so calling Init again discards loaded data and any counters
        // gathered so far.
        m_AccumulatedData = new MissionAccumulatedData();
        m_CurrentGameAccumulatedData = new MissionAccumulatedData();
        m_MissionStatusList = new Dictionary<int, MissionStatus>();
        m_MissionList = new Dictionary<int, Mission>();
        m_MissionListByGameCenterID = new Dictionary<string, Mission>();

        // KeyValueManager later hands each storage to these callbacks, and both callbacks ignore
        // any storage that is not the mission storage.
        KeyValueManager.RegisterLoadCallback(OnKeyValueLoaded);
        KeyValueManager.RegisterSaveCallback(OnKeyValueSaved);
    }

    /// <param name="number">미션 ID 번호</param>
    /// <param name="progress">진행률(0.0f~1.0f)</param>
    public static void SetMissionProgress(int number, float progress)
    {
    }

    public static void OnStartGame()
    {
        //현재 게임 누적데이터 초기화
        m_CurrentGameAccumulatedData.Clear();
    }
    public static void OnEndGame(
        bool isCleared, float endTime)
    {
        //누적데이터 추가
        m_AccumulatedData += m_CurrentGameAccumulatedData;

        //업적 달성검사
        CheckMissionComplete(MissionCheckSituation.OnStageEnd, isCleared, endTime);
    }

    public static void AddKillCount(int key, int count)
    {
        // A per-key counter starts at the first reported count. For example, AddKillCount(5, 2)
        // then AddKillCount(5, 3) leaves key 5 at 5.
        if (m_CurrentGameAccumulatedData.KillCountList.ContainsKey(key))
        {
            m_CurrentGameAccumulatedData.KillCountList[key] += count;
        }
        else
        {
            m_CurrentGameAccumulatedData.KillCountList.Add(key, count);
        }
    }
    public static void AddSkillUseCount(int key, int count)
    {
        // Skill counters are keyed the same way. CheckObjectiveUseSkill reads them only by
        // TargetID, with no all-keys total.
        if (m_CurrentGameAccumulatedData.SkillUseCountList.ContainsKey(key))
        {
            m_CurrentGameAccumulatedData.SkillUseCountList[key] += count;
        }
        else
        {
            m_CurrentGameAccumulatedData.SkillUseCountList.Add(key, count);
        }
    }
    public static void AddTagUseCount(int count)
    {
        m_CurrentGameAccumulatedData.TotalTagUseCount += count;
    }
    public static void AddAssistUseCount(int count)
    {
        m_CurrentGameAccumulatedData.TotalAssistUseCount += count;
    }
    public static void AddDealtDamage(int amount)
    {
        m_CurrentGameAccumulatedData.TotalDealtDamage += amount;
    }
    public static void AddReceivedDamage(int amount)
    {
        m_CurrentGameAccumulatedData.TotalReceivedDamage += amount;
    }
    public static void AddDeathCount(int count)
    {
        m_CurrentGameAccumulatedData.TotalDeathCount += count;
    }
    public static void AddCollectCount(int key, int count)
    {
        // Collect counters feed both the per-key lookup and the summed totals that
        // CheckMissionComplete computes.
        if (m_CurrentGameAccumulatedData.CollectCountList.ContainsKey(key))
        {
            m_CurrentGameAccumulatedData.CollectCountList[key] += count;
        }
        else
        {
            m_CurrentGameAccumulatedData.CollectCountList.Add(key, count);
        }
    }
    public static void AddSeduceCount(int count)
    {
        m_CurrentGameAccumulatedData.TotalSeduceCount += count;
    }

    public static void OnKeyValueLoaded(IKeyValueStorage rawStorage)
    {
        if (rawStorage == null)
            return;

        // The Type check comes before the cast, so other storage types never reach the
        // MissionStorage cast.
        if (rawStorage.Type != KeyValueType.Mission)
            return;

        //로드
        MissionStorage storage = (MissionStorage)rawStorage;

        // Fills the lifetime totals from the stored record through Duplicate.
        m_AccumulatedData.Duplicate(storage.AccumulatedData);

        // The list is cleared before stored statuses are re-added, so a repeat load replaces the
        // statuses rather than merging them. Statuses whose ID has no profile stay in the list and
        // are written back by the next save.
        m_MissionStatusList.Clear();

        foreach (var keyPair in storage.MissionStatusList)
        {
            m_MissionStatusList.Add(keyPair.Key, keyPair.Value);
        }

        // Missions are rebuilt from scratch on each load: one per entry in
        // ProfileDB.MissionProfile, each paired with its stored status.
        m_MissionList = new Dictionary<int, Mission>();
        m_MissionListByGameCenterID.Clear();

        foreach (var missionProfileKeyPair in ProfileDB.MissionProfile)
        {
            Profile_Mission missionProfile = missionProfileKeyPair.Value;

            MissionStatus status = null;

            //로드한 진행상태 리스트 중 프로필에 맞는것이 있는지 확인
            if (m_MissionStatusList.TryGetValue(missionProfile.ID, out status) == false)
            {
                //진행하지 않은 상태
                status = new MissionStatus(missionProfile.ID, false, false);
                // The new status is also added to the status list, so the next save persists it.
                m_MissionStatusList.Add(status.ID, status);
            }

            Mission mission = new Mission(missionProfile, status);
            m_MissionList.Add(mission.ID, mission);
            // The map by platform ID is cleared above, so a second load refills it. Each profile
            // needs a unique platform ID, or Add throws on duplicate IDs.
            m_MissionListByGameCenterID.Add(mission.Profile.GameCenterID, mission);
        }
    }
    public static void OnKeyValueSaved(IKeyValueStorage rawStorage)
    {
        if (rawStorage == null)
            return;

        if (rawStorage.Type != KeyValueType.Mission)
            return;

        //세이브
        MissionStorage storage = (MissionStorage)rawStorage;
        // Writes the lifetime totals into storage through Duplicate. Per-game counters are not
        // saved, so counts from a game that never reaches OnEndGame are not stored.
        storage.AccumulatedData.Duplicate(m_AccumulatedData);

        // Cleared first so the storage ends up holding exactly the current entries, with nothing
        // left over from an earlier save.
        storage.MissionStatusList.Clear();
        foreach (var keyPair in m_MissionStatusList)
        {
            storage.MissionStatusList.Add(keyPair.Key, keyPair.Value);
        }
    }

    /// <summary>
    /// 업적달성 체크(클리어 여부, 적 킬 수, 몇 분 안에 클리어 했는지, 특정 스테이지 클리어 등)
    /// </summary>
    public static void CheckMissionComplete(MissionCheckSituation situation, bool isCleared = false,
        float endTime = 0f)
    {
        // Counts missions that become cleared during this call. Only this count decides whether
        // achievements are pushed afterwards.
        int newCompleteCount = 0;

        //pc 킬 수 검사
        int totalKillCount = 0;
        // These sums are computed once, before the mission loop, and shared by every Kill and
        // Collect objective whose TargetID is -1. For example, kill counts {3: 4, 8: 6} give a
        // total of 10.
        foreach (var killCount in m_AccumulatedData.KillCountList.Values)
        {
            totalKillCount += killCount;
        }

        int currentGameKillCount = 0;
        foreach (var killCount in m_CurrentGameAccumulatedData.KillCountList.Values)
        {
            currentGameKillCount += killCount;
        }

        int totalCollectCount = 0;
        foreach (var collectCount in m_AccumulatedData.CollectCountList.Values)
        {
            totalCollectCount += collectCount;
        }

        int currentGameCollectCount = 0;
        foreach (var collectCount in m_CurrentGameAccumulatedData.CollectCountList.Values)
        {
            currentGameCollectCount += collectCount;
        }

        //각 업적
        foreach (var missionKeyPair in m_MissionList)
        {
            Mission mission = missionKeyPair.Value;

            // Missions without a status are skipped. After a load, every profile mission has one.
            if (mission.Status == null) continue;

            // Cleared missions are never evaluated again, so IsCleared only ever changes from
            // false to true here.
            if (mission.Status.IsCleared == true)
                continue;

            //업적 목표 중 조건을 만족한 갯수
            int achievedObjectiveCount = 0;

            //달성조건이 이 타이밍일때만 검사
            if (mission.Profile.CheckOn[(int)situation] == false)
                continue;

            // Only missions whose CheckOn entry for this situation's integer value is true reach
            // this loop. Objectives are tested in list order. A passing objective adds to the
            // count, and a failing objective marked necessary ends the mission's check.
            for (int objectiveIndex = 0;
                objectiveIndex < mission.Profile.Objectives.Count;
                objectiveIndex++)
            {
                Profile_MissionObjective objective = mission.Profile.Objectives[objectiveIndex];
                bool isAchieved = false;

                // The switch uses the integer value of the type. An objective type missing from
                // these cases leaves isAchieved false, which counts as a failed objective.
                switch ((int)objective.ObjectiveType)
                {
                    case (int)MissionObjectiveType.StageClear:
                        {
                            isAchieved = CheckObjectiveStageClear(objective, isCleared);
                        } break;
                    case (int)MissionObjectiveType.PerfectClear:
                        {
                            isAchieved = CheckObjectivePerfectClear(objective);
                        } break;
                    case (int)MissionObjectiveType.Kill:
                        {
                            isAchieved = CheckObjectiveKill(objective,
                                currentGameKillCount, totalKillCount);
                        } break;
                    case (int)MissionObjectiveType.GetGameItem:
                        {
                            isAchieved = CheckObjectiveGetGameItem(objective);
                        } break;
                    case (int)MissionObjectiveType.UseAssist:
                        {
                            isAchieved = CheckObjectiveUseAssist(objective);
                        } break;
                    case (int)MissionObjectiveType.UseTag:
                        {
                            isAchieved = CheckObjectiveUseTag(objective);
                        } break;
                    case (int)MissionObjectiveType.WatchCredit:
                        {
                            isAchieved = CheckObjectiveWatchCredit(objective);
                        } break;
                    case (int)MissionObjectiveType.TeamContain:
                        {
                            isAchieved = CheckObjectiveTeamContain(objective);
                        } break;
                    case (int)MissionObjectiveType.Collect:
                        {
                            isAchieved = CheckObjectiveCollect(objective,
                                currentGameCollectCount, totalCollectCount);
                        } break;
                    case (int)MissionObjectiveType.Seduce:
                        {
                            isAchieved = CheckObjectiveSeduce(objective);
                        } break;
                    case (int)MissionObjectiveType.PlayLength:
                        {
                            isAchieved = CheckObjectivePlayLength(objective, endTime);
                        } break;
                    case (int)MissionObjectiveType.MemberCount:
                        {
                            isAchieved = CheckObjectiveMemberCount(objective);
                        } break;
                    case (int)MissionObjectiveType.UseSkill:
                        {
                            isAchieved = CheckObjectiveUseSkill(objective);
                        } break;
                }

                if (isAchieved)
                {
                    achievedObjectiveCount++;

                }
                else
                {
                    //하나 검사 실패시
                    //필수인자인 경우
                    if (mission.Profile.IsNecessaryObjectives[objectiveIndex])
                    {
                        //더이상 검사하지 않고 업적달성에 실패
                        achievedObjectiveCount = 0;
                        // A necessary failure zeroes the count even after earlier successes.
                        // Objectives [pass, pass, necessary fail] end at 0, and the mission stays
                        // uncleared.
                        break;
                    }
                }
            }

            // && binds tighter than ||, so a nonzero ObjectiveCountToComplete needs at least that
            // many passing objectives, while zero needs all of them to pass. With three objectives
            // and a target of 2, any two passing objectives clear the mission; with a target of 0,
            // all three must pass. A mission with no objectives and a target of 0 clears on its
            // first check.
            if (mission.Profile.ObjectiveCountToComplete != 0
                && achievedObjectiveCount >= mission.Profile.ObjectiveCountToComplete
                || mission.Profile.ObjectiveCountToComplete == 0
                && achievedObjectiveCount >= mission.Profile.Objectives.Count)
            {
                //모든 업적조건 완료
                mission.Status.IsCleared = true;
                newCompleteCount++;
            }
        }

        // Saves on every call, whether or not any mission changed.
        KeyValueManager.Save();

        // Sync runs only when this call cleared something. Earlier unsynced clears wait for such a
        // call or for an authentication reply.
        if (newCompleteCount > 0)
            CheckGameCenterSync();
    }

    public static void CheckGameCenterSync()
    {
        // Every cleared mission not yet confirmed as synced is submitted with progress 100 each
        // time this runs. The synced flag is set only when OnAchievementsSubmit receives a success
        // reply, so repeated calls before that reply submit the same mission again.
        foreach (var missionKeyPair in m_MissionList)
        {
            Mission buffMission = missionKeyPair.Value;
            if (buffMission.Status != null)
            {
                if (buffMission.Status.IsCleared && !buffMission.Status.IsGameCenterSynced)
                {
                    GameCenterManager.SubmitAchievement(
                        buffMission.Profile.GameCenterID, 100f);
                }
            }
        }
    }

    /// <summary>operator를 기준으로 value와 amount를 비교</summary>
    public static bool CheckNumerical(int value, Profile_MissionObjective objective)
    {
        // value is the left operand and Amount the right. With Amount 10 and GreaterThanOrEqual, a
        // value of 10 or 12 passes and 9 fails. None and any unlisted operator give false.
        switch (objective.OperatorType)
        {
            case MissionOperatorType.None:
                return false;
            case MissionOperatorType.GreaterThanOrEqual:
                return value >= objective.Amount;
            case MissionOperatorType.GreaterThan:
                return value > objective.Amount;
            case MissionOperatorType.Equal:
                return value == objective.Amount;
            case MissionOperatorType.LesserThan:
                return value < objective.Amount;
            case MissionOperatorType.LesserThanOrEqual:
                return value <= objective.Amount;
            case MissionOperatorType.NotEqual:
                return value != objective.Amount;
        }

        return false;
    }

    /// <summary>스테이지 클리어 검사</summary>
    private static bool CheckObjectiveStageClear(Profile_MissionObjective objective, bool isCleared)
    {
        const bool CLEARED_ON_DEFAULT = true;

        switch (objective.CheckType)
        {
            case MissionCheckType.Accumulate:
                {
                    // Accumulate compares the stage's stored ClearCount through the operator and
                    // Amount. A stage with no status fails.
                    StageStatus status = UserStatus.GetStageStatus(objective.TargetID);

                    if (status == null)
                        return false;

                    return CheckNumerical(status.ClearCount, objective);
                }

            case MissionCheckType.InGame:
                {
                    // TargetID -1 accepts any cleared current stage, judged by
                    // GlobalVariables.StageID, as long as its category is not Narrative. A missing
                    // stage profile fails.
                    if (objective.TargetID == -1)
                    {
                        Profile_Stage stageProfile = ProfileDB.FindStageProfile
                            (GlobalVariables.StageID);

                        if (stageProfile == null)
                            return false;

                        if (stageProfile.Category == StageCategory.Narrative)
                            return false;

                        return isCleared;
                    }
                    else
                    {
                        // A specific target must be the current stage, and the game must have been
                        // cleared, since CLEARED_ON_DEFAULT is true.
                        return GlobalVariables.StageID == objective.TargetID
                            && isCleared == CLEARED_ON_DEFAULT;
                    }
                }

            default: return false;
        }
    }
    private static bool CheckObjectiveKill(Profile_MissionObjective objective,
        int currentGameKillCount, int totalKillCount)
    {
        int value = 0;

        switch (objective.CheckType)
        {
            case MissionCheckType.Accumulate:
                {
                    // TargetID -1 uses the sum across all kill keys. Any other TargetID reads that
                    // one key, and TryGetValue leaves value at 0 when the key was never reported.
                    if (objective.TargetID == -1)
                    {
                        value = totalKillCount;
                    }
                    else
                    {
                        m_AccumulatedData.KillCountList.TryGetValue(
                            objective.TargetID, out value);
                    }
                }
                break;

            case MissionCheckType.InGame:
                {
                    if (objective.TargetID == -1)
                    {
                        value = currentGameKillCount;
                    }
                    else
                    {
                        m_CurrentGameAccumulatedData.KillCountList.TryGetValue(
                            objective.TargetID, out value);
                    }
                }
                break;
        }

        // Any CheckType other than the two handled reaches this comparison with value 0.
        return CheckNumerical(value, objective);
    }
    private static bool CheckObjectiveGetGameItem(Profile_MissionObjective objective)
    {
        int value = 0;

        switch (objective.CheckType)
        {
            case MissionCheckType.Accumulate:
                {
                    // The count comes from UserStatus item holdings. InGame and any other check
                    // type return false.
                    value = UserStatus.GetGameItemCount(objective.TargetID);
                }
                return CheckNumerical(value, objective);
        }

        return false;
    }
    private static bool CheckObjectiveUseAssist(Profile_MissionObjective objective)
    {
        int value = 0;

        switch (objective.CheckType)
        {
            case MissionCheckType.Accumulate:
                {
                    // Lifetime totals; at stage end these already include the current game.
                    value = m_AccumulatedData.TotalAssistUseCount;
                }
                break;

            case MissionCheckType.InGame:
                {
                    value = m_CurrentGameAccumulatedData.TotalAssistUseCount;
                }
                break;
        }

        return CheckNumerical(value, objective);
    }
    private static bool CheckObjectiveUseTag(Profile_MissionObjective objective)
    {
        int value = 0;

        switch (objective.CheckType)
        {
            case MissionCheckType.Accumulate:
                {
                    // Lifetime tag count; InGame reads only the current game's count.
                    value = m_AccumulatedData.TotalTagUseCount;
                }
                break;

            case MissionCheckType.InGame:
                {
                    value = m_CurrentGameAccumulatedData.TotalTagUseCount;
                }
                break;
        }

        return CheckNumerical(value, objective);
    }
    private static bool CheckObjectiveWatchCredit(Profile_MissionObjective objective)
    {
        switch (objective.CheckType)
        {
            case MissionCheckType.InGame:
                {
                    // Only InGame is checked, and the compared value is
                    // GlobalVariables.CrushedDeveloperCount.
                    return CheckNumerical(GlobalVariables.CrushedDeveloperCount, objective);
                }
        }

        return false;
    }
    private static bool CheckObjectiveTeamContain(Profile_MissionObjective objective)
    {
        // Amount acts as a flag: 1 means the team must contain the target, and any other value
        // means it must not. For example, Amount 0 with OBJECTIVE_Female and a team with no female
        // character gives isCorrect false, which equals isContain false, so the objective passes.
        bool isContain = (objective.Amount == 1) ? true : false;

        bool isCorrect = false;

        switch (objective.CheckType)
        {
            case MissionCheckType.InGame:
                {
                    //팀 캐릭터 프로퍼티 가져오기
                    List<Profile_PC> charactersProperty = new List<Profile_PC>();

                    // A slot with no matching profile, such as an empty slot, is left out of this
                    // list.
                    foreach (int pcProfile in UserStatus.SelectedPlayerCharacters)
                    {
                        Profile_PC pcProperty = ProfileDB.FindPCProfile(pcProfile);
                        if (pcProperty != null)
                            charactersProperty.Add(pcProperty);
                    }

                    //팀 조건 : @~ 캐릭터가 포함되어있는가
                    //@남성,여성,원거리,근접캐릭의 존재 여부 검사

                    //남성
                    if (objective.TargetID == KeyChain.OBJECTIVE_Male)
                    {
                        foreach (var property in charactersProperty)
                        {
                            //남성 발견시 break;
                            if (property.Gender == ObjectGender.Male)
                            {
                                isCorrect = true;
                                break;
                            }
                        }
                    }

                    //여성
                    else if (objective.TargetID == KeyChain.OBJECTIVE_Female)
                    {
                        foreach (var property in charactersProperty)
                        {
                            //여성 발견시 break;
                            if (property.Gender == ObjectGender.Female)
                            {
                                isCorrect = true;
                                break;
                            }
                        }
                    }

                    //원거리
                    else if (objective.TargetID == KeyChain.OBJECTIVE_Range)
                    {
                        foreach (var property in charactersProperty)
                        {
                            //원거리 발견시 break;
                            if (property.IsMelee == false)
                            {
                                isCorrect = true;
                                break;
                            }
                        }
                    }

                    //근접
                    else if (objective.TargetID == KeyChain.OBJECTIVE_Melee)
                    {
                        foreach (var property in charactersProperty)
                        {
                            //근접 발견시 break;
                            if (property.IsMelee == true)
                            {
                                isCorrect = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // A TargetID that matches none of the KeyChain categories is treated as a
                        // character ID and looked up directly in the selected slots.
                        isCorrect = UserStatus.SelectedPlayerCharacters.Contains(objective.TargetID);
                    }

                    //amount에 의존하여 contain하지 않고 contain 포함여부 체크...
                    return isCorrect == isContain;
                }
        }

        return false;
    }
    private static bool CheckObjectiveCollect(Profile_MissionObjective objective,
        int currentGameCollectCount, int totalCollectCount)
    {
        int value = 0;

        switch (objective.CheckType)
        {
            case MissionCheckType.Accumulate:
                {
                    // Same shape as CheckObjectiveKill but reads the collect counters. An
                    // unreported key counts as 0.
                    if (objective.TargetID == -1)
                    {
                        value = totalCollectCount;
                    }
                    else
                    {
                        m_AccumulatedData.CollectCountList.TryGetValue(
                            objective.TargetID, out value);
                    }
                }
                break;

            case MissionCheckType.InGame:
                {
                    if (objective.TargetID == -1)
                    {
                        value = currentGameCollectCount;
                    }
                    else
                    {
                        m_CurrentGameAccumulatedData.CollectCountList.TryGetValue(
                            objective.TargetID, out value);
                    }
                }
                break;
        }

        return CheckNumerical(value, objective);
    }
    private static bool CheckObjectiveSeduce(Profile_MissionObjective objective)
    {
        int value = 0;

        switch (objective.CheckType)
        {
            case MissionCheckType.Accumulate:
                {
                    // Lifetime seduce total; InGame uses the current game's total.
                    value = m_AccumulatedData.TotalSeduceCount;
                }
                break;

            case MissionCheckType.InGame:
                {
                    value = m_CurrentGameAccumulatedData.TotalSeduceCount;
                }
                break;
        }

        return CheckNumerical(value, objective);
    }

    private static bool CheckObjectivePlayLength(Profile_MissionObjective objective,
        float endTime)
    {
        //onstagestart일때
        if (endTime == 0)
            return false;

        switch (objective.CheckType)
        {
            case MissionCheckType.InGame:
                {
                    // The cast truncates toward zero, so an endTime of 59.9 compares as 59. Only
                    // InGame is supported.
                    return CheckNumerical((int)endTime, objective);
                }
        }

        return false;
    }

    private static bool CheckObjectiveMemberCount(Profile_MissionObjective objective)
    {
        switch (objective.CheckType)
        {
            case MissionCheckType.InGame:
                {
                    // Slots holding -1 are not counted. Selected characters [3, -1, 7] give a
                    // count of 2.
                    int value = 0;

                    foreach (int charID in UserStatus.SelectedPlayerCharacters)
                    {
                        if (charID != -1)
                        {
                            value++;
                        }
                    }

                    return CheckNumerical(value, objective);
                }
        }

        return false;
    }

    /// <summary>플레이 중 스킬 사용 횟수</summary>
    private static bool CheckObjectiveUseSkill(Profile_MissionObjective objective)
    {
        int value = 0;

        switch (objective.CheckType)
        {
            case MissionCheckType.Accumulate:
                {
                    // Lookup is only by TargetID, with no -1 total branch, so a TargetID of -1
                    // looks up key -1 like any other skill key.
                    m_AccumulatedData.SkillUseCountList.TryGetValue(objective.TargetID, out value);
                }
                break;

            case MissionCheckType.InGame:
                {
                    m_CurrentGameAccumulatedData.SkillUseCountList.TryGetValue(objective.TargetID, out value);
                }
                break;
        }

        return CheckNumerical(value, objective);
    }

    /// <summary> 에피소드 Perfect 클리어 </summary>
    private static bool CheckObjectivePerfectClear(Profile_MissionObjective objective)
    {
        int value = 0;

        switch (objective.CheckType)
        {
            case MissionCheckType.Accumulate:
                {
                    // Only Accumulate counts stages. InGame leaves value at 0.
                    Profile_Episode episodeProfile =
                        ProfileDB.FindEpisodeProfile(objective.TargetID);
                    foreach (var stageRow in episodeProfile.StageGrid)
                    {
                        foreach (var stageProfile in stageRow)
                        {
                            if (stageProfile == null) continue;

                            var stageStatus = UserStatus.GetStageStatus(stageProfile.ID);
                            // Counts stages in the episode's grid whose HighRating is exactly 100.
                            // Null cells and stages without a status add nothing. With 3 such
                            // stages, Amount 3 and GreaterThanOrEqual, the objective passes.
                            if (stageStatus != null && stageStatus.HighRating == 100)
                            {
                                value++;
                            }
                        }
                    }
                }
                break;
        }

        return CheckNumerical(value, objective);
    }
}
