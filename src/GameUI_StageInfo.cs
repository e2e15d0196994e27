/*
 * Runs the stage HUD: a mode-specific StageMessageProcessor plus enemy markers. SetStageInfoType
 * picks the processor and the result cinematic, and for some modes a target number. Start
 * registers handlers and subscribes this object to the trigger manager and the game manager. Each
 * frame Update drains queued messages, then lets the processor update. Birth, death and
 * owner-change messages keep m_Markers in step with the living enemy units, keyed by ObjectIndex.
 * Every stage message is passed on to the current processor when one exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>GUI_InGame의 서브 스크립트로 스테이지 진행에 따른 정보를 확인할수있는 버튼이 추가될 수 있으니 기능 구현을 이곳에 같이하면 될것 같습니다.</summary>
public class GameUI_StageInfo : MessageHandler
{
    /// <summary>미니게임 진행중에 표시하는 진행 바</summary>
    public GameObject m_MiniGameProgressPanel;
    public GameUIHPBar m_MiniGameProgressBar;

    /// <summary>보스 몬스터가 등장하면 표시하는 보스 체력바</summary>
    public GameObject m_BossHPBarPanel;
    public GameUIHPBar m_BossHPBar;

    /// <summary>튜토리얼 스테이지 진행중 표시하는 진행 바</summary>
    public GameObject m_TutorialProgressPanel;
    public GameUIHPBar m_TutorialProgressBar;

    public GUI_Timer m_Timer;

    // 스테이지 진행중에 화면에 표시되는 정보는 항상 변하지만 정해진 주기대로 변하는 것은 아닙니다.
    // 스테이지에서 받는 메세지를 받은 후 메세지의 내용에 따라 변하는 정보 입니다.
    // 예를들면 웨이브 시작 메세지와 몬스터 목장에서 일정 시간 동안 몬스터가 몇마리가 몰려왔는지 체크하는 정보 등이 있습니다.
    // 메세지를 받아 처리하는 스테이지 별 메세지 프로세서를 따로 설정하여 각 스테이지마다 정보를
    // 갱신하는 방식을 사용하여 정보를 갱신하게 됩니다.
    StageMessageProcessor m_StageMessageProcessor;

    /// <summary>
    /// Compared in SetStageInfoType to skip repeated calls with the same type.
    /// </summary>
    StageInfoType m_StageInfoType;
    public StageInfoType StageInfoType
    {
        get { return m_StageInfoType; }
    }

    /// <summary>
    /// Starts at Count, a value no case assigns, until a stage type has been applied.
    /// </summary>
    StageResultCinematicType m_StageResultCinematic = StageResultCinematicType.Count;
    public StageResultCinematicType StageResultCinematicType { get { return m_StageResultCinematic; } }

    /// <summary>
    /// Only set by the modes that use it; switching to any other mode keeps the previous number.
    /// </summary>
    int m_StageResultCinematicTarget;
    public int StageResultCinematicTarget { get { return m_StageResultCinematicTarget; } }

    public LCEffectorC m_FleeingMessage;

    //길찾기 마커 보여주는 레이어.
    public GameObject m_EnemyMarkerLayer;

    /// <summary>
    /// One pooled marker per enemy unit, keyed by its ObjectIndex.
    /// </summary>
    Dictionary<int, GUI_EnemyMarker> m_Markers = new Dictionary<int, GUI_EnemyMarker>();

    void Start()
    {
        // If the field already holds Normal, this returns early and no processor is created; the
        // null checks below cover that case.
        SetStageInfoType(StageInfoType.Normal);

        RegisterProcessor(typeof(MessageBirth), Process_MessageBirth);
        RegisterProcessor(typeof(MessageDead), Process_MessageDead);
        RegisterProcessor(typeof(MessageHit), Process_MessageHit);
        RegisterProcessor(typeof(MessageCastSkill), Process_MessageCastSkill);
        RegisterProcessor(typeof(MessageWaveStart), Process_MessageWaveStart);
        RegisterProcessor(typeof(MessageWaveFlee), Process_MessageWaveFlee);
        RegisterProcessor(typeof(MessageWaveEnd), Process_MessageWaveEnd);
        RegisterProcessor(typeof(MessageCollect), Process_MessageCollect);
        RegisterProcessor(typeof(MessageOwnerChange), Process_MessageOwnerChange);

        // Each source is subscribed only if it exists at Start; one that appears later is not
        // subscribed here.
        if (TriggerManager.Instance != null)
        {
            TriggerManager.Instance.Register(this);
        }

        if (TriggerManager.GameManagerInstance != null)
        {
            TriggerManager.GameManagerInstance.Register(this);
        }
    }

    public void SetLanguage()
    {
        // Languages with no case keep MAX.
        FONTLANGUAGE lang = FONTLANGUAGE.MAX;

        switch (UserStatus.Language)
        {
            case LanguageType.En_US:
                lang = FONTLANGUAGE.ENGLISH;
                break;
            case LanguageType.Ko_KR:
                lang = FONTLANGUAGE.KOREAN;
                break;
            case LanguageType.Ja_JP:
                lang = FONTLANGUAGE.JAPANESE;
                break;
        }

        // Only the boss and tutorial bar texts are updated; this is called for the Tutorial,
        // Toilet and Infinite modes.
        m_BossHPBar.m_Text.m_FontLanguage = lang;
        m_TutorialProgressBar.m_Text.m_FontLanguage = lang;
    }

    /// <summary>GUI_InGame에서 현재 스테이지 정보를 에스크립트에서 받아올 수 있다.</summary>
    /// <remarks>GUI_InGame이 스테이지 정보를 에스크립트로 보낸다.</remarks>
    public void SetStageInfoType(StageInfoType type)
    {
        // Re-applying the current type keeps the existing processor and its state.
        if (type == m_StageInfoType)
        {
            return;
        }

        m_StageInfoType = type;

        switch (m_StageInfoType)
        {
            case StageInfoType.None:
                m_StageMessageProcessor = new StageMessageProcessor_None(this, m_Timer);
                m_StageResultCinematic = StageResultCinematicType.Victory_SavedTime;
                break;

            case StageInfoType.Tutorial:
                SetLanguage();
                m_StageMessageProcessor = new StageMessageProcessor_Tutorial(this, m_Timer);
                m_StageResultCinematic = StageResultCinematicType.Victory_SavedTime;
                break;

            case StageInfoType.Normal:
                m_StageMessageProcessor = new StageMessageProcessor_Normal(this, m_Timer);
                m_StageResultCinematic = StageResultCinematicType.Victory_SavedTime;
                break;

            case StageInfoType.Mosquito:
                m_StageMessageProcessor = new StageMessageProcessor_Mosquito(this, m_Timer);
                m_StageResultCinematic = StageResultCinematicType.Victory_BeforeTimeCount;
                // With Victory_BeforeTimeCount the target is 60, here and in UFO, EatItems and
                // EatFaster.
                m_StageResultCinematicTarget = 60;
                break;

            case StageInfoType.Elephant:
                m_StageMessageProcessor = new StageMessageProcessor_Elephant(this, m_Timer);
                m_StageResultCinematic = StageResultCinematicType.Finish_WaveCount;
                break;

            case StageInfoType.Dolharubang:
                m_StageMessageProcessor = new StageMessageProcessor_Dolharubang(this, m_Timer);
                m_StageResultCinematic = StageResultCinematicType.Finish_WaveCount;
                break;

            case StageInfoType.UFO:
                m_StageMessageProcessor = new StageMessageProcessor_UFO(this, m_Timer);
                m_StageResultCinematic = StageResultCinematicType.Victory_BeforeTimeCount;
                m_StageResultCinematicTarget = 60;
                break;

            case StageInfoType.Bus:
                m_StageMessageProcessor = new StageMessageProcessor_Bus(this, m_Timer);
                m_StageResultCinematic = StageResultCinematicType.Victory_DeathPanelty;
                break;

            case StageInfoType.DevilRoom:
                m_StageMessageProcessor = new StageMessageProcessor_DevilRoom(this, m_Timer);
                m_StageResultCinematic = StageResultCinematicType.Victory_ReachKillCount;
                // Kill-count modes set 25 here and in Crowd, and 4 for Toilet.
                m_StageResultCinematicTarget = 25;
                break;

            case StageInfoType.Crowd:
                m_StageMessageProcessor = new StageMessageProcessor_Crowd(this, m_Timer);
                m_StageResultCinematic = StageResultCinematicType.Victory_ReachKillCount;
                m_StageResultCinematicTarget = 25;
                break;

            case StageInfoType.Boss:
                m_StageMessageProcessor = new StageMessageProcessor_Boss(this, m_Timer);
                m_StageResultCinematic = StageResultCinematicType.Victory_SavedTime;
                break;

            case StageInfoType.Toilet:
                SetLanguage();
                m_StageMessageProcessor = new StageMessageProcessor_Toilet(this, m_Timer);
                m_StageResultCinematic = StageResultCinematicType.Victory_ReachKillCount;
                m_StageResultCinematicTarget = 4;
                break;

            case StageInfoType.EatItems:
                m_StageMessageProcessor = new StageMessageProcessor_EatItems(this, m_Timer);
                m_StageResultCinematic = StageResultCinematicType.Victory_BeforeTimeCount;
                m_StageResultCinematicTarget = 60;
                break;

            case StageInfoType.Infinite:
                SetLanguage();
                m_StageMessageProcessor = new StageMessageProcessor_Infinite(this, m_Timer);
                m_StageResultCinematic = StageResultCinematicType.Finish_WaveCount;
                break;

            case StageInfoType.EatFaster:
                m_StageMessageProcessor = new StageMessageProcessor_EatFaster(this, m_Timer);
                m_StageResultCinematic = StageResultCinematicType.Victory_BeforeTimeCount;
                m_StageResultCinematicTarget = 60;
                break;

            case StageInfoType.SaveFather:
                m_StageMessageProcessor = new StageMessageProcessor_SaveFather(this, m_Timer);
                m_StageResultCinematic = StageResultCinematicType.Victory_DeathPanelty;
                break;
        }

        // The StageMessageProcessor constructor already calls Init, so each new processor is
        // initialized twice and Init must tolerate that. A type with no case keeps the old
        // processor and calls Init on it again.
        m_StageMessageProcessor.Init();
    }

    void Update()
    {
        // Queued messages are handled before the processor's per-frame update.
        ProcessMessage();

        if (m_StageMessageProcessor != null)
        {
            m_StageMessageProcessor.Update();
        }
    }

    void Process_MessageBirth(Message message)
    {
        var mBirth = message as MessageBirth;

        // The processor sees the birth before a marker is added.
        if (m_StageMessageProcessor != null)
            m_StageMessageProcessor.OnMessageBirth(mBirth);

        LogicComponent lc = mBirth.BirthLC;
        // Markers are made only for enemy-owned units.
        if (lc != null && lc.Owner == OwnerType.Enemy && lc.Type == ObjectType.Unit)
        {
            GameObject marker_go = ObjectPool.GetByPrefabName("UI_EnemyMarker", false);
            GUI_EnemyMarker marker = marker_go.GetComponent<GUI_EnemyMarker>();
            marker.transform.parent = m_EnemyMarkerLayer.transform;
            marker.SetTarget(lc);

            // Dictionary.Add throws on an ObjectIndex that is already present, so a marker must be
            // removed (by death or owner change) before the same index is born again.
            m_Markers.Add(lc.ObjectIndex, marker);
        }
    }

    void Process_MessageDead(Message message)
    {
        var mDead = message as MessageDead;

        if (m_StageMessageProcessor != null)
            m_StageMessageProcessor.OnMessageDead(mDead);

        LogicComponent lc = mDead.Target;
        if (lc != null && lc.Owner == OwnerType.Enemy && lc.Type == ObjectType.Unit)
        {
            GUI_EnemyMarker marker = null;
            if (m_Markers.TryGetValue(lc.ObjectIndex, out marker))
            {
                // The target is cleared before the marker goes back to the pool, so a reused
                // marker starts without the dead unit.
                marker.SetTarget(null);
                m_Markers.Remove(lc.ObjectIndex);

                ObjectPool.Return(marker.gameObject);
            }
        }
    }

    void Process_MessageOwnerChange(Message message)
    {
        var mOwnerChange = message as MessageOwnerChange;
        // An enemy taken over by the player loses its marker the same way as a dead one; this
        // message is not passed on to the processor.
        if (mOwnerChange.OldOwner == OwnerType.Enemy && mOwnerChange.NewOwner == OwnerType.Player)
        {
            GUI_EnemyMarker marker = null;
            if (m_Markers.TryGetValue(mOwnerChange.Logic.ObjectIndex, out marker))
            {
                marker.SetTarget(null);
                m_Markers.Remove(mOwnerChange.Logic.ObjectIndex);

                ObjectPool.Return(marker.gameObject);
            }
        }
    }

    void Process_MessageHit(Message message)
    {
        if (m_StageMessageProcessor != null)
            m_StageMessageProcessor.OnMessageHit(message as MessageHit);
    }

    void Process_MessageCastSkill(Message message)
    {
        if (m_StageMessageProcessor != null)
            m_StageMessageProcessor.OnMessageCastSkill(message as MessageCastSkill);
    }

    void Process_MessageWaveStart(Message message)
    {
        if (m_StageMessageProcessor != null)
            m_StageMessageProcessor.OnMessageWaveStart(message as MessageWaveStart);
    }

    void Process_MessageWaveFlee(Message message)
    {
        if (m_StageMessageProcessor != null)
            m_StageMessageProcessor.OnMessageWaveFlee(message as MessageWaveFlee);
    }

    void Process_MessageWaveEnd(Message message)
    {
        if (m_StageMessageProcessor != null)
            m_StageMessageProcessor.OnMessageWaveEnd(message as MessageWaveEnd);
    }

    void Process_MessageCollect(Message message)
    {
        if (m_StageMessageProcessor != null)
            m_StageMessageProcessor.OnMessageCollect(message as MessageCollect);
    }

    /// <summary>
    /// Must be called from outside when the camera moves, so every marker can reposition.
    /// </summary>
    public void UpdateCamera()
    {
        foreach (var kv in m_Markers)
        {
            kv.Value.OnCameraUpdate();
        }
    }
}
