/*
 * Runs a boss that acts whenever it has no order in Idle. It either casts its breath skill once at
 * each of two health thresholds, or rolls among footpress, soccer kick and punch, arming
 * m_WaitTimer with the wait for that skill. When a cast ends, Roaming holds until that timer fires
 * or is no longer enabled, then goes back to Idle. The constructor raises knockback and interrupt
 * avoidance once, with no decrement in this class, and sets the target to the object manager's
 * current PC.
 */
using System;
using UnityEngine;

public class AI_Giant : AI_BossBase
{
    private enum State
    {
        Idle,
        Roaming,
        Count
    }

    const int SKILL_FOOTPRESS  = 0;
    const int SKILL_SOCCERKICK = 1;

    const int SKILL_PUNCH      = 2;

    const int SKILL_BREATH     = 3;

    GameTimer m_WaitTimer;
    GameTimer m_SpacialWaitTimer;

    float m_FootPressProbability;

    float m_SoccerKickProbability;

    float m_PunchProbability;

    float m_BreathProbability;

    /// <summary>
    /// The default wait follows footpress and soccer kick, and the longer wait follows punch.
    /// </summary>
    float m_DefaultWaitTime  = 1.0f;
    float m_SpacialWaitTime  = 3.0f;

    /// <summary>
    /// One flag per breath threshold, [0] for below 60% health and [1] for below 30%. Each is spent
    /// once.
    /// </summary>
    bool[] m_IsBreath = new bool[2] { true, true };

    float m_PositionGap = 100f;

    public AI_Giant(LogicComponent lc)
        : base(lc)
    {
        m_Logic.KnockbackAvoidCount++;
        m_Logic.InterruptAvoidCount++;

        m_WaitTimer = new GameTimer(0.1f);
        m_SpacialWaitTimer = new GameTimer(0.1f);

        m_OnUpdateStateDelegates[(int)State.Idle]    = OnUpdateState_Idle;
        m_OnUpdateStateDelegates[(int)State.Roaming] = OnUpdateState_Roaming;

        SetState(State.Idle);

        // The target is taken directly from the current PC when the boss is constructed.
        m_TargetLogic = AI.m_ObjectManager.CurrentPC;

    }

    public override bool SpecificUpdate()
    {
        if (m_TargetLogic == null || !m_TargetLogic.IsTargetable)
        {
            return false;
        }

        return true;
    }

    public override void OnBeginCast()
    {
        

    }

    public override void OnEndCast()
    {
        // Roaming then waits on the timer armed when the skill was ordered.
        SetState(State.Roaming);
    }

    void OnUpdateState_Idle()
    {
        if (m_Logic.Order.Type == OrderType.None)
        {
            m_FootPressProbability   = 0.3f;
            m_SoccerKickProbability  = 0.6f;

            m_PunchProbability       = 1f;
            m_BreathProbability      = 0;

            // Breath is checked before the roll and returns early, so m_WaitTimer is not re-armed
            // for a breath.
            if (IsBreathTime() == true)
            {
                m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_BREATH, new Target(m_TargetLogic)));
                return;
            }

            // Example: a roll of 0.2 casts footpress, 0.45 casts soccer kick, and 0.8 casts punch,
            // giving a 30/30/40 split.
            float randomValue = UnityEngine.Random.Range(0f, 1f);

            if (randomValue < m_FootPressProbability)
            {
                m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_FOOTPRESS, new Target(m_TargetLogic)));

                // Re-arms the wait timer with the one-second default before starting it.
                m_WaitTimer.Init(m_DefaultWaitTime, 0, 0);
                m_WaitTimer.Start();
            }
            else if(randomValue < m_SoccerKickProbability)
            {
                m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_SOCCERKICK, new Target(m_TargetLogic)));

                m_WaitTimer.Init(m_DefaultWaitTime, 0, 0);
                m_WaitTimer.Start();
            }
            else if (randomValue < m_PunchProbability)
            {
                m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_PUNCH, new Target(m_TargetLogic)));
                m_WaitTimer.Init(m_SpacialWaitTime, 0, 0);
                m_WaitTimer.Start();
            }
            else if (randomValue < m_BreathProbability)
            {
                m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_BREATH, new Target(m_TargetLogic)));

                m_WaitTimer.Init(m_SpacialWaitTime, 0, 0);
                m_WaitTimer.Start();
            }
        }
    }

    void OnUpdateState_Roaming()
    {
        if (m_WaitTimer.Update(GameConstants.FixedTimeStep) || (!m_WaitTimer.Enabled))
        {
            SetState(State.Idle);
            return;
        }
    }

    bool IsSkillUse()
    {
        float health = m_Logic.HP / m_Logic.MaxHP;

        if (health < 0.75f)
        {
            if (m_SpacialWaitTimer.Update(GameConstants.FixedTimeStep) || (!m_SpacialWaitTimer.Enabled))
            {
                return true;
            }
        }

        return false;
    }

    bool IsBreathTime()
    {
        float health = m_Logic.HP / m_Logic.MaxHP;

        // Checked first so a threshold flag is not spent while the breath skill cannot be used.
        if (m_Logic.Skills[SKILL_BREATH].Usable == true)
        {
            // At 25% health with both flags still set, one call spends [0] and the next usable
            // Idle spends [1], so the two breaths can come back to back.
            if (health < 0.6f && m_IsBreath[0] == true)
            {
                m_IsBreath[0] = false;
                return true;
            }
            else if (health < 0.3f && m_IsBreath[1] == true)
            {
                m_IsBreath[1] = false;

                return true;
            }
        }
        return false;
    }
}
