/*
 * Runtime state of one skill owned by a LogicComponent: a cooldown, a duration timer for the
 * action, a cached squared range and the handler records from the skill data. Cast resets the
 * records, clears the per-cast hit list and starts both timers. CastUpdate is then called each
 * frame: it fires the records that are due, handles queued hit messages and returns the duration
 * timer's result. An OnHit record is kept apart and answered through MessageHit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Skill : SimpleMessageHandler
{

    LogicComponent m_Logic;
    List<SkillRecord> m_RecordList;
    SkillRecord m_OnHitRecord;
    SkillCooltime m_Cooltime;
    GameTimer m_Duration;

    float m_Range;

    float m_SqrRange;

    Data_Skill m_Data;

    bool m_IsDefault;

    public int Order
    {
        get { return m_Order; }
        set { m_Order = value; }
    }

    int m_Order;

    //연쇄 스킬 ID.
    int m_ChainSkill = -1;

    public float Range
    {
        get
        { return m_Range; }
        set
        {
            m_Range = value;
            // The squared range is cached so distance checks can compare squared lengths.
            m_SqrRange = m_Range * m_Range;
        }
    }

    public float SqrRange { get { return m_SqrRange; } }
    public bool Usable { get { return m_Cooltime.Usable; } }
    public int ChainSkill { get { return m_ChainSkill; } set { m_ChainSkill = value; } }

    public SkillTargettingPattern TargettingPattern { get { return m_Data.TargettingPattern; } }

    public Data_Skill Data { get { return m_Data; } }

    public float Progress { get { return m_Cooltime.Progress; } }

    public GameTimer ActionTimer { get { return m_Duration; } }

    public float ActionTimeProgress { get { return m_Duration.Progress; } }

    public bool DurationTimerEnabled { get { return m_Duration.Enabled; } }

    public bool IsDefault { get { return m_IsDefault; } }
    public bool UseOnHitRecord { get { return m_OnHitRecord != null; } }

    public SkillCooltime Cooltime { get { return m_Cooltime; } }

    public bool IsEnabled { get { return m_IsEnabled; } set { m_IsEnabled = value; } }
    bool m_IsEnabled = true;

    public Skill(LogicComponent lc, Data_Skill data, bool isDefault)
    {

        //인스턴스 초기화.
        m_Logic = lc;
        m_Data = data;
        m_Cooltime = new SkillCooltime(m_Data.Cooltime);
        // The cooldown runs faster or slower by the owner's attack speed rate, taken once here.
        m_Cooltime.TimeScale = lc.CalcAttackSpeedRate();

        m_Duration = new GameTimer(m_Data.Duration);
        // The duration timer stays stopped until Cast.
        m_Duration.Stop();

        Range = m_Data.Range;

        m_IsDefault = isDefault;
        if (m_IsDefault)
        {
            m_ChainSkill = 0;
        }

        m_RecordList = new List<SkillRecord>();
        foreach (var value in m_Data.Handlers)
        {
            var record = new SkillRecord(value);
            if (record.ActionType == SkillActionType.OnHit)
            {
                // If more than one OnHit record exists, the last one is the one used.
                m_OnHitRecord = record;
                m_Logic.Register(this);
                this.RegisterProcessor(typeof(MessageHit), Process_MessageHit);
            }
            else
            {
                m_RecordList.Add(record);
            }
        }

        if (data.EffectOnce)
        {
            // Only skills whose effect applies once get a blacklist; others leave it null.
            m_BlackList = new Dictionary<int, bool>();
        }
    }

    public void SetUsable()
    {
        m_Cooltime.SetSkillUsable();
    }

    public void Cast()
    {
        Clear();

        foreach (var record in m_RecordList)
        {
            record.Cast();
        }

        if (m_BlackList != null)
            m_BlackList.Clear();

        m_Cooltime.Use();
        m_Duration.Start();
    }

    public bool CastUpdate(float deltaTime)
    {
        foreach (var record in m_RecordList)
        {
            if (record.Enabled)
            {
                // A record whose Update returns true sends its handler to the owner with the
                // owner's current order target.
                if (record.Update(deltaTime))
                {
                    //액션실행.
                    m_Logic.Send(new MessageSkillHandler(record.HandlerType, m_Logic.Order.Target, null));
                }
            }
        }

        // Handles hit messages queued for the OnHit record during this update.
        ProcessMessage();

        return m_Duration.Update(deltaTime);
    }

    //외부에서 스킬 쿨타임을 갱신하고자 할 때 사용.
    //예) 스킬창이 보이지 않는 상태
    public void CooltimeUpdate(float deltaTime)
    {
        m_Cooltime.Update(deltaTime);
    }

    public void Finish()
    {
        if (m_IsDefault)
        {
            // For default skills the cooldown is started again when the action finishes, so it
            // counts from the end of the action.
            m_Cooltime.Use();
        }
    }

    public Dictionary<int, bool> BlackList { get { return m_BlackList; } }
    Dictionary<int, bool> m_BlackList;

    void Process_MessageHit(Message message)
    {
        // The OnHit handler targets the skill's own owner and carries the original hit message.
        m_Logic.Send(new MessageSkillHandler(m_OnHitRecord.HandlerType, new Target(m_Logic), message));
    }

}
