/*
 * Runs one battle stage as a tick-driven state machine: LogicUpdate performs one step of the
 * current StageState and then tests the stage's victory conditions. Awake loads the stage data and
 * profile for GlobalVariables.StageID and fills two handler tables. Init starts CoRoutine_Init,
 * which loads backgrounds, zones, objects and player characters, and StartGame then moves the
 * stage to Breifing. PreWave, Wave, Flee and PostWave walk m_Data.WaveDatas, spawning enemies from
 * zones and calling wave handlers by index; many handlers set m_CurrentWaveIndex to -1 so that
 * PostWave's increment replays wave 0. Once a result is decided, Waiting counts down (offering a
 * revive on defeat) and Result shows the result UI, with score, rating, drops and currency built
 * from counters these methods share.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// LogicUpdate is the per-tick entry point, and all timers below advance by
/// GameConstants.FixedTimeStep per call rather than by frame time, except the spawn throttles,
/// which use m_LastSpawnTime.
/// </summary>
public class GameManager : MessageHandler, ILogicalObject
{
    /// <summary>
    /// A normal run goes Init, Breifing, PreWave, then Wave (or Flee), then PostWave and back to
    /// PreWave for each wave, then Waiting, Result and finally Count. Count is terminal:
    /// LogicUpdate returns before the victory check in that state.
    /// </summary>
    public enum StageState
    {
        Init,           
        Breifing,
        PreWave,
        Wave,
        Flee,
        PostWave,
        Waiting,
        Result,
        Count
    }

    /// <summary>
    /// Result fills this from m_Result. Count means no reason, and CheckKeyStageLog logs nothing
    /// for it.
    /// </summary>
    public enum KeyStageLogResult
    {
        Restart,
        Quit,
        Defeat,
        Victory,
        Finish,
        Count
    }

    ObjectManager m_ObjectManager;
    CameraManager m_CameraManager;
    GUIManager m_GUIManager;
    InputManager m_InputManager;

    Profile_Stage m_Profile = null;
    Data_Stage m_Data = null;
    StageState m_State = StageState.Init;
    /// <summary>
    /// Records the state that was active when a victory condition fired, so Revive can resume
    /// exactly there. It stays Count until the first condition fires.
    /// </summary>
    StageState  m_ReviveState = StageState.Count ;

    /// <summary>
    /// StageResult.Count means no result yet. CheckVictoryConditions only evaluates while it is
    /// Count, and Revive resets it to Count.
    /// </summary>
    StageResult m_Result = StageResult.Count;
    StageCountType m_CountType;

    ReviveGUIListener m_ReviveUI;

    GameObject m_Stage;
    GameObject m_FarPlane;
    GameObject m_PlayablePlane;
    GameObject m_result;

    /// <summary>
    /// Rebuilt for each CheckDrop call and filled, possibly through recursion into child tables, by
    /// CalcDropItem.
    /// </summary>
    List<DropInfo> m_DropIdList;
    public AudioSource m_BGM;
    bool m_ShowTimer = true;
    /// <summary>
    /// Index into m_Data.WaveDatas. Handlers may set it to -1 or decrement it, because PostWave
    /// adds one before the next PreWave reads it.
    /// </summary>
    int m_CurrentWaveIndex;
    Data_Wave m_CurrentWave;
    int m_CurrentSpawnIndex;
    /// <summary>
    /// Seconds since the current wave began. Unlike m_WaveSpawnTime, boss rewinds never reset it,
    /// so flee and expiry checks keep counting across spawn-schedule restarts.
    /// </summary>
    float m_WaveTime;
    /// <summary>
    /// Clock compared against SpawnLeastSpawnTime. CheckBossWaveRewind and the test handler reset
    /// it to replay the spawn schedule.
    /// </summary>
    float m_WaveSpawnTime;

    int m_Score;
    int m_StarRating;
    int m_FleeCount;
    int m_KillCount;
    int m_PCDeathCount;
    int m_UFOCount;
    int m_WaveCount;
    int m_EarnedMoney;
    int m_EarnedCrystal;

    /// <summary>
    /// Set once at the end of CoRoutine_Init from the player characters' prices. Revive spends it.
    /// </summary>
    int m_ReviveCostCrystal;

    public int ReviveCostCrystal { get { return m_ReviveCostCrystal; } } 

    Dictionary<int, Zone> m_Zones = new Dictionary<int, Zone>();
    /// <summary>
    /// Set inside CoRoutine_Init before its first yield, so the Init state, which runs every tick,
    /// starts the coroutine only once.
    /// </summary>
    bool m_IsInitializeBegan = false;
    /// <summary>
    /// Set as the last step of CoRoutine_Init. StartGame does nothing until it is true.
    /// </summary>
    bool m_IsInitializeEnd = false;
    /// <summary>
    /// Ensures the timer handler fires at most once per wave. PreWave clears it.
    /// </summary>
    bool m_TimerHanderlExecuted = false;
    /// <summary>
    /// Accumulates bonus seconds in PostWave. ProcessEndGame overwrites it with elapsed seconds for
    /// the Victory_SavedTime result type.
    /// </summary>
    float m_SavedTime=0f;       //남은시간
    float m_WaitingTime;        //대기시간
    float m_ReviveWaitingTime; //부활, 연출등에 쓰일 대기 시간
    /// <summary>
    /// Elapsed seconds of logical time when the result was decided. ProcessEndGame only fills it
    /// when it is still 0.
    /// </summary>
    float m_ResultTime = 0; //Victory시간,현재 시간으로 결과 처리

    public GUIManager GetGUIManager
    {
        get
        {
            return m_GUIManager;
        }
    }

    public InputManager InputManager
    {
        get { return this.m_InputManager; }
        set { this.m_InputManager = value; }
    }

    public int WaveCount
    {
        get { return m_WaveCount; }
        set { m_WaveCount = value; }
    }

    public int PCDeathCount
    {
        get { return m_PCDeathCount; }
        set { m_PCDeathCount = value; }
    }

    public int FleeCount
    {
        get { return m_FleeCount; }
        set { m_FleeCount = value; }
    }

    public int UFOCount
    {
        get { return m_UFOCount; }
        set { m_UFOCount = value; }
    }



    public StageCountType CountType
    {
        get { return m_CountType; }
    }

    public Data_Stage Data
    {
        get { return m_Data; }
    }

    public int Score
    {
        get { return m_Score; }
    }

    public int StarRating
    {
        get { return m_StarRating; }
    }

    public int Money
    {
        get { return m_EarnedMoney; }
    }

    public int Crystal
    {
        get { return m_EarnedCrystal; }
    }

    public int KillCount
    {
        get { return m_KillCount; }
        set { m_KillCount = value; }
    }

    public float WaveTime
    {
        get { return m_WaveTime; }
    }

    public Data_Wave CurrentWave
    {
        get { return m_CurrentWave; }
    }

    public GameObject Stage
    {
        set { this.m_Stage = value; }
    }

    /// <summary>
    /// Turns true as soon as StartGame leaves Init, not when CoRoutine_Init finishes.
    /// </summary>
    public bool IsInitialized
    {
        get { return (m_State != StageState.Init); }
    }

    public bool ShowTimer
    {
        get { return this.m_ShowTimer; }
    }

    public int WaveIndex
    {
        get { return this.m_CurrentWaveIndex; }
    }

    public int SpawnIndex
    {
        get { return this.m_CurrentSpawnIndex; }
    }

    /// <summary>
    /// Waiting counts as ended, so SetScoreFromEnemy stops adding points during the revive
    /// countdown as well as after it.
    /// </summary>
    public bool IsGameEnd
    {
        get
        {
            if (m_State == StageState.Waiting || m_State == StageState.Result || m_State == StageState.Count)
                return true;
            return false;
        }
    }

    public float EndTime
    {
        get { return this.m_ResultTime; }
        set { this.m_ResultTime = value; }
    }

    public float SavedTime
    {
        get { return this.m_SavedTime; }
        set { this.m_SavedTime = value; }
    }

    public Profile_Stage profile
    {
        get { return this.m_Profile; }
    }
 
    List<LogicalVector2> m_ListHowToMovePositions = new List<LogicalVector2>();
    UITutorialManager m_TutorialManager;


    /// <summary>
    /// Gathers the shared managers from TriggerManager and loads this stage's data and profile.
    /// Both handler tables are built here so that no handler lookup can happen before they exist.
    /// InitWaveHandler also zeroes the shared handler counters.
    /// </summary>
    void Awake()
    {
        m_ObjectManager = TriggerManager.ObjectManagerInstance;
        m_CameraManager = TriggerManager.CameraManagerInstance;
        m_GUIManager = TriggerManager.GUIManagerInstance;
        m_InputManager = TriggerManager.InputManagerInstance;
        m_Data = DataDB.FindStageData(GlobalVariables.StageID);
        m_Profile = ProfileDB.FindStageProfile(GlobalVariables.StageID);
        InitWaveHandler();
        InitStageHandler();
        m_CurrentWaveIndex = 0;
    }


    /// <summary>
    /// Performs exactly one state step per tick. Any state change a step makes is seen by
    /// CheckVictoryConditions in the same tick, except in Count, which returns first.
    /// </summary>
    public void LogicUpdate()
    {
        switch (m_State)
        {
            case StageState.Init:
                Init();
                break;
            case StageState.Breifing:
                Breifing();
                break;
            case StageState.PreWave:
                PreWave();
                break;
            case StageState.Wave:
                Wave();
                break;
            case StageState.Flee:
                Flee();
                break;
            case StageState.PostWave:
                PostWave();
                break;
            case StageState.Waiting:
                Waiting();
                break;
            case StageState.Result:
                Result();
                break;
            case StageState.Count:
                return;
        }
        CheckVictoryConditions();
    }

    /// <summary>
    /// Moves the far plane horizontally against the camera for parallax. For example, with a 2048
    /// texture, a screen width of 1024 and a scroll ratio of 0.5, totalMoveSpace is 0 and
    /// backgroundLength is 1, so the plane's x is simply minus the camera position. When texture
    /// and screen widths are equal nothing moves, which also keeps backgroundLength from dividing
    /// by zero.
    /// </summary>
    public void UpdateBackground()
    {
        if (m_FarPlane != null)
        {
            float backgroundTextureSize = GlobalVariables.BackgroundTextureSize;
            float scrollRatio = VisualConstants.FarPlaneScrollSpeedRatio;

            if (backgroundTextureSize != VisualConstants.ScreenSize.x)
            {
                float totalMoveSpace = backgroundTextureSize * scrollRatio - VisualConstants.ScreenSize.x;
                float backgroundLength = backgroundTextureSize * (1 - scrollRatio) / (backgroundTextureSize - VisualConstants.ScreenSize.x);
                float localXPosition = totalMoveSpace * 0.5f - backgroundLength * CameraManager.CurrentPosition;

                Vector3 a = m_FarPlane.transform.localPosition;
                a.x = localXPosition;
                m_FarPlane.transform.localPosition = a;
            }
        }
    }


    /// <summary>
    /// Does nothing during Init or once a result is set. Conditions are tested in the dictionary's
    /// enumeration order, and the first one that holds decides the result and stops the loop.
    /// </summary>
    public void CheckVictoryConditions()
    {
        if (m_State == StageState.Init || m_Result != StageResult.Count)
            return;

        Data_StageVictoryCondition victoriousCondition = null;

        foreach (KeyValuePair<int, Data_StageVictoryCondition> pair in m_Data.VictoryConditions)
        {
            Data_StageVictoryCondition condition = pair.Value;

            switch (condition.VictoryCondition)
            {
                case StageVictoryCondition.FinalWaveCleared:
                    {
                        // Holds once PreWave has moved past the last wave, that is when the index
                        // equals the wave count.
                        if (m_CurrentWaveIndex >= m_Data.WaveDatas.Count)
                        {
                            victoriousCondition = condition;
                        }
                    }
                    break;
                case StageVictoryCondition.Eliminated:
                    {
                        // Holds when no player character is alive, including when PCList is empty.
                        List<LogicComponent> allPCList = m_ObjectManager.PCList;

                        int aliveCount = 0;
                        foreach (LogicComponent pc in allPCList)
                        {
                            if (pc.IsAlive)
                            {
                                aliveCount++;
                            }
                        }

                        if (aliveCount == 0)
                        {
                            victoriousCondition = condition;
                        }
                    }
                    break;
                // Counts objects whose data ID equals condition.Something. With CountValue 1 this
                // holds as soon as no such object remains, and also if none ever existed.
                case StageVictoryCondition.ObjectCountLessThan:     //object ID와 count 조건
                    {
                        List<LogicComponent> allSpawendObjectList = m_ObjectManager.ObjectList;
                        int findtCount = 0;

                        foreach (LogicComponent analyzedLC in allSpawendObjectList)
                        {
                            if (analyzedLC.Data.ID == condition.Something)
                            {
                                findtCount++;
                            }
                        }

                        if (findtCount < condition.CountValue)
                        {
                            victoriousCondition = condition;
                        }
                    }
                    break;
                case StageVictoryCondition.ValueReached:
                    {
                        // Two sub-cases share this type: an alive-enemy count reaching CountValue,
                        // or the kill count reaching it. Both also make the Player_Enemy at
                        // PlayerList index 2 flee.
                        if (condition.Something == KeyChain.Something_EnemyCount)
                        {
                            List<LogicComponent> allSpawnedEnemyList = m_ObjectManager.EnemyList;
                            int aliveCount = 0;

                            foreach (LogicComponent lc in allSpawnedEnemyList)
                            {
                                if (lc.IsAlive)
                                {
                                    aliveCount++;
                                }
                            }

                            if (condition.CountValue <= aliveCount)
                            {
                                victoriousCondition = condition;
                                Player_Enemy enemy = m_ObjectManager.PlayerList[2] as Player_Enemy;
                                enemy.SetFlee();
                            }
                        }
                        else if (condition.Something == KeyChain.Something_Kill)
                        {
                            if ( condition.CountValue <= m_KillCount)
                            {
                                victoriousCondition = condition;
                                Player_Enemy enemy = m_ObjectManager.PlayerList[2] as Player_Enemy;
                                enemy.SetFlee();
                            }
                        }
                    }
                    break;
            }

            if (victoriousCondition != null)
            {
                // Saving the current state lets Revive resume it, since the result path forces
                // Waiting.
                m_ReviveState = m_State;
                m_State = StageState.Waiting;
                if (victoriousCondition.Result == StageResult.Victory)
                {
                    // Victory and other results skip the revive delay. Defeat waits 2 seconds
                    // first, which Waiting consumes before the revive UI appears.
                    m_WaitingTime = StageConstants.VictoryResultWaitingTime;
                    m_ReviveWaitingTime = 0;
                }
                else
                {
                    if (victoriousCondition.Result == StageResult.Defeat)
                    {
                        m_WaitingTime = StageConstants.DefeatResultWaitingTime;
                        m_ReviveWaitingTime = 2f;
                    }
                    else
                    {
                        m_WaitingTime = StageConstants.OtherResultWaitingTime;
                        m_ReviveWaitingTime = 0;
                    }
                }
                m_Result = victoriousCondition.Result;
                // Converts the tick count into seconds of battle time. For example, 1800 ticks at
                // a 0.05 step and a time scale of 1 gives 90 seconds.
                m_ResultTime = TriggerManager.TickCount * GameConstants.FixedTimeStep / GlobalVariables.BattleTimeScale;
                ProcessEndGame();
                break;
            }
        }
    }

    /// <summary>
    /// Called every tick while the state is Init, so the counters are reset repeatedly until
    /// StartGame moves on. The coroutine is started only on the first call.
    /// </summary>
    public void Init()
    {
        m_Score = 0;
        m_KillCount = 0;
        m_EarnedMoney = 0;
        m_EarnedCrystal = 0;
        m_Result = StageResult.Count;
        
        if (!m_IsInitializeBegan)
        {
            StartCoroutine(CoRoutine_Init());
        }
    }

    /// <summary>
    /// Holds Breifing for a single tick before the first PreWave.
    /// </summary>
    public void Breifing()
    {
        m_State = StageState.PreWave;
    }

    /// <summary>
    /// Past the last wave, or on a null wave entry, it jumps straight to Result. The
    /// CheckVictoryConditions call in the same tick can still switch the state to Waiting if a
    /// FinalWaveCleared condition is configured.
    /// </summary>
    public void PreWave()
    {
        if (m_CurrentWaveIndex >= m_Data.WaveDatas.Count)
        {
            m_State = StageState.Result;
            return;
        }

        m_CurrentWave = m_Data.WaveDatas[m_CurrentWaveIndex];
        if (m_CurrentWave == null)
        {
            m_State = StageState.Result;
            return;
        }

        // Resets the per-wave clocks and spawn cursor before the pre-wave handler runs, so a
        // handler that changes them takes effect.
        m_State = StageState.Wave;
        m_CurrentSpawnIndex = 0;
        m_WaveTime = 0;
        m_WaveSpawnTime = 0;
        m_ShowTimer = true;
        m_TimerHanderlExecuted = false;
        
        if (m_CurrentWave.PreWaveHandler != null)
        {
            ExecuteWaveHandler(m_CurrentWave.PreWaveHandler.HandlerType);
        }
        Send(new MessageWaveStart(m_CurrentWaveIndex, m_CurrentWave));
    }

    /// <summary>
    /// Runs every tick of a wave: the flee check first, then the clocks, then at most one spawn
    /// entry, then the wave handler and the one-shot timer handler. The early returns skip both
    /// handlers for that tick.
    /// </summary>
    public void Wave()
    {
        // Flee waves leave through Flee once FleeTime has passed, unless they are also boss waves.
        if (m_CurrentWave.IsFleeWave &&
            m_CurrentWave.FleeTime < m_WaveTime &&
            !m_CurrentWave.IsBossWave)
        {
            Player_Enemy enemy = m_ObjectManager.PlayerList[2] as Player_Enemy;
            enemy.SetFlee();
            m_State = StageState.Flee;
            Send(new MessageWaveFlee(m_CurrentWaveIndex, m_CurrentWave));
            return;
        }
       if (m_CurrentWave.IsBossWave)
            {
                // Called on every tick of a boss wave. ChangeBGM only updates the loop flag once
                // the boss clip is already playing.
                ChangeBGM("bgm_boss", true);
            }
        m_WaveTime += GameConstants.FixedTimeStep;
        m_WaveSpawnTime += GameConstants.FixedTimeStep;
        // A spawn entry is released when its scheduled time has come or when the field has no
        // enemies. For example, with times [0, 5, 12], the second entry appears at 5 s, or earlier
        // if all enemies die before then. When the schedule is used up and no enemies remain, the
        // wave ends.
        if (m_ObjectManager.EnemyList.Count == 0 ||
            (m_CurrentSpawnIndex < m_CurrentWave.SpawnDatas.Count &&
             m_CurrentWave.SpawnLeastSpawnTime[m_CurrentSpawnIndex] <= m_WaveSpawnTime))
        {
            if (m_CurrentSpawnIndex >= m_CurrentWave.SpawnDatas.Count)
            {
                m_State = StageState.PostWave;
                return;
            }

            Data_Spawning data = m_CurrentWave.SpawnDatas[m_CurrentSpawnIndex];
            if (data == null)
            {
                m_State = StageState.PostWave;
                return;
            }
            else
            {
                Spawn(data);
                ++m_CurrentSpawnIndex;
            }
        }

        if (m_CurrentWave.WaveHandler != null)
        {
            ExecuteWaveHandler(m_CurrentWave.WaveHandler.HandlerType);
        }

        // Fires the timer handler once, on the first tick after ExpireTime, for timer waves only.
        if (!m_TimerHanderlExecuted && m_CurrentWave.IsTimer && m_CurrentWave.ExpireTime < m_WaveTime &&
            m_CurrentWave.TimerHandler != null)
        {
            m_TimerHanderlExecuted = true;
            ExecuteWaveHandler(m_CurrentWave.TimerHandler.HandlerType);
        }

    }

    /// <summary>
    /// Waits until every enemy has left or died, however long that takes, before ending the wave.
    /// </summary>
    public void Flee()
    {
        if (m_ObjectManager.EnemyList.Count == 0)
        {
            m_State = StageState.PostWave;
        }
    }

    /// <summary>
    /// The post-wave handler runs before the index increment, so a handler that sets the index to
    /// -1 makes the next PreWave start wave 0.
    /// </summary>
    public void PostWave()
    {
        if (m_CurrentWave.PostWaveHandler != null)
        {
            ExecuteWaveHandler(m_CurrentWave.PostWaveHandler.HandlerType);
        }

        // Bonus for a flee wave finished early, clamped to between 0 and FleeTime. For example,
        // FleeTime 30 and a wave ending at 18 s adds 12.
        if (m_CurrentWave.IsFleeWave)
        {
            //도망의 경우 ,등장하지않은시간,도망가기까지 걸리는 시간에 따른 보너스
            m_SavedTime += Mathf.Clamp(m_CurrentWave.FleeTime - m_WaveTime, 0, m_CurrentWave.FleeTime);
        }
        else if (m_CurrentWave.IsTimer && WaveTime<m_CurrentWave.ExpireTime &&  m_GUIManager.m_StageInfo.StageInfoType == StageInfoType.Normal)
        {
            //생존전의 경우 ,등장하지않은시간,생존까지 남은 시간에 따른 보너스
            m_SavedTime += Mathf.Clamp(m_CurrentWave.ExpireTime - m_WaveTime, 0,m_CurrentWave.ExpireTime);
        }

        // The message carries the index before the increment, so listeners see the wave that just
        // ended.
        SetScoreEndWave(m_CurrentWave.Score);
        Send(new MessageWaveEnd(m_CurrentWaveIndex, m_CurrentWave));
        ++m_CurrentWaveIndex;
        m_State = StageState.PreWave;
    }

    /// <summary>
    /// Counts down in two stages: m_ReviveWaitingTime first (2 s on defeat, 0 otherwise), then
    /// m_WaitingTime. Revive can leave this state at any point before the countdown ends.
    /// </summary>
    public void Waiting()
    {
        m_ReviveWaitingTime -= GameConstants.FixedTimeStep;

        if (m_ReviveWaitingTime < 0)
        {
            m_WaitingTime -= GameConstants.FixedTimeStep;

            if (m_WaitingTime < 0)
            {
                // m_ReviveUI is created in CoRoutine_Init, which must have finished for any result
                // to reach this point.
                m_ReviveUI.Disable();
                m_State = StageState.Result;
            }
            else if (m_Result == StageResult.Defeat)
            {
                // On defeat, the first tick after the delay opens the revive UI, and later ticks
                // show half the remaining time, truncated. For example, 9.7 s remaining displays
                // 4.
                if (!m_ReviveUI.Enabled)
                {
                    m_ReviveUI.Init(this);
                }
                else
                {
                    m_ReviveUI.UpdateTime((int)(m_WaitingTime * 0.5f));
                }
            }
        }
    }

    /// <summary>
    /// Sets Count immediately, so this method runs once. The m_result check also guards against
    /// building the result UI twice.
    /// </summary>
    public void Result()
    {
        m_State = StageState.Count;
        if (m_result == null)
        {
            m_result =
                UnityEngine.Object.Instantiate(ResourceManager.FindPrefabByName("UI_Result")) as
                GameObject;
           
            ResultGUIListener resultGUIListener = m_result.GetComponent<ResultGUIListener>();
            // Stays Count for any result not listed below, in which case CheckKeyStageLog logs
            // nothing.
            GameManager.KeyStageLogResult reason = GameManager.KeyStageLogResult.Count;
            switch (m_Result)
            {
                case StageResult.Defeat:
                    resultGUIListener.Init(STAGE_RESULT_TYPE.Defeat, this);
                    reason = GameManager.KeyStageLogResult.Defeat;
                    ChangeBGM("stage_lose", false);
                    break;
                case StageResult.End:
                    resultGUIListener.Init(STAGE_RESULT_TYPE.Finished, this);
                    reason = GameManager.KeyStageLogResult.Finish;
                    break;
                case StageResult.Victory:
                    resultGUIListener.Init(STAGE_RESULT_TYPE.Victory, this);
                    reason = GameManager.KeyStageLogResult.Victory;
                    break;
            }
            CheckKeyStageLog(reason);

            ReplayRecorder.End();
            MissionManager.OnEndGame(m_Result == StageResult.Victory, m_ResultTime);
        }
    }

    /// <summary>
    /// Builds a background plane, or returns null for the texture name "NULL" or an empty name. The
    /// width is fixed at 2048 and stored in GlobalVariables.BackgroundTextureSize for
    /// UpdateBackground. The depth is 329 when typeIndex is 0 and 640 otherwise. m_Stage must
    /// already be set through the Stage property, because the plane is parented to it.
    /// </summary>
    GameObject CreatePlane(float yPosition, float zPosition, string textureName, int typeIndex)
    {
        if (textureName == "NULL" || textureName.Length ==0)
        {
            return null;
        }
        float textureSize = 2048f;
        float planeSize = (typeIndex == 0 ? 329f : 640f);

        GlobalVariables.BackgroundTextureSize = textureSize;

        GameObject plane = ResourceManager.CreateObjectByPrefabName("BG_Plane");
        plane.transform.localScale = new Vector3(textureSize, 0f, planeSize);
        plane.renderer.material.SetTexture("_MainTex", ResourceManager.LoadTexture(textureName));

        // Worked example with assumed camera values: for yPosition 0, planeSize 329 and
        // CameraHeight 640, y is -(0 - 320 + 164.5) = 155.5, and x is 1024 minus half the camera
        // width.
        plane.transform.localPosition = new Vector3(textureSize / 2 - (float)CameraManager.CameraWidth / 2, -(yPosition - CameraManager.CameraHeight / 2f + planeSize / 2), zPosition);
        plane.transform.parent = m_Stage.transform;
        return plane;
    }

    /// <summary>
    /// Same layout as the overload above, but the texture comes from an asset bundle. A null bundle
    /// yields no plane, which is how a failed bundle download ends up showing no background.
    /// </summary>
    GameObject CreatePlane(float yPosition, float zPosition, string textureName, int typeIndex, AssetBundle bundle)
    {
        if (textureName == "NULL" || textureName.Length == 0||bundle == null)
        {
            return null;
        }
        float textureSize = 2048f;
        float planeSize = (typeIndex == 0 ? 329f : 640f);

        GlobalVariables.BackgroundTextureSize = textureSize;

        GameObject plane = ResourceManager.CreateObjectByPrefabName("BG_Plane");
        plane.transform.localScale = new Vector3(textureSize, 0f, planeSize);
        plane.renderer.material.SetTexture("_MainTex", bundle.Load(textureName) as Texture);

        plane.transform.localPosition = new Vector3(textureSize / 2 - (float)CameraManager.CameraWidth / 2, -(yPosition - CameraManager.CameraHeight / 2f + planeSize / 2), zPosition);
        plane.transform.parent = m_Stage.transform;
        return plane;
    }

    /// <summary>
    /// Spawns Amount copies of the object at independent random points of the zone named in the
    /// data, all enemy-owned and facing left. An unknown zone key spawns nothing and raises no
    /// error.
    /// </summary>
    void Spawn(Data_Spawning spawnData)
    {
        for (int i = 0; i < spawnData.Amount; ++i)
        {
            if (m_Zones.ContainsKey(spawnData.ZoneName))
            {
                Zone zone = m_Zones[spawnData.ZoneName];
                LogicalVector2 spawningPosition = zone.RandomPosition;
                LogicComponent lc = m_ObjectManager.CreateObject(spawnData.ObjectID, spawningPosition, OwnerType.Enemy, ObjectDirection.Left, 1);
            }
        }
    }

    /// <summary>
    /// Applies the stage's initial entries. Zones go into m_Zones, where Dictionary.Add throws on a
    /// duplicate CreationID. Objects and decorations are both created as ordinary objects with the
    /// owner and direction from the data.
    /// </summary>
    void ProcessInitDatas()
    {
        foreach (KeyValuePair<int, Data_StageInit> entity in m_Data.InitDatas)
        {
            Data_StageInit data = entity.Value;
            switch (data.Type)
            {
                case StageCreateType.Zone:
                    m_Zones.Add(data.CreationID, new Zone(data.CreationID, data.Position, data.Radius));
                    break;
                case StageCreateType.Object:
                    m_ObjectManager.CreateObject(data.CreationID, data.Position, (OwnerType)data.Owner, data.Direction, 1);
                    break;
                case StageCreateType.Decoration: //인계철선 생성때 m_ObjectManager.CreateObject사용한것처럼 decoration도 같이 오브젝트로 관리처리하겠습니다. logicComponent_Decoration이 따로 불필요한 것 같습니다.
                    m_ObjectManager.CreateObject(data.CreationID, data.Position, (OwnerType)data.Owner, data.Direction, 1);
                    break;
            }
        }
    }

    /// <summary>
    /// Requires lc.Data to be a Data_Unit.
    /// </summary>
    public void SetScoreFromEnemy(LogicComponent lc)
    {
        if (!IsGameEnd)
            m_Score += (lc.Data as Data_Unit).Score ;
    }

    /// <summary>
    /// Applies the death penalty but never lets the score drop below 0.
    /// </summary>
    public void SetScoreFromPC()
    {
        m_Score -= GameConstants.PCDeadPenalty;
        m_Score = m_Score < 0 ? 0 : m_Score;
    }

    public void SetScore(int amount)
    {
        m_Score = amount;
    }
    public void AddScore(int amount)
    {
        m_Score += amount;
    }
    /// <summary>
    /// Ignores bonuses under one second and adds half the rest, truncated. For example, 7.9 adds 3.
    /// </summary>
    public void SetScoreWaveTime(float bonus)
    {
        if (bonus < 1f)
        {//skip waitingt less then 1 second
            return;
        }
        int score = (int)(bonus / 2);
        m_Score += score;
    }
    public void SetScoreEndWave(int score)
    {
        m_Score += score;
    }

    public void SetScoreTimeBonus(int bonus)
    {
        m_Score += bonus;
    }

    public void SetScoreToRating(int rating)
    {
        m_Score = rating;
    }

    /// <summary>
    /// Rolls the drop table for the dead object's data ID, then scatters the resulting items around
    /// its position by count. One item lands in place. Two or three go left 20, right 20 and up 20.
    /// With four or more, the first five land on a ring of radius 25 or more and the rest at radius
    /// 50 or more. Every item then gets up to 15 units of jitter per axis and is clipped to the
    /// stage.
    /// </summary>
    public void CheckDrop(LogicComponent lc)
    {
        if (lc == null)
        {
            return;
        }
        if (m_Data.DropTableStates.ContainsKey(lc.Data.ID))
        {
            Data_DropTableState dropTableData = m_Data.DropTableStates[lc.Data.ID];
            m_DropIdList = new List<DropInfo>();

            CalcDropItem(lc, dropTableData);

            if (m_DropIdList.Count == 0)
            {
                return;
            }

            int index = 0;
            int totalCount = m_DropIdList.Count;
            foreach (DropInfo dropInfo in m_DropIdList)
            {
                LogicalVector2 createPos = lc.Position;

                if (totalCount == 1)
                {
                    createPos = lc.Position;
                }
                else if (totalCount == 2 || totalCount == 3)
                {
                    if (index == 0)
                    {
                        createPos.x -= 20.0f;
                    }
                    else if (index == 1)
                    {
                        createPos.x += 20.0f;
                    }
                    else if (index == 2)
                    {
                        createPos.y += 20.0f;
                    }
                }
                else if (index < 5)
                {
                    // Rejection sampling: it redraws points in the ±25 square until one lies at
                    // least 25 from the centre, which leaves only the square's corner regions.
                    LogicalVector2 randPos;

                    while (true)
                    {
                        randPos = new LogicalVector2(UnityEngine.Random.Range(-25.0f, 25.0f), UnityEngine.Random.Range(-25.0f, 25.0f));
                        if (randPos.Value.sqrMagnitude >= 25.0f * 25.0f)
                        {
                            break;
                        }
                    }

                    createPos += randPos;
                }
                else
                {
                    LogicalVector2 randPos;

                    while (true)
                    {
                        // Same method on a ±50 by ±40 box with radius 50, used for items from the
                        // sixth onward.
                        randPos = new LogicalVector2(UnityEngine.Random.Range(-50.0f, 50.0f), UnityEngine.Random.Range(-40.0f, 40.0f));
                        if (randPos.Value.sqrMagnitude >= 50.0f * 50.0f)
                        {
                            break;
                        }
                    }

                    createPos += randPos;
                }

                {
                    LogicalVector2 additionalRandPos = new LogicalVector2(UnityEngine.Random.Range(0.0f, 15.0f), UnityEngine.Random.Range(0.0f, 15.0f));
                    if (UnityEngine.Random.Range(0.0f, 1.0f) > 0.5f)
                    {
                        additionalRandPos.x *= -1.0f;
                    }

                    if (UnityEngine.Random.Range(0.0f, 1.0f) > 0.5f)
                    {
                        additionalRandPos.y *= -1.0f;
                    }

                    createPos += additionalRandPos;
                }

                createPos = GlobalVariables.ClippingPosition(createPos);
                LogicComponent_DropObject dropLC = m_ObjectManager.CreateObject(dropInfo.dropId, createPos, OwnerType.NPC, ObjectDirection.Right, 1) as LogicComponent_DropObject;
                // A negative grade in the table means the item takes the stage's current enemy
                // level.
                if (dropInfo.dropGrade < 0)
                    dropLC.Grade = GlobalVariables.EnemyLevel;
                else
                {
                    dropLC.Grade = dropInfo.dropGrade;
                }
                ++index;
            }
        }
    }

    /// <summary>
    /// In an independent table, every entry gets its own roll, so several items can drop at once.
    /// Otherwise a single roll is matched against running sums and at most one entry wins. An entry
    /// whose DropTableID is not -1 recurses into that child table instead of dropping an item.
    /// </summary>
    void CalcDropItem(LogicComponent lc, Data_DropTableState data)
    {
        if (data.IsIndependent)
        {
            foreach (Data_DropTable dropTable in data.DropData)
            {
                float dropRatio = UnityEngine.Random.Range(0.0f, 1.0f);

                if (dropTable.Ratio >= dropRatio)
                {
                    if (dropTable.DropTableID != -1)
                    {
                        Data_DropTableState childData = DataDB.FindDropTableState(dropTable.DropTableID);
                        if (childData != null)
                        {
                            CalcDropItem(lc, childData);
                        }
                    }
                    else if (dropTable.DropItemID != -1 && DataDB.FindObjectData(dropTable.DropItemID) != null)
                    {
                        m_DropIdList.Add(new DropInfo(dropTable.DropItemID, dropTable.DropGrade));
                    }
                }
            }
        }
        else
        {
            // Example: ratios 0.2, 0.3, 0.5 and a roll of 0.45 give sums 0.2, then 0.5, so the
            // second entry wins. If the ratios sum to less than the roll, nothing drops.
            float accumRatio = 0.0f;

            float dropRatio = UnityEngine.Random.Range(0.0f, 1.0f);
            foreach (Data_DropTable dropTable in data.DropData)
            {
                accumRatio += dropTable.Ratio;
                if (accumRatio >= dropRatio)
                {
                    if (dropTable.DropTableID != -1)
                    {
                        Data_DropTableState childData = DataDB.FindDropTableState(dropTable.DropTableID);
                        if (childData != null)
                        {
                            CalcDropItem(lc, childData);
                        }
                    }
                    else if (dropTable.DropItemID != -1 && DataDB.FindObjectData(dropTable.DropItemID) != null)
                    {
                        m_DropIdList.Add(new DropInfo(dropTable.DropItemID, dropTable.DropGrade));
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Virtual, so a subclass can change how recording starts.
    /// </summary>
    protected virtual void BeginReplayRecorder()
    {
        ReplayRecorder.Begin();
    }

    /// <summary>
    /// Loads the stage over several frames and reports progress to the loading screen after each
    /// step. The loading screen then waits for a tap, and StartGame proceeds once m_IsInitializeEnd
    /// is set.
    /// </summary>
    public IEnumerator CoRoutine_Init()
    {
        GUI_LoadingScreen LoadingScreen = m_GUIManager.m_LoadingScreen;
        BeginReplayRecorder();

        LoadingScreen.SetBriefing(m_Data);
        LoadingScreen.SetLoadingState(LoadingState.Loading);

        // Set before the first yield, so the next tick's Init sees it and does not start a second
        // coroutine.
        m_IsInitializeBegan = true;

        //Preload start
        DataDB.Init(6); 
        LoadingScreen.SetProgress(0.1f);
        yield return 0;

        // Set before ObjectPool.ReserveStage and before any object is created, so they see the
        // stage's enemy level.
        GlobalVariables.EnemyLevel = m_Data.EnemyLevel;

        //clear Resource manager pool
        ResourceManager.Clear();

        //Iniital Object pool
        ObjectPool.Init();

        //garbage Collector
        System.GC.Collect();

        //Unload
        AsyncOperation operation = Resources.UnloadUnusedAssets();
        // Yields one frame at a time until the asset unload completes, before reserving the new
        // stage's pool.
        while(!operation.isDone)
        {
            yield return 0;
        }

        //LoadStageData
        ObjectPool.ReserveStage(m_Data);
        //Preload End
        LoadingScreen.SetProgress(0.2f);

        StageStatus status = UserStatus.GetStageStatus(m_Data.ID);
        if (status != null)
        {
            ++status.TrialCount;
        }

        yield return 0;

        //BackgroundImage Load
        AssetBundle backgroundBundle = null;
        if (GameConstants.MarketType == AndroidMarketType.GooglePlay) //googlePlay
        {

            // On this market the backgrounds come from a bundle inside the expansion file, read
            // through a jar:file URL. If loading fails, the bundle stays null and the bundle
            // overload of CreatePlane returns no plane.
            string obbPath = GooglePlayDownloader.GetMainOBBPath(GooglePlayDownloader.GetExpansionFilePath());
            WWW www = WWW.LoadFromCacheOrDownload("jar:file://" + obbPath + "!/Backgrounds.unity3d", 0);
            yield return www;

            if (www.error == null)
            {
                backgroundBundle = www.assetBundle;
            }
        }
        if (GameConstants.MarketType == AndroidMarketType.GooglePlay)
        {
            m_FarPlane = CreatePlane(0, VisualConstants.BackgroundFarPlaneZ, m_Data.FarTexture, 0, backgroundBundle);
        }
        else
        {
            m_FarPlane = CreatePlane(0, VisualConstants.BackgroundFarPlaneZ, m_Data.FarTexture, 0);
        }
        if (m_FarPlane != null)
        {
            m_FarPlane.layer = LayerMask.NameToLayer("FarPlane");
        }
        LoadingScreen.SetProgress(0.3f);
        yield return 0;

        if (GameConstants.MarketType == AndroidMarketType.GooglePlay)
        {
            m_PlayablePlane = CreatePlane(m_Data.GroundPosition, VisualConstants.BackgroundGroundPlaneZ, m_Data.GroundTexture, 1, backgroundBundle);
        }
        else
        {
            m_PlayablePlane = CreatePlane(m_Data.GroundPosition, VisualConstants.BackgroundGroundPlaneZ, m_Data.GroundTexture, 1);
        }
        if (m_PlayablePlane != null)
        {
            m_PlayablePlane.layer = LayerMask.NameToLayer("Ground");
        }
        LoadingScreen.SetProgress(0.4f);
        yield return 0;

        // Unload(false) frees the bundle only after both planes have taken their textures. The
        // false argument keeps the loaded textures alive.
        if (GameConstants.MarketType == AndroidMarketType.GooglePlay && backgroundBundle != null)
        {
            backgroundBundle.Unload(false);
        }

        //BackgroundImageLoad End
        GlobalVariables.StageMargin = new Vector2(0, m_Data.FarPosition);
        GlobalVariables.StageLimit = new Vector4(0, 0, m_Data.StageWidth, m_Data.StageHeight);
        GlobalVariables.CalcScreenLimit(GlobalVariables.StageLimit);
        GlobalVariables.StageLeftGap = m_Data.StageLeftGap;

        // Must run before the player spawn below, because the spawn zone is read from m_Zones.
        ProcessInitDatas();
        
        LoadingScreen.SetProgress(0.6f);
        yield return 0;

        LogicalVector2 playerSpawnPoint = new LogicalVector2(m_Data.StageWidth / 2f, m_Data.StageHeight / 2f);

        // Without a PLAYER_SPAWN_ZONE entry, characters start at the stage centre. Every selected
        // character shares the one chosen point.
        if (m_Zones.ContainsKey(KeyChain.PLAYER_SPAWN_ZONE))
        {
            Zone zone = m_Zones[KeyChain.PLAYER_SPAWN_ZONE];
            playerSpawnPoint = zone.RandomPosition ;
        }

        int charCount = 0;
        for (int i = 0; i < UserStatus.SelectedPlayerCharacters.Count; ++i)
        {
            // A value of -1 marks an empty selection slot.
            if (UserStatus.SelectedPlayerCharacters[i] != -1)
            {    
                m_ObjectManager.CreateObject(UserStatus.SelectedPlayerCharacters[i], playerSpawnPoint, OwnerType.Player, ObjectDirection.Right, 1);
                ++charCount;
            }
        }

        m_GUIManager.m_ReservedPCInfos[0].SetLogicComponent(null);
        m_GUIManager.m_ReservedPCInfos[1].SetLogicComponent(null);
        // Sent on behalf of the current PC, with an invalid position.
        MessageTaggingIn message = new MessageTaggingIn(LogicalVector2.InvalidValue);

        message.Sender = m_ObjectManager.CurrentPC;
        TriggerManager.Instance.Receive(message);

        LoadingScreen.SetProgress(0.7f);
        yield return 0;

        // Takes one instance of each reserved prefab into a temporary panel at z 200 for one
        // frame, then returns all of them to the pool and destroys the panel.
        GameObject reservePanel = new GameObject("ReservePanel");
        reservePanel.transform.parent = m_Stage.transform;
        reservePanel.transform.localPosition = new Vector3(0, 0, 200f);

        List<GameObject> reservedObjectList = new List<GameObject>();
        foreach (KeyValuePair<string, List<GameObject>> pair in ObjectPool.ReservedInstances)
        {
            GameObject reservedObject = ObjectPool.GetByPrefabName(pair.Key, false);
            reservedObject.transform.parent = reservePanel.transform;
            reservedObject.transform.localPosition = new Vector3(0, 0, 0);

            reservedObjectList.Add(reservedObject);
        }

        LoadingScreen.SetProgress(0.8f);
        yield return 0;
        
        foreach (GameObject reservedObject in reservedObjectList)
        {
            ObjectPool.Return(reservedObject);
        }

        GameObject.Destroy(reservePanel);

        LoadingScreen.SetProgress(0.9f);
        yield return 0;

        m_CameraManager.Initialize();

        m_CurrentWaveIndex = 0;

        LoadingScreen.SetProgress(1.0f);
        LoadingScreen.SetLoadingState(LoadingState.WaitingTap);

        //부활비용
        m_ReviveCostCrystal = 0;
        // Revive cost is 65 percent of the summed crystal prices of all PCs at their growth
        // levels, rounded down, with a minimum of 10. For example, prices 30 and 20 give 32.5, so
        // 32.
        foreach (LogicComponent lc in m_ObjectManager.PCList)
        {
            Profile_GameItem unitProfile = ProfileDB.FindGameItemProfile(lc.Profile.GrowthLinkedItemID);
            Data_GameItemPrice unitPrice = DataDB.FindeGameItemPrice(unitProfile.Pricing_ID, lc.GrowthLevel);
            m_ReviveCostCrystal += unitPrice.Currency_Crystal;
        }

        m_ReviveCostCrystal = Mathf.FloorToInt(m_ReviveCostCrystal * 0.65f);
        if (m_ReviveCostCrystal<10)
        {
	    m_ReviveCostCrystal = 10;
        }

        //Revive 준비
        m_ReviveUI = (UnityEngine.Object.Instantiate(ResourceManager.FindPrefabByName("UI_Revive")) as GameObject).GetComponent<ReviveGUIListener>();
        m_ReviveUI.Disable();
        //Revive 준비end
        m_IsInitializeEnd = true;
    }
 

    /// <summary>
    /// Ignored until loading has finished. It then enters Breifing, runs the stage's init handler,
    /// and starts the main camera's AudioSource if BGM is enabled.
    /// </summary>
    public void StartGame()
    {
        if (m_IsInitializeEnd == true)
        {
            GUI_LoadingScreen LoadingScreen = m_GUIManager.m_LoadingScreen;
            if (LoadingScreen != null)
            {
                LoadingScreen.SetLoadingState(LoadingState.End);
            }
            m_State = StageState.Breifing;
            MissionManager.OnStartGame();
            ExecuteStageHandler(m_Data.InitHandler);
            m_BGM = Camera.mainCamera.gameObject.GetComponent<AudioSource>();
            if(m_BGM != null && Preference.IsBGMOn == true) {
                m_BGM.Play();
            }
        }
    }

    /// <summary>
    /// Returns early when no clip can be found. If the requested clip is already playing, only the
    /// loop flag changes, so calling this every tick does not restart the music. Needs m_BGM, which
    /// StartGame sets.
    /// </summary>
    public void ChangeBGM(String audioName,bool isLoop)
    {
        AudioClip bgm = GetBGM(audioName);
        Debug.Log("GameManager : ChangeBGM : " + audioName);
        if(bgm == null)
        {
            Debug.Log("clip is null");
            return;
        }
        if(m_BGM.clip == bgm && m_BGM.isPlaying)
        {
            m_BGM.loop = isLoop;
            return;
        }
        if(m_BGM.clip != bgm)
        {
	    m_BGM.clip = bgm;
        }
        m_BGM.loop = isLoop;
        if(Preference.IsBGMOn)
        {
	        if(audioName == null) {
	            m_BGM.Stop();
	        } else {
	            Debug.Log("GameManager : Play BGM");
                m_BGM.Play();
	        }
        }
    }

    /// <summary>
    /// If the shared bundle is not loaded, starts the loader and returns null for this call. On the
    /// GooglePlay path the loader yields on the download first, so the clip becomes available only
    /// on a later call.
    /// </summary>
    public AudioClip GetBGM(String audioName)
    {
        if(GameConstants.bgmBundle==null)
        {
	    StartCoroutine(wwwBGMLoader());
        }
        if(GameConstants.bgmBundle!=null)
        {   
            return (GameConstants.bgmBundle.Load(audioName) as AudioClip);
        }
        else
            return null;
    }

    /// <summary>
    /// Only the GooglePlay build loads music here. The bundle is stored in GameConstants, so it
    /// stays available to later calls after a load succeeds.
    /// </summary>
    public IEnumerator wwwBGMLoader()
    {
        Debug.Log("BGM Loader");
        if(GameConstants.MarketType == AndroidMarketType.GooglePlay) //googlePlay
        {
            
            string obbPath = GooglePlayDownloader.GetMainOBBPath(GooglePlayDownloader.GetExpansionFilePath());
            WWW www = WWW.LoadFromCacheOrDownload("jar:file://" + obbPath + "!/BGM.unity3d", 0);
            Debug.Log("jar:file://" + obbPath + "!/BGM.unity3d");
            yield return www;
            
            if (www.error == null)
            {
                GameConstants.bgmBundle = www.assetBundle;
		    Debug.Log("BGM Loaded");
            }
            Debug.Log("www error : " + www.error);
        }
    }

   

    /// <summary>
    /// Updates both the stage's tally and the user's coin item.
    /// </summary>
    public void EarnMoney(int toBeAdded)
    {
        m_EarnedMoney += toBeAdded;
        GameItem goldItem = UserStatus.GetGameItem(KeyChain.CURRENCY_Coin);
        if (goldItem != null)
            goldItem.AddValue(GameItemAddReason.Obtain, toBeAdded);
    }

    public void EarnCrystal(int toBeAdded)
    {
        m_EarnedCrystal += toBeAdded;
        GameItem crystalItem = UserStatus.GetGameItem(KeyChain.CURRENCY_Crystal);
        if (crystalItem != null)
            crystalItem.AddValue(GameItemAddReason.Obtain, toBeAdded);
    }

    /// <summary>
    /// The stage tally is floored at 0, but the user's crystal item is charged the full amount. For
    /// example, 5 earned and 32 spent leaves a tally of 0 while the wallet loses 32.
    /// </summary>
    public void SpendCrystal(int toBeSub)
    {

        m_EarnedCrystal -= toBeSub;
        m_EarnedCrystal = m_EarnedCrystal < 0 ? 0 : m_EarnedCrystal;
        GameItem crystalItem = UserStatus.GetGameItem(KeyChain.CURRENCY_Crystal);
        if (crystalItem != null)
            crystalItem.SubValue(GameItemSubtractReason.Consume, toBeSub);
    }

    /// <summary>
    /// Turns the decided result into m_Score and m_StarRating, and switches the music on a win or
    /// finish. The StageInfo's cinematic type picks the formula. Every victory rating ends clamped
    /// to the range 10 to 100.
    /// </summary>
    public void ProcessEndGame()
    {
        if (m_ResultTime == 0)
        {
            m_ResultTime = TriggerManager.TickCount * GameConstants.FixedTimeStep / GlobalVariables.BattleTimeScale;
        }

        if (m_Result == StageResult.Victory)
        {
            int scoreTarget = m_KillCount + m_FleeCount;
            int targetKillCount = m_GUIManager.m_StageInfo.StageResultCinematicTarget;
            switch (m_GUIManager.m_StageInfo.StageResultCinematicType)
            {
                  case StageResultCinematicType.Victory_SavedTime:   // 성적표를 보여주는 적 처치 연출 = 남은시간 및 기본점수
                {
                       // Overwrites m_SavedTime with elapsed seconds. The score loses one point
                       // per second over StandardTime, with a loss of at most 90. For example,
                       // 75.2 s against a standard of 60 gives 100 - 16 = 84.
                       m_SavedTime =  TriggerManager.TickCount * GameConstants.FixedTimeStep / GlobalVariables.BattleTimeScale;
                       m_Score = 100 - Mathf.Clamp(Mathf.CeilToInt(m_SavedTime) - m_Data.StandardTime, 0,  90);//90초까지는 봐줌  //튜토리얼 스테이지도 계산방식이 동일함.
                       //tutorial stage 1의 rating = 100
                       if (Data.ID == KeyChain.STAGE_EP1_TUTORIAL_1)
                       {
                            m_StarRating = 100;     
                       }
                       else
                       {
                            m_StarRating = m_Score;
                       }
                }
                break;
                case StageResultCinematicType.Victory_BeforeTimeCount: // 시간 계산하는거 위의거 적용 안됨.
                {
                    // Score is the elapsed seconds, rounded. The rating loses a point per second
                    // over the target. For example, 95 s against a target of 80 gives 85.
                    m_Score = Mathf.RoundToInt(m_ResultTime);
                    m_StarRating = 100 - Mathf.Clamp((m_Score - targetKillCount), 0, 100);  // 100을 넘어가는 연출은 없다.
                }
                break;
                case StageResultCinematicType.Victory_ReachKillCount: 
                {
                    m_Score = m_KillCount;
                    // The rating is the percentage of the kill target reached. For example, 45 of
                    // 60 gives 75.
                    m_StarRating = (int)(((float)m_KillCount / (float)targetKillCount) * 100.0f);
                }
                break;
                case StageResultCinematicType.Victory_DeathPanelty:
                {
                    int deadPenelty = 5;
                    // The score is minus the death count, and the rating falls 5 per death. For
                    // example, 3 deaths gives 85.
                    m_Score = -m_PCDeathCount;
                    m_StarRating = 100 - m_PCDeathCount * deadPenelty;
                }
                break;
                default:
                {
                    // Kills as a percentage of kills plus flees, minus 5 per PC death, clamped to
                    // 0 to 100. For example, 40 kills, 10 flees and 2 deaths give 80 - 10 = 70.
                    m_Score = (int)Mathf.Clamp((Mathf.Clamp((float)m_KillCount, 0f, (float)scoreTarget) / scoreTarget * 100f) - m_PCDeathCount * 5, 0, 100);
                    m_StarRating = m_Score;            
                }
                break;
            }
            m_StarRating = Mathf.Clamp(Mathf.FloorToInt(m_StarRating), 10 ,100);
            ChangeBGM("stage_win", false);
        }
        else if (m_Result == StageResult.End) //finish
        {
            // A finish always rates 100. The score comes from the handler counter
            // m_SpecificSpawnedCount for the two listed types and is 0 otherwise.
            int endTarget = m_GUIManager.m_StageInfo.StageResultCinematicTarget;
            m_StarRating = 100;    
            switch (m_GUIManager.m_StageInfo.StageResultCinematicType)
            {
                case StageResultCinematicType.Finish_WaveCount:  //웨이브 횟수가 종료조건
                    m_Score = m_SpecificSpawnedCount; 
                break;
                case StageResultCinematicType.Victory_ReachKillCount:
                {   
                        m_Score = m_SpecificSpawnedCount; 
                }
                break;
                default:                                             //아무것도 보여지지 않음
                m_Score = 0;
                break;
            }
            ChangeBGM("stage_win", false);
        }
        else if (m_Result == StageResult.Defeat)
        {
            // Defeat zeroes the score and leaves the rating as it was.
            m_Score = 0;
        }
    }

    /// <summary>
    /// Only raises stored records. A victory or finish adds a clear, and the first clear also
    /// records this stage as the last one cleared. The stored high score is registered with the
    /// ranking only when the profile's category maps to an index other than -1.
    /// </summary>
    public void SaveStageStatus()
    {
        StageStatus status = UserStatus.GetStageStatus(m_Data.ID);
        if (status != null)
        {
            if (m_Result == StageResult.Victory || m_Result == StageResult.End)
            {
                if (status.ClearCount == 0)
                {
                    UserStatus.LastClearedStageID = status.StageID;
                }

                ++status.ClearCount;
            }

            if (status.HighScore < m_Score)
            {
                status.HighScore = m_Score;			                   
            }

            int categoryIndex = LCRanking.GameCenterRankingIDToLCRankingIndex(m_Profile.GameCenterRankingCategory);
            if (categoryIndex != -1)
            {
                LCRanking.Register((RankingType)categoryIndex, status.HighScore, TriggerManager.TickCount);
            }

            if (status.HighRating < m_StarRating)
            {
                status.HighRating = m_StarRating;
            }
            KeyValueManager.Save();
        }
    }

    /// <summary>
    /// Saves the stage status before running the result handler, so that handler sees the updated
    /// records.
    /// </summary>
    public void OnResultEffectEnd()
    {
        GA.API.Design.NewEvent("Stage:Progress:" + KeyChain.IntKeyToStringKey(m_Data.ID));
        SaveStageStatus();
        ExecuteStageHandler(m_Data.ResultHandler);
    }

    /// <summary>
    /// Sends an event of the form KeyStage:Result:&lt;stage key&gt;:&lt;result name&gt;, and only
    /// for stages whose profile marks them as key stages.
    /// </summary>
    public void CheckKeyStageLog(KeyStageLogResult result)
    {
        if (result == GameManager.KeyStageLogResult.Count)
        {
            return;
        }
        if (m_Profile.IsKeyStage)
        {
             GA.API.Design.NewEvent("KeyStage:Result:" + KeyChain.IntKeyToStringKey(m_Data.ID) +":" + result.ToString());
        }
    }

    /// <summary>
    /// Clears the result so victory conditions are checked again, and returns to the state saved
    /// when the result fired. Every PC is healed to full and has its skills reset. Only the current
    /// PC gets the invincibility buff and is put back in the field, and the revive cost is then
    /// charged.
    /// </summary>
    public void Revive()
    {
        m_ReviveUI.Disable();
        m_Result = StageResult.Count;
        m_State = m_ReviveState;

        foreach (LogicComponent lc in m_ObjectManager.PCList)
        {
            lc.Regeneration_Health(lc.MaxHP, true);

            foreach (Skill sk in lc.Skills)
            {
                sk.SetUsable();
            }

            lc.AssistSkill.SetUsable();


            lc.Send(new MessageRevive(true));
        }

        Data_Buff invincibleData = DataDB.FindBuffData(KeyChain.BUFF_Tag_Invincible);
        Buff invincibleBuff = new Buff(m_ObjectManager.CurrentPC, invincibleData);
        m_ObjectManager.CurrentPC.AddBuff(invincibleBuff);
        m_ObjectManager.CurrentPC.Transition(ObjectState.InField);
        m_ObjectManager.CurrentPC.IsAlive = true;
        m_ObjectManager.CurrentPC.IsProcessedDead = false;

        SpendCrystal(m_ReviveCostCrystal);
        GA.API.Design.NewEvent("Stage:DoRevive:" + KeyChain.IntKeyToStringKey(m_Data.ID));
    }

    /// <summary>
    /// Moves the waiting countdown down to the previous multiple of time, or by a whole step when
    /// it already sits on one. For example, with time 2, 7.5 becomes 6.0 and 6.0 becomes 4.0.
    /// </summary>
    public void SkipWaitingTime(float time)
    {
        float remainder = m_WaitingTime % time;
        if (remainder == 0)
        {
            m_WaitingTime -= time;
        }
        else
        {
            m_WaitingTime -= remainder;
        }
    }

    #region StageHandlers

    /// <summary>
    /// Slots indexed by StageHandlerType. Slots left unassigned hold null.
    /// </summary>
    List<StageHandlerDelegate> m_StageHandlerDelegates;

    public void InitStageHandler()
    {
        // Sixteen null slots, so StageHandlerType values passed to ExecuteStageHandler must be
        // below 16.
        m_StageHandlerDelegates = new List<StageHandlerDelegate>(new StageHandlerDelegate[16]);
        m_StageHandlerDelegates[(int)StageHandlerType.test] = StageHandler_Test;
        m_StageHandlerDelegates[(int)StageHandlerType.tutorialInit] = StageHandler_TutorialInit;
        m_StageHandlerDelegates[(int)StageHandlerType.elephantInit] = StageHandler_ElephantInit;
        m_StageHandlerDelegates[(int)StageHandlerType.moqInit] = StageHandler_MoqInit;
        m_StageHandlerDelegates[(int)StageHandlerType.UFOInit] = StageHandler_UFOInit;
        m_StageHandlerDelegates[(int)StageHandlerType.busInit] = StageHandler_BusInit;
        m_StageHandlerDelegates[(int)StageHandlerType.devilRoomInit] = StageHandler_DevilRoomInit;
        m_StageHandlerDelegates[(int)StageHandlerType.crowedInit] = StageHandler_OverCrowdedInit;
        m_StageHandlerDelegates[(int)StageHandlerType.trap_box_init] = StageHandler_TrapBoxInit;
        m_StageHandlerDelegates[(int)StageHandlerType.dolharubangInit] = StageHandler_DolharubangInit;
        m_StageHandlerDelegates[(int)StageHandlerType.eatInit] = StageHandler_EatInit;
        m_StageHandlerDelegates[(int)StageHandlerType.eatInitAustin] = StageHandler_EatInitAustin;
        m_StageHandlerDelegates[(int)StageHandlerType.infiniteInit] = StageHandler_InfiniteInit;
        m_StageHandlerDelegates[(int)StageHandlerType.eatFasterEP4Init] = StageHandler_EatFasterEP4Init;
        m_StageHandlerDelegates[(int)StageHandlerType.saveFatherEP4Init] = StageHandler_SaveFatherEP4Init;
    }


    /// <summary>
    /// A null slot is skipped silently.
    /// </summary>
    public void ExecuteStageHandler(StageHandlerType type)
    {
        if (m_StageHandlerDelegates[(int)type] != null)
        {
            m_StageHandlerDelegates[(int)type]();
        }
    }
    /// <summary>
    /// Creates the tutorial UI hidden and locks every skill and input, then turns off the first
    /// player's auto-attack. It also queues the move-lesson target points. Setting progress to -1
    /// lets WaveHandler_TutorialPreHowToMove reset it to 0.
    /// </summary>
    void StageHandler_TutorialInit()
    {
        GameObject obj = Instantiate(Resources.Load("Prefabs/GUI/UI_Tutorial") as GameObject) as GameObject;
        m_TutorialManager = obj.GetComponent<UITutorialManager>();
        m_TutorialManager.Init(m_GUIManager);
        m_TutorialManager.gameObject.SetActiveRecursively(false);

        m_GUIManager.m_StageInfo.SetStageInfoType(StageInfoType.Tutorial);
        m_GUIManager.m_CurrentPCInfo.HideSkills();
        m_GUIManager.m_Skill1Castable = false;
        m_GUIManager.m_Skill2Castable = false;
        m_GUIManager.m_TagCastable = false;
        m_GUIManager.m_AssistCastable = false;
        m_InputManager.m_MoveCastable = false;
        m_InputManager.m_TargetAttackCastable = false;
        m_InputManager.m_ForceAttackCastable = false;

        Player_PC pc = m_ObjectManager.PlayerList[0] as Player_PC;
        if (pc != null)
        {
            pc.UseAutoAttack = false;
        }
        m_ListHowToMovePositions.Add(new LogicalVector2(430f, 30f));
        m_ListHowToMovePositions.Add(new LogicalVector2(80f, 180f));
        m_ListHowToMovePositions.Add(new LogicalVector2(430f, 110f));
        m_ListHowToMovePositions.Add(new LogicalVector2(240f, 100f));

        m_TutorialProgress = -1;
    }

    /// <summary>
    /// Places a 3 by 3 grid of trap areas whose prefab names encode row and column. For example, y
    /// 1, x 2 gives ..._2X3 at (440, 80). Each trap is then ordered to cast skill 0 on itself.
    /// </summary>
    void StageHandler_TrapBoxInit()
    {
        const float cellWidth = 200;
        const float cellHeight = 60;

        for (int yCoord = 0; yCoord < 3; ++yCoord)
        {
            for (int xCoord = 0; xCoord < 3; ++xCoord)
            {
                string prefabName = string.Format("DELIVERER_AREA_TRAP_BASIC_{0}X{1}", yCoord + 1, xCoord + 1);
                LogicalVector2 position = new LogicalVector2(40 + cellWidth * xCoord, 20 + cellHeight * yCoord);
                LogicComponent lc = m_ObjectManager.CreateObject(KeyChain.StringKeyToIntKey(prefabName), position, OwnerType.NPC, ObjectDirection.Right, 1);
                lc.IssueOrder(new Order(OrderType.Skill, 0, new Target(lc)));
            }
        }
    }

    void StageHandler_Test()
    {
        UnityEngine.Debug.Log("GO STAGE! GO!");
    }

    /// <summary>
    /// The father is player-owned, so WaveHandler_SaveFatherHandler finds it in PlayerUnitList.
    /// Defeat follows when it is gone.
    /// </summary>
    public void StageHandler_SaveFatherEP4Init()
    {
        m_GUIManager.m_StageInfo.SetStageInfoType(StageInfoType.SaveFather);

        LogicalVector2 createPos = m_CameraManager.GetVisibleStageCenter();
        createPos.x = 55;
        LogicComponent lc = m_ObjectManager.CreateObject(KeyChain.SUMMONEE_Father, createPos, OwnerType.Player, ObjectDirection.Right, 1);
    }

    /// <summary>
    /// Starts the collect counter at 20. WaveHandler_EatFasterHandler wins at 40 and loses at 0 or
    /// below, so the counter must rise and fall outside these methods.
    /// </summary>
    public void StageHandler_EatFasterEP4Init()
    {
        m_GUIManager.m_StageInfo.SetStageInfoType(StageInfoType.EatFaster);
        LogicalVector2 positionA = new LogicalVector2(UnityEngine.Random.Range(8.0f, 504.0f), UnityEngine.Random.Range(10.0f, 210.0f));

        LogicComponent lcA = m_ObjectManager.CreateObject(KeyChain.CYCLOID_BabyMonkey_Bonus, positionA, OwnerType.Enemy, ObjectDirection.Right, 1);

        LogicalVector2 positionB = new LogicalVector2(UnityEngine.Random.Range(8.0f, 504.0f), UnityEngine.Random.Range(10.0f, 210.0f));

        LogicComponent lcB = m_ObjectManager.CreateObject(KeyChain.CYCLOID_BabyMonkey_Bonus, positionB, OwnerType.Enemy, ObjectDirection.Right, 1);

        lcA.DamageAvoidCount++;
        lcB.DamageAvoidCount++;

        m_SpecificCollectCount = 20;
    }

    void StageHandler_ElephantInit()
    {
        m_GUIManager.m_StageInfo.SetStageInfoType(StageInfoType.Elephant);
        m_GUIManager.m_CurrentPCInfo.HideSkills();
        m_SpecificSpawnedCount = 0;
    }

    void StageHandler_DolharubangInit() 
    {
        m_GUIManager.m_StageInfo.SetStageInfoType(StageInfoType.Dolharubang);
        m_GUIManager.m_CurrentPCInfo.HideSkills();
        m_SpecificSpawnedCount = 0;

        LogicalVector2 position = new LogicalVector2(UnityEngine.Random.Range(8.0f, 504.0f), UnityEngine.Random.Range(10.0f, 210.0f));

        m_ObjectManager.CreateObject(KeyChain.CYCLOID_Dolharubang_Bonus, position, OwnerType.Enemy, ObjectDirection.Right, 1);
    }

    void StageHandler_EatInit()
    {
        m_GUIManager.m_StageInfo.SetStageInfoType(StageInfoType.EatItems);
        m_GUIManager.m_CurrentPCInfo.HideSkills();
        LogicalVector2 position = new LogicalVector2(UnityEngine.Random.Range(8.0f, 504.0f), UnityEngine.Random.Range(10.0f, 210.0f));
        m_ObjectManager.CreateObject(KeyChain.CYCLOID_Dolharubang_Bonus, position, OwnerType.Enemy, ObjectDirection.Right, 1);
        m_SpecificCollectCount = 0;
        
    }

    void StageHandler_EatInitAustin()
    {
        m_GUIManager.m_StageInfo.SetStageInfoType(StageInfoType.EatItems);
        m_GUIManager.m_CurrentPCInfo.HideSkills();
        LogicalVector2 position = new LogicalVector2(UnityEngine.Random.Range(8.0f, 504.0f), UnityEngine.Random.Range(10.0f, 210.0f));
        m_ObjectManager.CreateObject(KeyChain.CYCLOID_CuckooBonus, position, OwnerType.Enemy, ObjectDirection.Right, 1);
        m_SpecificCollectCount = 0;
    }
    
    void StageHandler_InfiniteInit()
    {
        m_GUIManager.m_StageInfo.SetStageInfoType(StageInfoType.Infinite);
        m_SpecificCollectCount = 0;
    }

    void StageHandler_MoqInit()
    {
        m_GUIManager.m_StageInfo.SetStageInfoType(StageInfoType.Mosquito);
    }

    void StageHandler_DevilRoomInit()
    {
        m_GUIManager.m_StageInfo.SetStageInfoType(StageInfoType.DevilRoom);
    }

    void StageHandler_UFOInit()
    {
        m_GUIManager.m_StageInfo.SetStageInfoType(StageInfoType.UFO);
    }

    void StageHandler_BusInit()
    {
        m_GUIManager.m_StageInfo.SetStageInfoType(StageInfoType.Bus);
    }


    void StageHandler_OverCrowdedInit()
    {
        m_GUIManager.m_StageInfo.SetStageInfoType(StageInfoType.Crowd);
        m_SpecificSpawnedCount = 0;
    }

    #endregion

    #region WaveHandlers

    /// <summary>
    /// Slots indexed by WaveHandlerType as an int. Unassigned slots hold null and are skipped.
    /// </summary>
    List<WaveHandlerDelegate> m_WaveHandlerDelegates;

    /// <summary>
    /// Public counters shared by the mode handlers. ProcessEndGame uses m_SpecificSpawnedCount as
    /// the score for finish results.
    /// </summary>
    public int m_SpecificSpawnedCount;
    public int m_SpecificCollectCount;
    /// <summary>
    /// Latched once a boss is gone, so the boss handlers stop acting for the rest of the stage.
    /// </summary>
    bool isKeyObjectEliminated;
    /// <summary>
    /// -1 before the move lesson starts. It indexes m_ListHowToMovePositions while it is 0 or 1.
    /// </summary>
    public int m_TutorialProgress;
    bool m_HowToAttack_Started;
    bool m_HowToUseSkill_Started;
    bool m_HowToUseSkill_Finished;
    bool m_HowToTag_Started;
    bool m_HowToTag_Finished;
    bool m_HowToAssist_Started;
    bool m_HowToAssist_Finished;
    bool m_HowToForceAttack_Started;
    bool m_HowToForceAttack_Finished;
    /// <summary>
    /// Compared with UnityEngine.Time.time, not the tick-based wave clock, to space out mode
    /// spawns.
    /// </summary>
    float m_LastSpawnTime;


    public void InitWaveHandler()
    {
        // Sixty-three null slots, so WaveHandlerType values must be below 63. Slots 34 and 35 are
        // never filled and run nothing.
        m_WaveHandlerDelegates = new List<WaveHandlerDelegate>(new WaveHandlerDelegate[63]);

        m_WaveHandlerDelegates[0] = WaveHandler_RewindToStart;
        m_WaveHandlerDelegates[1] = WaveHandler_RewindAndLevelUp;
        m_WaveHandlerDelegates[2] = WaveHandler_TutorialPreHowToMove;
        m_WaveHandlerDelegates[3] = WaveHandler_TutorialHowToMove;
        m_WaveHandlerDelegates[4] = WaveHandler_TutorialPostHowToMove;
        m_WaveHandlerDelegates[5] = WaveHandler_TutorialPreHowToAttack;
        m_WaveHandlerDelegates[6] = WaveHandler_TutorialHowToAttack;
        m_WaveHandlerDelegates[7] = WaveHandler_TutorialPostHowToAttack;
        m_WaveHandlerDelegates[8] = WaveHandler_TutorialPreHowToForceAttack;
        m_WaveHandlerDelegates[9] = WaveHandler_TutorialHowToForceAttack;
        m_WaveHandlerDelegates[10] = WaveHandler_TutorialPostHowToForceAttack;
        m_WaveHandlerDelegates[11] = WaveHandler_TutorialPreHowToUseSkill;
        m_WaveHandlerDelegates[12] = WaveHandler_TutorialHowToUseSkill;
        m_WaveHandlerDelegates[13] = WaveHandler_TutorialPostHowToUseSkill;
        m_WaveHandlerDelegates[14] = WaveHandler_TutorialPreHowToTag;
        m_WaveHandlerDelegates[15] = WaveHandler_TutorialHowToTag;
        m_WaveHandlerDelegates[16] = WaveHandler_TutorialPostHowToTag;
        m_WaveHandlerDelegates[17] = WaveHandler_TutorialPreHowToAssist;
        m_WaveHandlerDelegates[18] = WaveHandler_TutorialHowToAssist;
        m_WaveHandlerDelegates[19] = WaveHandler_TutorialPostHowToAssist;
        m_WaveHandlerDelegates[20] = WaveHandler_MosquitoEndHandler;
        m_WaveHandlerDelegates[21] = WaveHandler_MosquitoHandler;
        m_WaveHandlerDelegates[22] = WaveHandler_MosquitoPreHandler;
        m_WaveHandlerDelegates[23] = WaveHandler_MosquitoPostHandler;
        m_WaveHandlerDelegates[24] = WaveHandler_DevilRoomEndHandler;
        m_WaveHandlerDelegates[25] = WaveHandler_DevilRoomHandler;
        m_WaveHandlerDelegates[26] = WaveHandler_DevilRoomPreHandler;
        m_WaveHandlerDelegates[27] = WaveHandler_DevilRoomPostHandler;
        m_WaveHandlerDelegates[28] = WaveHandler_UfoPostHandler;
        m_WaveHandlerDelegates[29] = WaveHandler_UfoHandler;
        m_WaveHandlerDelegates[30] = WaveHandler_BusPostHandler;
        m_WaveHandlerDelegates[31] = WaveHandler_BusHandler;
        m_WaveHandlerDelegates[36] = WaveHandler_DolharubangHandler;
        m_WaveHandlerDelegates[37] = WaveHandler_EatItemsHandler;
        m_WaveHandlerDelegates[38] = WaveHandler_EatItemsPreHandler;
        m_WaveHandlerDelegates[59] = WaveHandler_Toilet;
        m_WaveHandlerDelegates[54] = WaveHandler_EatFasterPreHandler;
        m_WaveHandlerDelegates[55] = WaveHandler_EatFasterHandler; 
        m_WaveHandlerDelegates[52] = WaveHandler_SaveFatherHandler; 
        m_WaveHandlerDelegates[53] = WaveHandler_SaveFatherPostHandler; 
        m_WaveHandlerDelegates[32] = WaveHandler_Elephant;
        m_WaveHandlerDelegates[33] = WaveHandler_NextWave;
        m_WaveHandlerDelegates[60] = WaveHandler_Drops;
        m_WaveHandlerDelegates[39] = WaveHandler_GoldenBasicHandler;
        m_WaveHandlerDelegates[58] = WaveHandler_Boss;
        m_WaveHandlerDelegates[40] = WaveHandler_GolemBossWave;
        m_WaveHandlerDelegates[41] = WaveHandler_BullBossWave;
        m_WaveHandlerDelegates[42] = WaveHandler_ScorpionBossWave;
        m_WaveHandlerDelegates[43] = WaveHandler_SlotmachineBossWave;
        m_WaveHandlerDelegates[44] = WaveHandler_HermitBossWave;
        m_WaveHandlerDelegates[45] = WaveHandler_AndrobotBossWave;
        m_WaveHandlerDelegates[46] = WaveHandler_NyancatBossWave;
        m_WaveHandlerDelegates[47] = WaveHandler_GeneralKimBossWave;
        m_WaveHandlerDelegates[48] = WaveHandler_GangshiBossWave;
        m_WaveHandlerDelegates[49] = WaveHandler_NoodleBossWave;
        m_WaveHandlerDelegates[50] = WaveHandler_ShamonkeyBossWave;
        m_WaveHandlerDelegates[51] = WaveHandler_GiantBossWave;
        m_WaveHandlerDelegates[56] = WaveHandler_InfinitePostRewind;
        m_WaveHandlerDelegates[57] = WaveHandler_InfinitePostRound;
        m_WaveHandlerDelegates[61] = WaveHandler_WaveHandlerTest;
        m_WaveHandlerDelegates[62] = WaveHandler_TimerHandlerTest;
        m_SpecificSpawnedCount = 0;
        m_TutorialProgress = 0;

        isKeyObjectEliminated = false;
    }

    /// <summary>
    /// Adds 3 to the enemy level and restarts from wave 0 after PostWave's increment.
    /// </summary>
    void WaveHandler_InfinitePostRewind()
    {
        GlobalVariables.EnemyLevel += 3;
        m_CurrentWaveIndex = -1;
    }

    public void ExecuteWaveHandler(WaveHandlerType type)
    {
        if (m_WaveHandlerDelegates[(int)type] != null)
        {
            m_WaveHandlerDelegates[(int)type]();
        }
    }


    /// <summary>
    /// Places one marker at the current target point whenever no drop objects exist, so there is
    /// never more than one. Step 0 allows tap-moves only and step 1 drag-moves only. The hint
    /// appears only while the PC is idle and hides once it has an order. This method never raises
    /// m_TutorialProgress.
    /// </summary>
    void WaveHandler_TutorialPreHowToMove()
    {
        if (m_TutorialProgress == -1)
        {
            m_TutorialProgress = 0;
        }

        if (m_TutorialProgress < 2)
        {
            if (m_ObjectManager.DropObjectList.Count == 0)
            {
                if (m_TutorialProgress == 0)
                {
                    m_InputManager.m_ForceMoveCastable = false;
                    m_InputManager.m_MoveCastable = true;
                }
                else
                {
                    m_InputManager.m_ForceMoveCastable = true;
                    m_InputManager.m_MoveCastable = false;
                }

                m_ObjectManager.CreateObject(KeyChain.DROP_TutorialMarker, m_ListHowToMovePositions[m_TutorialProgress], OwnerType.NPC, ObjectDirection.Right, 1);
            }

            LogicComponent lc = m_ObjectManager.CurrentPC;
            if (lc != null)
            {
                if (!m_TutorialManager.gameObject.active)
                {
                    if (lc.Order.Type == OrderType.None)
                    {
                        m_TutorialManager.gameObject.SetActiveRecursively(true);
                        Vector3 pcScreenPosition = LogicalVector2.ConvertToScreenPosition(lc.Position);
                        pcScreenPosition.z = 50f;
                        Vector3 listPosition = LogicalVector2.ConvertToScreenPosition(m_ListHowToMovePositions[m_TutorialProgress]);
                        listPosition.z = 50f;

                        if (m_TutorialProgress == 0)
                        {
                            m_TutorialManager.TutorialTabAction(listPosition);

                            m_TutorialManager.TutorialTextBox(new Vector2(-160, 175),
                                TextDB.FindText(KeyChain.StringKeyToIntKey("TEXT_TUTORIAL_TITLE_7")),
                                TextDB.FindText(KeyChain.StringKeyToIntKey("TEXT_TUTORIAL_TEXTBOX_7")));
                        }
                        else if (m_TutorialProgress == 1)
                        {
                            m_TutorialManager.TutorialDragAction(pcScreenPosition, listPosition);

                            m_TutorialManager.TutorialTextBox(new Vector2(-160, 175),
                                TextDB.FindText(KeyChain.StringKeyToIntKey("TEXT_TUTORIAL_TITLE_1")),
                                TextDB.FindText(KeyChain.StringKeyToIntKey("TEXT_TUTORIAL_TEXTBOX_1")));
                        }
                    }
                }
                if (lc.Order.Type != OrderType.None)
                {
                    m_TutorialManager.gameObject.SetActiveRecursively(false);
                }
            }
        }
    }

    void WaveHandler_TutorialHowToMove()
    {

    }

    /// <summary>
    /// While progress is below 2, it rewinds to wave 0. Otherwise it marks the move lesson finished
    /// and hides the hint.
    /// </summary>
    void WaveHandler_TutorialPostHowToMove()
    {
        if (m_TutorialProgress < 2)
        {
            m_CurrentWaveIndex = -1;
        }
        else
        {
            m_TutorialProgress = -1;
            m_TutorialManager.gameObject.SetActiveRecursively(false);
        }
    }

/// <summary>
/// Locks all movement and attack input. On the first pass, it walks the PC to (256, 110) and sends
/// one enemy from (10, 110) to (135, 110).
/// </summary>
void WaveHandler_TutorialPreHowToAttack()
    {
        m_InputManager.m_ForceMoveCastable = false;
        m_InputManager.m_MoveCastable = false;
        m_InputManager.m_TargetAttackCastable = false;
        m_InputManager.m_ForceAttackCastable = false;

        if (m_KillCount == 0)
        {
            m_ObjectManager.CurrentPC.IssueOrder(new Order(OrderType.Move, new Target(new LogicalVector2(256, 110))));
            LogicComponent lc = m_ObjectManager.CreateObject(KeyChain.CYCLOID_Tutorial_Root, new LogicalVector2(10, 110), OwnerType.Enemy, ObjectDirection.Right, 1);

            lc.IssueOrder(new Order(OrderType.Move, new Target(new LogicalVector2(135, 110))));
        }
    }

    void WaveHandler_TutorialHowToAttack()
    {
        LogicComponent pc = m_ObjectManager.CurrentPC;

        if (m_KillCount == 0)
        {
            // Searches a radius of 15 around (135, 110), the point the tutorial enemy was sent to,
            // so the hint waits for it to arrive.
            List<LogicComponent> monster = m_ObjectManager.FindObjectInRange(OwnerType.Enemy, new LogicalVector2(120 + 15, 110), 15);
            if (monster.Count > 0)
            {
                if (m_HowToAttack_Started == false)
                {
                    if (monster[0].Order.Type == OrderType.None)
                    {
                        if (pc.Order.Type == OrderType.None)
                        {
                            m_TutorialManager.gameObject.SetActiveRecursively(true);
                            m_HowToAttack_Started = true;
                            Vector3 monPosition = LogicalVector2.ConvertToScreenPosition(monster[0].Position);

                            //자동공격을 막았으니 강제공격은 가능하게 한다. 
                            m_InputManager.m_TargetAttackCastable = true;

                            // Shifts the converted screen position by the camera offset and 25
                            // upward before pointing at the monster.
                            monPosition.x += CameraManager.CurrentPosition;
                            monPosition.y = monPosition.y + 25;
                            m_TutorialManager.TutorialPoint(monPosition, 50);
                            m_TutorialManager.TutorialTextBox(new Vector2(-160, 175),
                                TextDB.FindText(KeyChain.StringKeyToIntKey("TEXT_TUTORIAL_TITLE_2")),
                                TextDB.FindText(KeyChain.StringKeyToIntKey("TEXT_TUTORIAL_TEXTBOX_2")));

                        }
                    }
                }
                else
                {
                    if (pc.Order.Type != OrderType.None)
                    {
                        m_TutorialManager.gameObject.SetActiveRecursively(false);
                    }
                }
            }
        }

        if (m_KillCount == 1)
        {
            // After the first kill, it restores movement and sends two more enemies from the right
            // edge. They raise the enemy count above 1, so this block does not repeat.
            if (m_ObjectManager.EnemyList.Count == 1)
            {
                m_InputManager.m_ForceMoveCastable = true;
                m_InputManager.m_MoveCastable = true;

                LogicComponent lc =
                    m_ObjectManager.CreateObject(KeyChain.CYCLOID_Tutorial_Root, new LogicalVector2(511f, 60),
                        OwnerType.Enemy, ObjectDirection.Left, 1);
                lc.IssueOrder(new Order(OrderType.Move, new Target(new LogicalVector2(256, 60))));

                lc =
                    m_ObjectManager.CreateObject(KeyChain.CYCLOID_Tutorial_Root, new LogicalVector2(511f, 160),
                        OwnerType.Enemy, ObjectDirection.Left, 1);
                lc.IssueOrder(new Order(OrderType.Move, new Target(new LogicalVector2(256, 160))));
            }
        }
    }

    /// <summary>
    /// Setting the index to 0 makes PostWave resume at wave 1, not wave 0, so only the attack
    /// lesson repeats until 3 kills.
    /// </summary>
    void WaveHandler_TutorialPostHowToAttack()
    {
        if (m_KillCount < 3)
        {
            m_CurrentWaveIndex = 0;
        }
    }


    /// <summary>
    /// Sends two enemies from (510, 25) and (510, 65) to (385, 80) and (305, 80), and the PC to
    /// (180, 110), with every attack input locked.
    /// </summary>
    void WaveHandler_TutorialPreHowToForceAttack()
    {
        m_InputManager.m_ForceMoveCastable = false;

        m_InputManager.m_MoveCastable = false;

        m_GUIManager.m_TagCastable = false;

        //헷갈릴 수 있으니 타겟공격, 강제공격 막음
        m_InputManager.m_TargetAttackCastable = false;
        m_InputManager.m_ForceAttackCastable = false;

        for (int i = 0; i < 2; ++i)
        {
            LogicComponent lc = m_ObjectManager.CreateObject(KeyChain.CYCLOID_Tutorial_Root, new LogicalVector2(510f, 25 + i * 40), OwnerType.Enemy, ObjectDirection.Left, 1);

            if (i == 0)
            {
                lc.IssueOrder(new Order(OrderType.Move, new Target(new LogicalVector2(385, 80))));
            }
            else
            {
                lc.IssueOrder(new Order(OrderType.Move, new Target(new LogicalVector2(305, 80))));

            }

        }

        m_ObjectManager.CurrentPC.IssueOrder(new Order(OrderType.Move, new Target(new LogicalVector2(180f, 110f))));

    }

    /// <summary>
    /// Waits until the PC and every enemy are idle. The first such tick shows a tap-and-hold hint
    /// 330 right of and 50 above the PC's screen position. The next tick enables forced attack. The
    /// lesson ends when the PC takes any order.
    /// </summary>
    void WaveHandler_TutorialHowToForceAttack()
    {
        LogicComponent pc = m_ObjectManager.CurrentPC;

        if (pc == null)
            return;

        if (!m_HowToForceAttack_Started)
        {
            if (pc.Order.Type == OrderType.None)
            {
                bool foundMonderster = true;

                foreach (LogicComponent lc in m_ObjectManager.EnemyList)
                {
                    if (lc.Order.Type != OrderType.None)
                    {
                        foundMonderster = false;
                        break;
                    }
                }

                if (foundMonderster == true)
                {
                    if (!m_TutorialManager.gameObject.active)
                    {
                        m_TutorialManager.gameObject.SetActiveRecursively(true);
                        Vector3 pcScreenPosition = LogicalVector2.ConvertToScreenPosition(pc.Position);
                        pcScreenPosition.x = pcScreenPosition.x + CameraManager.CurrentPosition + 330f;
                        pcScreenPosition.y += 50f;
                        m_TutorialManager.TutorialTabHoldAction(pcScreenPosition, 35f);

                        m_TutorialManager.TutorialTextBox(new Vector2(-160, 175),
                            TextDB.FindText(KeyChain.StringKeyToIntKey("TEXT_TUTORIAL_TITLE_3")),
                            TextDB.FindText(KeyChain.StringKeyToIntKey("TEXT_TUTORIAL_TEXTBOX_3")));
                    }
                    else
                    {
                        m_InputManager.m_ForceAttackCastable = true;
                        m_HowToForceAttack_Started = true;
                    }
                }
            }
        }
        else
        {
            if (m_HowToForceAttack_Finished == false)
            {
                if (pc.Order.Type != OrderType.None)
                {
                    m_HowToForceAttack_Finished = true;
                    m_InputManager.m_ForceAttackCastable = false;
                    m_TutorialManager.gameObject.SetActiveRecursively(false);
                }
            }
        }
    }

    void WaveHandler_TutorialPostHowToForceAttack()
    {

    }


    /// <summary>
    /// Locks everything except the skill bar, moves the PC to (180, 110) and scatters five enemies
    /// within ±35 by ±30 of it.
    /// </summary>
    void WaveHandler_TutorialPreHowToUseSkill()
    {
        m_GUIManager.m_Skill1Castable = false;
        m_GUIManager.m_Skill2Castable = false;

        m_GUIManager.m_TagCastable = false;
        m_GUIManager.m_AssistCastable = false;

        m_InputManager.m_MoveCastable = false;

        m_InputManager.m_ForceMoveCastable = false;

        //스킬 사용때문에 헷갈릴 수 있으니 타겟공격, 강제공격 막음

        m_InputManager.m_TargetAttackCastable = false;

        m_InputManager.m_ForceAttackCastable = false;

        m_GUIManager.m_CurrentPCInfo.ShowSkills();

        LogicalVector2 pos = new LogicalVector2(180f, 110f);

        m_ObjectManager.CurrentPC.IssueOrder(new Order(OrderType.Move, new Target(pos)));

        for (int i = 0; i < 5; ++i)
        {
            float randomXPosition = UnityEngine.Random.Range(-35f, 35f);
            float randomYPosition = UnityEngine.Random.Range(-30f, 30f);
            m_ObjectManager.CreateObject(KeyChain.CYCLOID_Tutorial_Root, pos + new LogicalVector2(randomXPosition, randomYPosition), OwnerType.Enemy, ObjectDirection.Right, 1);
        }

    }

    /// <summary>
    /// When the PC first goes idle, it enables only the first skill and ties the tutorial to that
    /// button. The lesson ends once the tutorial manager stops waiting.
    /// </summary>
    void WaveHandler_TutorialHowToUseSkill()
    {
        LogicComponent pc = m_ObjectManager.CurrentPC;

        if (m_HowToUseSkill_Started == false)
        {
            if (pc.Order.Type == OrderType.None)
            {
                m_GUIManager.m_Skill1Castable = true;
                m_TutorialManager.gameObject.SetActiveRecursively(true);
                m_TutorialManager.ConnectTutorialBtn(m_GUIManager.m_CurrentPCInfo.m_SkillButtons[0].gameObject.GetComponent<LCButtonC>());
                m_TutorialManager.TutorialTextBox(new Vector2(-160, 175),
                    TextDB.FindText(KeyChain.StringKeyToIntKey("TEXT_TUTORIAL_TITLE_4")),
                    TextDB.FindText(KeyChain.StringKeyToIntKey("TEXT_TUTORIAL_TEXTBOX_4")));

                m_HowToUseSkill_Started = true;
            }
        }
        else
        {
            if (m_HowToUseSkill_Finished == false)
            {
                if (m_TutorialManager.m_Waiting == false)
                {
                    m_TutorialManager.gameObject.SetActiveRecursively(false);
                    m_HowToUseSkill_Finished = true;
                }
            }
        }
    }


    void WaveHandler_TutorialPostHowToUseSkill()
    {

    }

    /// <summary>
    /// Allows only tagging. Because this runs once per wave start, the hint appears only if the PC
    /// is idle at that moment.
    /// </summary>
    void WaveHandler_TutorialPreHowToTag()
    {
        m_GUIManager.m_Skill1Castable = false;
        m_GUIManager.m_Skill2Castable = false;

        m_GUIManager.m_TagCastable = true;
        m_GUIManager.m_AssistCastable = false;

        m_InputManager.m_ForceMoveCastable = false;

        m_InputManager.m_MoveCastable = false;

        m_InputManager.m_TargetAttackCastable = false;

        m_InputManager.m_ForceAttackCastable = false;

        LogicComponent pc = m_ObjectManager.CurrentPC;

        if (m_HowToTag_Started == false)
        {
            if (pc.Order.Type == OrderType.None)
            {
                m_TutorialManager.gameObject.SetActiveRecursively(true);
                m_TutorialManager.ConnectTutorialBtn(m_GUIManager.m_ReservedPCInfos[0].m_TagButton.gameObject.GetComponent<LCButtonC>());
                m_TutorialManager.TutorialTextBox(new Vector2(-160, 175),
                    TextDB.FindText(KeyChain.StringKeyToIntKey("TEXT_TUTORIAL_TITLE_5")),
                    TextDB.FindText(KeyChain.StringKeyToIntKey("TEXT_TUTORIAL_TEXTBOX_5")));
                m_HowToTag_Started = true;
            }
        }
        else
        {
            if (m_HowToTag_Finished == false)
            {
                if (m_TutorialManager.gameObject.active == false)
                {
                    m_HowToTag_Finished = true;
                }
            }
        }
    }

    void WaveHandler_TutorialHowToTag()
    {

    }


    /// <summary>
    /// While the current PC is still the Farmer, the decrement cancels PostWave's increment. For
    /// example, index 5 becomes 4 and then 5 again, so the tag wave repeats until a tag happens.
    /// </summary>
    void WaveHandler_TutorialPostHowToTag()
    {
        if (m_ObjectManager.CurrentPC.Data.ID == KeyChain.PC_Farmer)
        {
            m_CurrentWaveIndex--;
        }
    }


    /// <summary>
    /// Allows only the assist button and places nine tutorial enemies at fixed points.
    /// </summary>
    void WaveHandler_TutorialPreHowToAssist()
    {
        m_GUIManager.m_Skill1Castable = false;
        m_GUIManager.m_Skill2Castable = false;

        m_GUIManager.m_TagCastable = false;
        m_GUIManager.m_AssistCastable = true;

        m_ObjectManager.CreateObject(KeyChain.CYCLOID_Tutorial_Root, new LogicalVector2(95f, 130f), OwnerType.Enemy, ObjectDirection.Right, 1);
        m_ObjectManager.CreateObject(KeyChain.CYCLOID_Tutorial_Root, new LogicalVector2(110f, 80f), OwnerType.Enemy, ObjectDirection.Right, 1);
        m_ObjectManager.CreateObject(KeyChain.CYCLOID_Tutorial_Root, new LogicalVector2(120f, 150f), OwnerType.Enemy, ObjectDirection.Right, 1);
        m_ObjectManager.CreateObject(KeyChain.CYCLOID_Tutorial_Root, new LogicalVector2(160f, 110f), OwnerType.Enemy, ObjectDirection.Right, 1);
        m_ObjectManager.CreateObject(KeyChain.CYCLOID_Tutorial_Root, new LogicalVector2(200f, 160f), OwnerType.Enemy, ObjectDirection.Right, 1);
        m_ObjectManager.CreateObject(KeyChain.CYCLOID_Tutorial_Root, new LogicalVector2(240f, 180f), OwnerType.Enemy, ObjectDirection.Right, 1);
        m_ObjectManager.CreateObject(KeyChain.CYCLOID_Tutorial_Root, new LogicalVector2(300f, 60f), OwnerType.Enemy, ObjectDirection.Right, 1);
        m_ObjectManager.CreateObject(KeyChain.CYCLOID_Tutorial_Root, new LogicalVector2(380f, 80f), OwnerType.Enemy, ObjectDirection.Right, 1);
        m_ObjectManager.CreateObject(KeyChain.CYCLOID_Tutorial_Root, new LogicalVector2(415f, 130f), OwnerType.Enemy, ObjectDirection.Right, 1);
    }

    void WaveHandler_TutorialHowToAssist()
    {
        if (m_HowToAssist_Started == false)
        {
            m_TutorialManager.gameObject.SetActiveRecursively(true);
            m_TutorialManager.ConnectTutorialBtn(m_GUIManager.m_ReservedPCInfos[0].m_AssistButton.gameObject.GetComponent<LCButtonC>());
            m_HowToAssist_Started = true;
            m_TutorialManager.TutorialTextBox(new Vector2(-160, 175),
                TextDB.FindText(KeyChain.StringKeyToIntKey("TEXT_TUTORIAL_TITLE_6")),
                TextDB.FindText(KeyChain.StringKeyToIntKey("TEXT_TUTORIAL_TEXTBOX_6")));
        }
        else
        {
            if (m_HowToAssist_Finished == false)
            {
                if (m_TutorialManager.m_Waiting == false)
                {
                    m_TutorialManager.gameObject.SetActiveRecursively(false);
                    m_HowToAssist_Finished = true;
                }
            }
        }
    }


    /// <summary>
    /// Restores every input the tutorial locked.
    /// </summary>
    void WaveHandler_TutorialPostHowToAssist()
    {

        m_GUIManager.m_Skill1Castable = true;
        m_GUIManager.m_Skill2Castable = true;

        m_GUIManager.m_TagCastable = true;
        m_GUIManager.m_AssistCastable = true;

        m_InputManager.m_ForceMoveCastable = true;

        m_InputManager.m_MoveCastable = true;

        m_InputManager.m_ForceAttackCastable = true;
        m_InputManager.m_TargetAttackCastable = true;
    }


    /// <summary>
    /// Caps the enemy count at 4 plus one per 5 kills plus one per 12 wave seconds, with a maximum
    /// of 12. For example, 13 kills and 30 s gives 8. At most two spawn per call, and only after a
    /// 1-second gap. They appear near x 8–32 or mirrored to 992–1016.
    /// </summary>
    void WaveHandler_MosquitoHandler()
    {
        int spawnCount = 0;
        int maxCount = 4 + (m_KillCount / 5) + ((int)m_WaveTime / 12);

        if (maxCount > 12)
        {
            maxCount = 12;
        }

        float currentTime = UnityEngine.Time.time;

        while (m_ObjectManager.EnemyList.Count < maxCount &&
            spawnCount < 2 &&
            m_LastSpawnTime < currentTime - 1.0f)
        {
            LogicalVector2 createPos = new LogicalVector2(UnityEngine.Random.Range(8.0f, 32.0f), UnityEngine.Random.Range(10.0f, 210.0f));

            if (UnityEngine.Random.Range(0.0f, 1.0f) > 0.5f)
            {
                createPos.x = 1024f - createPos.x;
            }

            m_ObjectManager.CreateObject(KeyChain.CYCLOID_Moq, createPos, OwnerType.Enemy, ObjectDirection.Right, 1);
            ++spawnCount;
        }

        if (spawnCount > 0)
        {
            m_LastSpawnTime = UnityEngine.Time.time;
        }
    }

    void WaveHandler_MosquitoPreHandler()
    {
        LogicalVector2 createPos = new LogicalVector2(UnityEngine.Random.Range(8.0f, 32.0f), UnityEngine.Random.Range(10.0f, 210.0f));

        if (UnityEngine.Random.Range(0.0f, 1.0f) > 0.5f)
        {
            createPos.x = 1024f - createPos.x;
        }
        m_ObjectManager.CreateObject(KeyChain.CYCLOID_Moq, createPos, OwnerType.Enemy, ObjectDirection.Right, 1);
    }

    void WaveHandler_MosquitoPostHandler()
    {
        m_CurrentWaveIndex = -1;
    }

    /// <summary>
    /// Sets Result directly, which skips Waiting and the revive offer.
    /// </summary>
    void WaveHandler_MosquitoEndHandler()
    {
        Player_Enemy enemy = m_ObjectManager.PlayerList[2] as Player_Enemy;
        enemy.SetFlee();
        this.m_Result = StageResult.Victory;
        m_State = StageState.Result;
        ProcessEndGame();
    }

    /// <summary>
    /// Picks one of five items from a single roll: 10% Edible3, 15% Edible2, 25% each for Edible1,
    /// Inedible1 and Inedible2. Each item lives 5 seconds.
    /// </summary>
    void WaveHandler_EatItemsPreHandler()
    {
        LogicalVector2 creatPos = new LogicalVector2(UnityEngine.Random.Range(8.0f, 504.0f), UnityEngine.Random.Range(10.0f, 210.0f));

        float randomRatio = UnityEngine.Random.Range(0f, 1.0f);
        LogicComponent_DropObject lc;

        if (randomRatio < 0.1f)
        {
            lc = m_ObjectManager.CreateObject(KeyChain.DROP_Edible3, creatPos, OwnerType.NPC, ObjectDirection.Right, 1) as LogicComponent_DropObject;
            lc.Grade = 3;
        }
        else if (randomRatio < 0.25f)
        {
            lc = m_ObjectManager.CreateObject(KeyChain.DROP_Edible2, creatPos, OwnerType.NPC, ObjectDirection.Right, 1) as LogicComponent_DropObject;
            lc.Grade = 2;
        }
        else if (randomRatio < 0.5f)
        {
            lc = m_ObjectManager.CreateObject(KeyChain.DROP_Edible1, creatPos, OwnerType.NPC, ObjectDirection.Right, 1) as LogicComponent_DropObject;
            lc.Grade = 1;
        }
        else if (randomRatio < 0.75f)
        {
            lc = m_ObjectManager.CreateObject(KeyChain.DROP_Inedible1, creatPos, OwnerType.NPC, ObjectDirection.Right, 1) as LogicComponent_DropObject;
            lc.Grade = 1;
        }
        else
        {
            lc = m_ObjectManager.CreateObject(KeyChain.DROP_Inedible2, creatPos, OwnerType.NPC, ObjectDirection.Right, 1) as LogicComponent_DropObject;
            lc.Grade = 2;
        }

        m_SpecificSpawnedCount++;
        lc.LifeTime = 5f;

        // The bonus chance shrinks by 0.05 per item, clamped to 0.15 to 0.70. Item 1 gives 0.70,
        // item 10 gives 0.5, and item 17 onward gives 0.15. A bonus is a sack 15% of the time and
        // cash otherwise.
        float randomSack = Mathf.Clamp(1.0f - m_SpecificSpawnedCount * 0.05f, 0.15f, 0.70f);

        if (randomSack > UnityEngine.Random.Range(0.0f, 1.0f))
        {
            float dropRatio = 0.15f;
            LogicalVector2 dropPos = new LogicalVector2(UnityEngine.Random.Range(GlobalVariables.StageLimit.x, GlobalVariables.StageLimit.z * 0.8f),UnityEngine.Random.Range(GlobalVariables.StageLimit.y, GlobalVariables.StageLimit.w));

            if (dropRatio > UnityEngine.Random.Range(0.0f, 1.0f))
            {
                lc = m_ObjectManager.CreateObject(KeyChain.DROP_Sack, dropPos, OwnerType.NPC, ObjectDirection.Right, 1) as LogicComponent_DropObject;
                lc.Grade = GlobalVariables.EnemyLevel;
            }
            else
            {
                lc = m_ObjectManager.CreateObject(KeyChain.DROP_Cash, dropPos, OwnerType.NPC, ObjectDirection.Right, 1) as LogicComponent_DropObject;
                lc.Grade = GlobalVariables.EnemyLevel;
            }
        }
    }

    /// <summary>
    /// Thirty collected wins outright. A negative count is pulled back to 0 instead of losing.
    /// </summary>
    void WaveHandler_EatItemsHandler()
    {
        if (m_SpecificCollectCount >= 30)
        {
            m_Result = StageResult.Victory;
            m_State = StageState.Result;
            ProcessEndGame();
        }
        else if (m_SpecificCollectCount < 0)
        {
            m_SpecificCollectCount = 0;
        }
    }

    public void WaveHandler_EatFasterHandler()
    {
        if (m_SpecificCollectCount >= 40)
        {
            m_Result = StageResult.Victory;
            m_State = StageState.Result;
            ProcessEndGame();
        }
        else if (m_SpecificCollectCount <= 0)
        {
            m_Result = StageResult.Defeat;
            m_State = StageState.Result;
            ProcessEndGame();
        }
    }
    /// <summary>
    /// Four fruit kinds at 25% each, all grade 1, living 5 seconds. A flat 50% chance adds a sack
    /// or cash bonus.
    /// </summary>
    public void WaveHandler_EatFasterPreHandler()
    {
        LogicalVector2 creatPos = new LogicalVector2(UnityEngine.Random.Range(8.0f, 504.0f), UnityEngine.Random.Range(10.0f, 210.0f));

        float randomRatio = UnityEngine.Random.Range(0f, 1.0f);
        LogicComponent_DropObject lc;

        if (randomRatio < 0.25f)
        {
            lc = m_ObjectManager.CreateObject(KeyChain.DROP_Fruit1, creatPos, OwnerType.NPC, ObjectDirection.Right, 1) as LogicComponent_DropObject;
            lc.Grade = 1;
        }
        else if (randomRatio < 0.50f)
        {
            lc = m_ObjectManager.CreateObject(KeyChain.DROP_Fruit2, creatPos, OwnerType.NPC, ObjectDirection.Right, 1) as LogicComponent_DropObject;
            lc.Grade = 1;
        }
        else if (randomRatio < 0.75f)
        {
            lc = m_ObjectManager.CreateObject(KeyChain.DROP_Fruit3, creatPos, OwnerType.NPC, ObjectDirection.Right, 1) as LogicComponent_DropObject;
            lc.Grade = 1;
        }
        else
        {
            lc = m_ObjectManager.CreateObject(KeyChain.DROP_Fruit4, creatPos, OwnerType.NPC, ObjectDirection.Right, 1) as LogicComponent_DropObject;
            lc.Grade = 1;
        }

        m_SpecificSpawnedCount++;
        lc.LifeTime = 5f;

        float randomSack = 0.5f;

        if (randomSack > UnityEngine.Random.Range(0.0f, 1.0f))
        {
            float dropRatio = 0.15f;
            LogicalVector2 dropPos = new LogicalVector2(UnityEngine.Random.Range(GlobalVariables.StageLimit.x, GlobalVariables.StageLimit.z * 0.8f), UnityEngine.Random.Range(GlobalVariables.StageLimit.y, GlobalVariables.StageLimit.w));

            if (dropRatio > UnityEngine.Random.Range(0.0f, 1.0f))
            {
                lc = m_ObjectManager.CreateObject(KeyChain.DROP_Sack, dropPos, OwnerType.NPC, ObjectDirection.Right, 1) as LogicComponent_DropObject;
                lc.Grade = GlobalVariables.EnemyLevel;
            }
            else
            {
                lc = m_ObjectManager.CreateObject(KeyChain.DROP_Cash, dropPos, OwnerType.NPC, ObjectDirection.Right, 1) as LogicComponent_DropObject;
                lc.Grade = GlobalVariables.EnemyLevel;
            }
        }
    }

    /// <summary>
    /// Caps the enemy count at 2 plus one per 3 kills plus one per 10 wave seconds, with a maximum
    /// of 10. Up to four spawn per call after a 0.75-second gap, at x 224–248 or 264–288 around
    /// 256.
    /// </summary>
    void WaveHandler_DevilRoomHandler()
    {
        int spawnCount = 0;
        int maxCount = 2 + (m_KillCount / 3) + ((int)m_WaveTime / 10);

        if (maxCount > 10)
        {
            maxCount = 10;
        }

        float currentTime = UnityEngine.Time.time;
        while (m_ObjectManager.EnemyList.Count < maxCount &&
            spawnCount < 4 &&
            m_LastSpawnTime < currentTime - 0.75f)
        {
            LogicalVector2 createPos = new LogicalVector2(UnityEngine.Random.Range(8.0f, 32.0f), UnityEngine.Random.Range(10.0f, 210.0f));

            if (UnityEngine.Random.Range(0.0f, 1.0f) > 0.5f)
            {
                createPos.x *= -1;
            }

            createPos.x += 256;

            m_ObjectManager.CreateObject(KeyChain.CYCLOID_Devil, createPos, OwnerType.Enemy, ObjectDirection.Right, 1);
            ++spawnCount;
        }

        if (spawnCount > 0)
        {
            m_LastSpawnTime = UnityEngine.Time.time;
        }
    }

    void WaveHandler_DevilRoomPreHandler()
    {
        LogicalVector2 createPos = new LogicalVector2(UnityEngine.Random.Range(8.0f, 32.0f), UnityEngine.Random.Range(10.0f, 210.0f));

        if (UnityEngine.Random.Range(0.0f, 1.0f) > 0.5f)
        {
            createPos.x *= -1;
        }

        createPos.x += 256;
        m_ObjectManager.CreateObject(KeyChain.CYCLOID_Devil, createPos, OwnerType.Enemy, ObjectDirection.Right, 1);
    }

    void WaveHandler_DevilRoomPostHandler()
    {
        m_CurrentWaveIndex = -1;
    }

    void WaveHandler_DevilRoomEndHandler()
    {
        Player_Enemy enemy = m_ObjectManager.PlayerList[2] as Player_Enemy;
        enemy.SetFlee();
        this.m_Result = StageResult.Victory;
        m_State = StageState.Result;
        ProcessEndGame();
    }

    /// <summary>
    /// Ends the wave without waiting for the spawn schedule. PostWave runs on the next tick.
    /// </summary>
    void WaveHandler_NextWave()
    {
        m_State = StageState.PostWave;
    }

    /// <summary>
    /// Once no enemy has the boss AI type, it kills all remaining enemies and moves the spawn
    /// cursor past the schedule. Wave then ends as soon as the list is empty. The latch set here
    /// stops the boss handlers from acting again.
    /// </summary>
    bool CheckBossAlive(ObjectAIType bossAIType)
    {
        if (m_ObjectManager.EnemyList.Find(obj => obj.Data.AIType == bossAIType) == null)
        {
            foreach (LogicComponent lc in m_ObjectManager.EnemyList)
            {
                lc.Kill(null, ImpactType.None);
            }
            m_CurrentSpawnIndex = m_CurrentWave.SpawnDatas.Count;
            isKeyObjectEliminated = true;

            return false;
        }

        return true;
    }

    /// <summary>
    /// After the whole schedule has spawned and fewer than count enemies remain, it replays the
    /// schedule from entry 1, skipping entry 0, with the spawn clock at 0. For example, four
    /// entries spawned and three enemies left restarts at entry 1.
    /// </summary>
    void CheckBossWaveRewind(int count)
    {
        if (m_CurrentSpawnIndex >= m_CurrentWave.SpawnDatas.Count && m_ObjectManager.EnemyList.Count < count)
        {
            m_WaveSpawnTime = 0;
            m_CurrentSpawnIndex = 1;
        }
    }

    void WaveHandler_RewindToStart()
    {
        m_CurrentWaveIndex = -1;
    }

    void WaveHandler_RewindAndLevelUp()
    {
        GlobalVariables.EnemyLevel++;
        m_CurrentWaveIndex = -1;
    }

    void WaveHandler_SetEnemyLevelTo()   //라운드에 따라 몹 정보를 가져와 쓰는 함수인데 지금 라운드 체계가 없다. 리와인드 웨이브 레벨업과는 다른 개념임.
    {
    }

    void WaveHandler_HideSkill()
    {
        m_GUIManager.m_CurrentPCInfo.HideSkills();
    }

    /// <summary>
    /// Each call has a GoldenBasic_CreateRatio chance to add a golden basic enemy at the enemy
    /// level. It never adds one while another is alive. The enemy appears near the left edge or
    /// mirrored against the stage width, and gets the on-hit buff.
    /// </summary>
    void WaveHandler_GoldenBasicHandler()
    {
        float ratio = UnityEngine.Random.Range(0f, 1.0f);
        float invokeRatio = GameConstants.GoldenBasic_CreateRatio;

        if (ratio > invokeRatio)
        {
            return;
        }

        foreach (LogicComponent lc in m_ObjectManager.EnemyList)
        {
            if (lc.Data.ID == KeyChain.CYCLOID_Basic_Gold)
            {
                return;
            }
        }

        LogicalVector2 createPos = new LogicalVector2(UnityEngine.Random.Range(8.0f, 32.0f), UnityEngine.Random.Range(10.0f, 210.0f));
        if (UnityEngine.Random.Range(0.0f, 1.0f) > 0.5f)
        {
            createPos.x = GlobalVariables.StageWidth - createPos.x;
        }

        LogicComponent newLC = m_ObjectManager.CreateObject(KeyChain.CYCLOID_Basic_Gold, createPos, OwnerType.Enemy, ObjectDirection.Right, GlobalVariables.EnemyLevel);

        Data_Buff goldenBasicBuffData = DataDB.FindBuffData(KeyChain.BUFF_BasicGoldOnHit);
        Buff goldenBasicBuff = new Buff(newLC, goldenBasicBuffData);

        newLC.AddBuff(goldenBasicBuff);

    }


    void WaveHandler_Boss()
    {
        m_GUIManager.m_StageInfo.SetStageInfoType(StageInfoType.Boss);
    }

    void WaveHandler_Toilet()
    {
        m_GUIManager.m_StageInfo.SetStageInfoType(StageInfoType.Toilet);
        ++m_SpecificSpawnedCount;
    }

    void WaveHandler_GolemBossWave()
    {
        if (isKeyObjectEliminated == true)
        {
            return;
        }

        if (CheckBossAlive(ObjectAIType.Golem) == false)
            return;

        CheckBossWaveRewind(4);
        isKeyObjectEliminated = false;
    }
    void WaveHandler_BullBossWave()
    {
        if (isKeyObjectEliminated == true)
        {
            return;
        }

        if (CheckBossAlive(ObjectAIType.Bull) == false)
            return;

        CheckBossWaveRewind(4);
        isKeyObjectEliminated = false;
    }
    /// <summary>
    /// Unlike most boss handlers, this one does not replay the spawn schedule.
    /// </summary>
    void WaveHandler_ScorpionBossWave()
    {
        if (isKeyObjectEliminated == true)
        {
            return;
        }

        if (CheckBossAlive(ObjectAIType.Scorpion) == false)
            return;


        isKeyObjectEliminated = false;
    }
    void WaveHandler_SlotmachineBossWave()
    {
        if (isKeyObjectEliminated == true)
        {
            return;
        }

        if (CheckBossAlive(ObjectAIType.SlotMachine) == false)
            return;

        CheckBossWaveRewind(4);
        isKeyObjectEliminated = false;
    }

    void WaveHandler_HermitBossWave()
    {
        if (isKeyObjectEliminated == true)
        {
            return;
        }

        if (CheckBossAlive(ObjectAIType.Hermit) == false)
            return;

        CheckBossWaveRewind(4);
        isKeyObjectEliminated = false;
    }
    /// <summary>
    /// Like the scorpion handler, this one does not replay the spawn schedule.
    /// </summary>
    void WaveHandler_AndrobotBossWave()
    {
        if (isKeyObjectEliminated == true)
        {
            return;
        }

        if (CheckBossAlive(ObjectAIType.Android) == false)
            return;


        isKeyObjectEliminated = false;
    }
    void WaveHandler_NyancatBossWave()
    {

        if (isKeyObjectEliminated == true)
        {
            return;
        }

        if (CheckBossAlive(ObjectAIType.Nyancat) == false)
            return;

        CheckBossWaveRewind(4);
        isKeyObjectEliminated = false;
    }
    void WaveHandler_GeneralKimBossWave()
    {
        if (isKeyObjectEliminated == true)
        {
            return;
        }

        if (CheckBossAlive(ObjectAIType.GeneralKim) == false)
            return;

        CheckBossWaveRewind(4);
        isKeyObjectEliminated = false;
    }

    void WaveHandler_GangshiBossWave()
    {
        if (isKeyObjectEliminated == true)
        {
            return;
        }

        if (CheckBossAlive(ObjectAIType.Gangshi) == false)
            return;

        CheckBossWaveRewind(4);
        isKeyObjectEliminated = false;

    }

    void WaveHandler_NoodleBossWave()
    {
        if (isKeyObjectEliminated == true)
        {
            return;
        }

        if (CheckBossAlive(ObjectAIType.Noodle) == false)
            return;

        CheckBossWaveRewind(4);
        isKeyObjectEliminated = false;
    }

    void WaveHandler_ShamonkeyBossWave()
    {
        if (isKeyObjectEliminated == true)
        {
            return;
        }

        if (CheckBossAlive(ObjectAIType.ShaMonkey) == false)
            return;

        CheckBossWaveRewind(4);
        isKeyObjectEliminated = false;
    }

    /// <summary>
    /// When the boss dies, this also resets the stage's left gap to 0.
    /// </summary>
    void WaveHandler_GiantBossWave()
    {
        if (isKeyObjectEliminated == true)
        {
            return;
        }

        if (CheckBossAlive(ObjectAIType.Giant) == false)
        {
            GlobalVariables.StageLeftGap = 0;
            return;

        }

        CheckBossWaveRewind(4);
        isKeyObjectEliminated = false;
    }

    /// <summary>
    /// Each call raises the counter. The trap chance is (count + 5) percent, capped at 50%. A trap
    /// fires projectiles in two of three lanes 75 apart around the middle, otherwise a single one
    /// at a random height, all launched 50 beyond the right limit.
    /// </summary>
    void WaveHandler_Elephant()
    {
        m_SpecificSpawnedCount++;

        float trapRatio = Mathf.Clamp((m_SpecificSpawnedCount + 5) * 0.01f, 0f, 0.5f);

        if (trapRatio > UnityEngine.Random.Range(0.0f, 1.0f))
        {
            int odds = UnityEngine.Random.Range(0, 3);

            // Odds 0 gives lanes 0 and 2, odds 1 gives lanes 0 and 1, and odds 2 gives lanes 1 and
            // 2, so exactly two lanes always fire.
            bool[] isSpawn = { 
                odds == 0 || odds == 1, 
                odds == 1 || odds == 2,
                odds == 0 || odds == 2
            };

            float middle = (GlobalVariables.StageLimit.y + GlobalVariables.StageLimit.w) * 0.5f;

            for (int i = 0; i < isSpawn.Length; ++i)
            {
                if (isSpawn[i])
                {
                    LogicalVector2 trapPos = new LogicalVector2(GlobalVariables.StageLimit.z + 50, middle + (i - 1) * 75);

                    m_ObjectManager.CreateObject(KeyChain.DELIVERER_PROJECTILE_ElephantSpecial, trapPos, OwnerType.Enemy, ObjectDirection.Left, 1);
                }
            }

        }
        else
        {
            float allyRatio = UnityEngine.Random.Range(GlobalVariables.StageLimit.y, GlobalVariables.StageLimit.w);
            LogicalVector2 trapPos = new LogicalVector2(GlobalVariables.StageLimit.z + 50, allyRatio);

            m_ObjectManager.CreateObject(KeyChain.DELIVERER_PROJECTILE_ElephantSpecial, trapPos, OwnerType.Enemy, ObjectDirection.Left, 1);
        }

        // The item chance is count percent, clamped to 40–80%. The sack share is count × 0.5%,
        // capped at 15%. For example, at count 10 the item chance is 40% and the sack chance 5%.
        float itemRatio = Mathf.Clamp(m_SpecificSpawnedCount * 0.01f, 0.4f, 0.8f);

        if (itemRatio > UnityEngine.Random.Range(0.0f, 1.0f))
        {
            float dropRatio = Mathf.Clamp(m_SpecificSpawnedCount * 0.005f, 0f, 0.15f);
            LogicalVector2 dropPos = new LogicalVector2(UnityEngine.Random.Range(GlobalVariables.StageLimit.x, GlobalVariables.StageLimit.z * 0.8f), UnityEngine.Random.Range(GlobalVariables.StageLimit.y, GlobalVariables.StageLimit.w));
            if (dropRatio > UnityEngine.Random.Range(0.0f, 1.0f))
            {
                m_ObjectManager.CreateObject(KeyChain.DROP_Sack, dropPos, OwnerType.NPC, ObjectDirection.Right, 1);
            }
            else
            {
                m_ObjectManager.CreateObject(KeyChain.DROP_Cash, dropPos, OwnerType.NPC, ObjectDirection.Right, 1);
            }
        }
    }


    void WaveHandler_DolharubangHandler()
    {
        // Allows 1 plus the base-3 log of half the wave time, truncated, with a maximum of 8. For
        // example, 18 s gives log3(9) = 2, so 3. Wave time is always above 0 here because Wave
        // advances it first. Very small times give negative logs, which truncate toward zero.
        int maxCount = 1 + (int)(Mathf.Log(m_WaveTime * 0.5f, 3f));

        if (maxCount > 8)
        {
            maxCount = 8;
        }

        if (m_ObjectManager.EnemyList.Count < maxCount)
        {
            LogicalVector2 position = new LogicalVector2(UnityEngine.Random.Range(8.0f, 504.0f), UnityEngine.Random.Range(10.0f, 210.0f));
            m_ObjectManager.CreateObject(KeyChain.CYCLOID_Dolharubang_Bonus, position, OwnerType.Enemy, ObjectDirection.Right, 1);

            ++m_SpecificSpawnedCount;
        }
    }

    /// <summary>
    /// Victory when the UFO is gone. Defeat when it is left of x 200 and one more step left would
    /// hit the stage boundary. Otherwise, once spawns are done and the UFO is the only enemy, the
    /// wave ends and the post handler replays from wave 0.
    /// </summary>
    void WaveHandler_UfoHandler()
    {
        LogicComponent lc = null;
        foreach (LogicComponent temp in m_ObjectManager.EnemyList)
        {
            if (temp.Data.ID == KeyChain.SUMMONEE_UFO)
            {
                lc = temp;
            }
        }

        if (lc == null)
        {
            m_Result = StageResult.Victory;
            m_State = StageState.Result;
            ProcessEndGame();
        }
        else if (lc.Position.x < 200 && GlobalVariables.IsStageBoundaryReached(lc, lc.Position + new LogicalVector2(-1, 0)))
        {
            m_Result = StageResult.Defeat;
            m_State = StageState.Result;
            ProcessEndGame();
        }

        else if (m_CurrentSpawnIndex >= m_CurrentWave.SpawnDatas.Count && m_ObjectManager.EnemyList.Count < 2)
        {
            m_State = StageState.PostWave;
        }
    }

    void WaveHandler_UfoPostHandler()
    {
        m_CurrentWaveIndex = -1;
    }

    /// <summary>
    /// Defeat when the player's bus is gone. Victory when it is right of x 100 and one step right
    /// would hit the boundary. After all spawns, fewer than 4 enemies ends the wave.
    /// </summary>
    void WaveHandler_BusHandler()
    {
        LogicComponent lc = null;
        foreach (LogicComponent temp in m_ObjectManager.PlayerUnitList)
        {
            if (temp.Data.ID == KeyChain.SUMMONEE_Bus)
            {
                lc = temp;
                break;
            }
        }

        if (lc == null)
        {
            m_Result = StageResult.Defeat;
            m_State = StageState.Result;

            ProcessEndGame();
        }
        else if (lc.Position.x > 100 && GlobalVariables.IsStageBoundaryReached(lc, lc.Position + new LogicalVector2(1, 0)))
        {
            m_Result = StageResult.Victory;
            m_State = StageState.Result;
            ProcessEndGame();
        }

        else if (m_CurrentSpawnIndex >= m_CurrentWave.SpawnDatas.Count && m_ObjectManager.EnemyList.Count < 4)
        {
            m_State = StageState.PostWave;
        }
    }

    void WaveHandler_BusPostHandler()
    {
        m_CurrentWaveIndex = -1;
    }



    public void WaveHandler_SaveFatherPostHandler()
    {
        m_CurrentWaveIndex = -1;
    }

    public void WaveHandler_SaveFatherHandler()
    {
        LogicComponent lc = null;

        foreach (LogicComponent temp in m_ObjectManager.PlayerUnitList)
        {
            if (temp.Data.ID == KeyChain.SUMMONEE_Father)
            {
                lc = temp;
                break;
            }
        }

        if (lc == null)
        {
            m_Result = StageResult.Defeat;
            m_State = StageState.Result;

            ProcessEndGame();
        }

    }

    /// <summary>
    /// Counts completed rounds. For End results this counter becomes the score.
    /// </summary>
    void WaveHandler_InfinitePostRound()
    {
        m_SpecificSpawnedCount++;
    }

    void WaveHandler_Drops()
    {
    }

    void WaveHandler_TimerHandlerTest()
    {
        UnityEngine.Debug.Log("Hello it's timer!");
    }

    /// <summary>
    /// Raises the enemy level by one, up to GrowthMaxLevel.
    /// </summary>
    void WaveHandler_AddEnemyLevel()
    {
        if (GlobalVariables.EnemyLevel < GameConstants.GrowthMaxLevel)
        {
            ++GlobalVariables.EnemyLevel;
        }
    }

    /// <summary>
    /// Lowers the enemy level by one, never below 1.
    /// </summary>
    void WaveHandler_SubtractEnemyLevel()
    {
        if (GlobalVariables.EnemyLevel > 1)
        {
            --GlobalVariables.EnemyLevel;
        }
    }

    bool isTestEnded = false;

    /// <summary>
    /// When no scorpion enemy remains, it kills every living unit-type enemy, iterating a copy of
    /// the list, and stops for the rest of the stage. Otherwise it replays the spawn schedule from
    /// entry 1 once fewer than 3 enemies are left.
    /// </summary>
    void WaveHandler_WaveHandlerTest()
    {
        if (isTestEnded)
        {
            return;
        }

        if (m_ObjectManager.EnemyList.Find(obj => obj.Data.ID == KeyChain.CYCLOID_Scorpion) == null)
        {
            List<LogicComponent> enemyList = new List<LogicComponent>(m_ObjectManager.EnemyList);
            foreach (LogicComponent lc in enemyList)
            {
                if (lc.Type >= ObjectType.Unit && lc.IsAlive)
                {
                    lc.Kill(null, ImpactType.None);
                }
            }
            isTestEnded = true;
        }
        else
        {
            if (m_CurrentSpawnIndex >= m_CurrentWave.SpawnDatas.Count && m_ObjectManager.EnemyList.Count < 3)
            {
                m_WaveSpawnTime = 0;
                m_CurrentSpawnIndex = 1;
            }
            isTestEnded = false;
        }
    }

    #endregion

}
