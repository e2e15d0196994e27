/*
 * Drives a boss through Idle, Chasing and Roaming states. Idle runs only when no order is pending:
 * it first spends a one-time enemy summon below 60% and again below 30% HP, and otherwise rolls
 * against cumulative distance-based thresholds for Stomp, Thunder and rock summon or falls back to
 * Chasing. Each cast records its skill in m_LastSkill, and OnEndCast combines it with the target's
 * distance to choose the next state. Roaming backs away from a close target until its timers run
 * out, then Idle resumes.
 */
using System;

public class AI_ShaMonkey : AI_BossBase
{
    private enum State
    {
        Idle = 0,
        Roaming,
        Chasing,

        Count,
    }

    private const int SKILL_STOMP = 0;
    private const int SKILL_THUNDER = 1;
    private const int SKILL_SUMMON_ROCK = 2;
    private const int SKILL_SUMMON_ENEMY = 3;

    /// <summary>
    /// The SQRDISTANCE values are the squares of their DISTANCE partners (60² = 3600, 120² = 14400,
    /// 200² = 40000), so checks need no square root.
    /// </summary>
    private const int DISTANCE_VERYNEAR = 60;
    private const int SQRDISTANCE_VERYNEAR = 3600;
    private const int DISTANCE_NEAR = 120;
    private const int SQRDISTANCE_NEAR = 14400;
    private const int DISTANCE_FAR = 200;
    private const int SQRDISTANCE_FAR = 40000;

    private GameTimer m_RoamingTimer = null;
    private GameTimer m_BlankTimer = null;

    /// <summary>
    /// Set when a non-Stomp cast ends with the target very near, and cleared once Stomp is chosen.
    /// </summary>
    private bool m_Head = false;

    private float m_ChasingDistance = 115.0f;
    private int m_LastSkill = -1;

    /// <summary>
    /// Holds one flag per HP threshold (60% and 30%). Each summon consumes its flag, so each
    /// threshold fires at most once.
    /// </summary>
    private bool[] m_IsSummon = new bool[]{ true, true };

    public AI_ShaMonkey(LogicComponent lc) : base(lc)
    {
        m_OnUpdateStateDelegates[(int) State.Idle] = new AIStateDelegate(OnUpdateState_Idle);
        m_OnUpdateStateDelegates[(int) State.Roaming] = new AIStateDelegate(OnUpdateState_Roaming);
        m_OnUpdateStateDelegates[(int) State.Chasing] = new AIStateDelegate(OnUpdateState_Chasing);

        m_OnEnterStateDelegates[(int) State.Roaming] = new AIStateDelegate(OnEnterState_Roaming);

        SetState(State.Idle);
    }

    public override void OnBeginCast()
    {
        ++m_Logic.InterruptAvoidCount;
    }

    public override void OnEndCast()
    {
        --m_Logic.InterruptAvoidCount;

        float squaredDistance = 0.0f;

        // After Stomp, or with no target, the boss always roams. Otherwise the distance decides:
        // within 60 units it returns straight to Idle with m_Head set.
        if (m_LastSkill != SKILL_STOMP && m_TargetLogic != null)
        {
            squaredDistance = LogicalVector2.CalcSqrDistance(m_TargetLogic.Position,  m_Logic.Position);
            if (squaredDistance < SQRDISTANCE_VERYNEAR)
            {
                m_Head = true;
                SetState(State.Idle);
            }
            else
            {
                SetState(State.Roaming);
            }
        }
        else
        {
            SetState(State.Roaming);
        }

    }

    public override bool SpecificUpdate()
    {
        if (m_TargetLogic == null || !m_TargetLogic.IsTargetable)
            return false;

        return true;
    }

    private void OnUpdateState_Idle()
    {
        OrderType orderType = m_Logic.Order.Type;
        if (orderType != OrderType.None)
            return;

        float probability_Stomp = 0.0f;
        float probability_Tonado = 0.0f;
        float probability_Meteor = 0.0f;
        float probability_BeCrazy = 0.0f;

        // The distance bands below overwrite this whenever the target is closer than 200 units, so
        // the forced Stomp only stands at longer range.
        if (m_Head == true)
        {
            probability_Stomp = 1.0f;
        }

        // Near band (<120) example: a roll of 0.65 skips Stomp (0.6) and hits Thunder (0.7).
        // Beyond 200, all bounds stay 0 unless m_Head is set, so the boss chases.
        float squaredDistance = LogicalVector2.CalcSqrDistance(m_TargetLogic.Position,  m_Logic.Position);
        if (squaredDistance < SQRDISTANCE_NEAR)
        {
            probability_Stomp   = 0.6f;
            probability_Tonado  = 0.7f;
            probability_Meteor  = 1.0f;
            probability_BeCrazy = 0.0f;
        }
        else if (squaredDistance < SQRDISTANCE_FAR)
        {
            probability_Stomp   = 0.2f;
            probability_Tonado  = 0.6f;
            probability_Meteor  = 1.0f;
            probability_BeCrazy = 0.0f;

            m_ChasingDistance = 115.0f;
        }
        else
        {
            m_ChasingDistance = 195.0f;
        }

        // A due summon takes priority over the roll and skips it entirely.
        if (IsSummonTime() == true)
        {
            m_LastSkill = SKILL_SUMMON_ENEMY;
            m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_SUMMON_ENEMY, new Target(m_TargetLogic)));
        }
        else
        {
            float rand = UnityEngine.Random.Range(0.0f, 1.0f);
            if (rand < probability_Stomp)
            {
                m_Head = false;

                m_LastSkill = SKILL_STOMP;
                m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_STOMP, new Target(m_TargetLogic)));
            }
            else if (rand < probability_Tonado)
            {
                m_LastSkill = SKILL_THUNDER;
                m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_THUNDER, new Target(m_TargetLogic)));
            }
            else if (rand < probability_Meteor)
            {
                m_LastSkill = SKILL_SUMMON_ROCK;
                m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_SUMMON_ROCK, new Target(m_TargetLogic)));
            }
            else
            {
                SetState(State.Chasing);
            }
        }
    }

    private void OnUpdateState_Chasing()
    {
        // Squared to match CalcSqrDistance: 115 becomes 13225 and 195 becomes 38025.
        float distance = m_ChasingDistance * m_ChasingDistance;
        if (LogicalVector2.CalcSqrDistance(m_Logic.Position, m_TargetLogic.Position) < distance)
        {
            m_Logic.IssueOrder(Order.None);
            SetState(State.Idle);
        }
        else
        {
            m_Logic.IssueOrder(new Order(OrderType.Move, new Target(m_TargetLogic)));
        }
    }

    private void OnUpdateState_Roaming()
    {
        // The roaming timer is ticked only after the blank timer is done, and Idle resumes once
        // both have run.
        if (m_BlankTimer.Update(GameConstants.FixedTimeStep) || !m_BlankTimer.Enabled)
        {
            if (m_RoamingTimer.Update(GameConstants.FixedTimeStep) || !m_RoamingTimer.Enabled)
            {
                SetState(State.Idle);
            }
            else
            {
                float squaredDistance = LogicalVector2.CalcSqrDistance(m_TargetLogic.Position,  m_Logic.Position);
                switch (m_Logic.Order.Type)
                {
                    case OrderType.None:
                        // Only a target inside 120 units triggers a retreat. Farther away, no
                        // order is issued and the boss waits out the timer.
                        if (squaredDistance < SQRDISTANCE_NEAR)
                        {
                            // The retreat vector points away from the target with length 200, and
                            // then each axis is scaled by a random 0.8 to 1.2.
                            LogicalVector2 backward = (m_Logic.Position - m_TargetLogic.Position);
                            backward.Normalize();
                            backward *= 200.0f;

                            backward.x *= UnityEngine.Random.Range(0.8f, 1.2f);
                            backward.y *= UnityEngine.Random.Range(0.8f, 1.2f);
                            // Stretches a shallow vertical part: for backward (200, 10), 10 < 40,
                            // so y becomes 15 to 30.
                            if (backward.y < backward.x / 5.0f)
                            {
                                backward.y *= UnityEngine.Random.Range(1.5f, 3.0f);
                            }
                            LogicalVector2 targetPosition = m_Logic.Position + backward;
                            LogicalVector2 bouncingPosition = GlobalVariables.BouncePosition(m_Logic, targetPosition);
                            m_Logic.IssueOrder(new Order(OrderType.Move, new Target(bouncingPosition)));
                        }
                        break;
                }
            }
        }
    }

    private void OnEnterState_Roaming()
    {
        // Both timers are rebuilt on every entry, giving each Roaming visit new one-second
        // windows.
        m_BlankTimer = new GameTimer(1.0f);
        m_RoamingTimer = new GameTimer(1.0f);
    }

    private bool IsSummonTime()
    {
        // Example: with the summon skill usable and HP falling from 70% to 25% between calls, the
        // first call consumes the 60% flag and the next consumes the 30% flag.
        float ratio = m_Logic.HP / m_Logic.MaxHP;
        // While the skill is unusable, no flag is consumed, so a crossed threshold waits until the
        // skill becomes usable.
        if (m_Logic.Skills[SKILL_SUMMON_ENEMY].Usable)
        {
            if (ratio < 0.6f && m_IsSummon[0] == true)
            {
                m_IsSummon[0] =false;
                return true;
            }
            if (ratio < 0.3f && m_IsSummon[1] == true)
            {
                m_IsSummon[1] = false;
                return true;
            }
        }
        return false;
    }
}
