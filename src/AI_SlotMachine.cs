/*
 * Runs a boss that, when it has no order, chooses among boom, heal, spin, beam and bomb. The
 * choice depends on the distance band, HP, the bomber count and a random roll, and a roll past
 * every bound chases. A bomb choice may queue a second bomb: OnEndCast counts m_BombStreak down
 * and, while it stays above zero, flags m_Bomb and returns to Idle to cast the bomb again. Any
 * other cast end goes to Roaming, a one-second wait before the next choice.
 */
using UnityEngine;

public class AI_SlotMachine : AI_BossBase
{
    private const int SKILL_BOOM = 0;
    private const int SKILL_HEAL = 1;
    private const int SKILL_SPIN = 2;
    private const int SKILL_BEAM = 3;
    private const int SKILL_BOMB = 4;

    private const int DISTANCE_NEAR = 125;
    private const int SQRDISTANCE_NEAR = DISTANCE_NEAR * DISTANCE_NEAR;
    private const int DISTANCE_FAR = 200;
    private const int SQRDISTANCE_FAR = DISTANCE_FAR * DISTANCE_FAR;

    /// <summary>
    /// Bomb casts left in the current run, 1 or 2 when set. OnEndCast lowers it after every cast,
    /// so it can drop below zero until the next bomb choice resets it.
    /// </summary>
    private int m_BombStreak;
    private bool m_Bomb = false;

    private Skill m_HealSkill;
    private Skill m_BombSkill;

    private GameTimer m_WaitTimer;

    /// <summary>
    /// The heal bound opens only while m_HealCount is below this, and m_HealCount only ever rises,
    /// so it opens at most once.
    /// </summary>
    private const int HEAL_MAX_COUNT = 1;
    private int m_HealCount = 0;

    private float m_ChasingDistance = DISTANCE_NEAR - 5;
    public AI_SlotMachine(LogicComponent lc) : base(lc)
    {
        // Skills are read by index, so the list needs at least five entries.
        m_HealSkill = lc.Skills[SKILL_HEAL];
        m_BombSkill = lc.Skills[SKILL_BOMB];
        m_WaitTimer = new GameTimer(1.0f);

        m_OnUpdateStateDelegates[(int)State.Idle] = OnUpdateState_Idle;
        m_OnUpdateStateDelegates[(int)State.Roaming] = OnUpdateState_Roaming;
        m_OnUpdateStateDelegates[(int)State.Chasing] = OnUpdateState_Chasing;
        m_OnEnterStateDelegates[(int)State.Roaming] = OnEnterState_Roaming;

        SetState(State.Idle);

        m_HealCount = 0;
    }

    public override bool SpecificUpdate()
    {
        if (m_TargetLogic == null || m_TargetLogic.IsTargetable == false)
        {
            return false;
        }

        return true;
    }

    public override void OnBeginCast()
    {
        m_Logic.InterruptAvoidCount++;
    }

    public override void OnEndCast()
    {
        m_Logic.InterruptAvoidCount--;
        if(--m_BombStreak > 0)
        {
            m_Bomb = true;
            SetState(State.Idle);
            return;
        }
        
        SetState(State.Roaming);
    }

    #region UpdateState
    private void OnUpdateState_Idle()
    {
        int bomberCount = 0;
        foreach (LogicComponent unit in m_ObjectManager.EnemyList)
        {
            if (unit.Data.ID == KeyChain.CYCLOID_Bomber)
            {
                ++bomberCount;
            }
        }

        if (m_Logic.Order.Type == OrderType.None)
        {
            float boomRange = 0.0f;
            float healRange = 0.0f;
            float spinRange = 0.0f;
            float beamRange = 0.0f;
            float bombRange = 0.0f;

            if (m_Bomb)
            {
                //Prevent wrong cooltime
                m_BombSkill.Cooltime.Update(10000.0f);
                // Only the bomb bound is open on this forced follow-up, so any roll below 1.0
                // casts the bomb.
                bombRange = 1.0f;

                m_Bomb = false;
            }

            else
            {
                float sqrDistance = LogicalVector2.CalcSqrDistance(m_TargetLogic.Position, m_Logic.Position);
                // Bounds are cumulative and tested with <. The near band gives boom 40%, spin 30%
                // and beam 30%.
                if (sqrDistance < SQRDISTANCE_NEAR)
                {
                    boomRange = 0.4f;
                    spinRange = 0.7f;
                    beamRange = 1.0f;
                }
                else if (sqrDistance < SQRDISTANCE_FAR)
                {
                    // The middle band checks in priority order. First comes heal below a quarter
                    // of max HP. Next, bombs when no bombers exist and the skill is usable, with a
                    // 30% chance of a two-bomb run. Otherwise the split is spin 50%, beam 30% and
                    // chase 20%.
                    if (m_Logic.HP / m_Logic.MaxHP < 0.25f && m_HealSkill.Usable && m_HealCount < HEAL_MAX_COUNT)
                    {
                        healRange = 1.0f;
                        ++m_HealCount;
                    }
                    else if (bomberCount == 0 && m_BombSkill.Usable)
                    {
                        m_BombStreak = UnityEngine.Random.Range(0.0f, 1.0f) < 0.3f ? 2 : 1;
                        bombRange = 1.0f;
                    }

                    else
                    {
                        spinRange = 0.5f;
                        beamRange = 0.8f;
                    }
                    m_ChasingDistance = DISTANCE_NEAR - 5;
                }
                else
                {
                    // Every bound stays 0 beyond 200 units, so every roll chases.
                    m_ChasingDistance = DISTANCE_FAR - 5;
                }
            }

            float rand = UnityEngine.Random.Range(0.0f, 1.0f);
            if(rand < boomRange)
            {
                m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_BOOM, new Target(m_TargetLogic)));
            }
            else if(rand < healRange)
            {
                m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_HEAL, new Target(m_TargetLogic)));
            }
            else if(rand < spinRange)
            {
                m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_SPIN, new Target(m_TargetLogic)));
            }
            else if (rand < beamRange)
            {
                m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_BEAM, new Target(m_TargetLogic)));
            }
            else if(rand < bombRange)
            {
                m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_BOMB, new Target(m_TargetLogic)));
            }

            else
            {
                SetState(State.Chasing);
            }
        }
    }

    private void OnUpdateState_Chasing()
    {
        // Once inside the squared stop distance, the order is cleared so that Idle, which acts
        // only on None, rolls again.
        float dist = m_ChasingDistance * m_ChasingDistance;
        if (LogicalVector2.CalcSqrDistance(m_Logic.Position, m_TargetLogic.Position) < dist)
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
        // OnEnterState_Roaming starts this timer. Idle resumes when the timer fires or stops
        // running.
        if (m_WaitTimer.Update(GameConstants.FixedTimeStep) || !m_WaitTimer.Enabled )
        {
            SetState(State.Idle);
            return;
        }
    }

    private void OnEnterState_Roaming()
    {
        m_WaitTimer.Start();
    }

    #endregion

    private enum State
    {
        Idle,
        Roaming,
        Chasing,
        Count
    }
}
