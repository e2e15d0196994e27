/*
 * Controls a healer enemy. While other enemies exist, it tracks the one with the lowest HP
 * fraction, casts its heal whenever that skill is off cooldown, and every 1.5 seconds moves to a
 * point 20 units from that ally on its own side. When no other enemy exists it enters Alone and
 * only heals. SpecificUpdate searches only while no ally is tracked, and each heal in WithEnemy
 * runs the search again, so the tracked ally can change.
 */
using UnityEngine;
using System;

public class AI_HealFrog : AI_EnemyBase
{
    private enum State
    {
        WithEnemy,
        Alone,
        Count
    }

    /// <summary>
    /// Skill slot used for both the heal order and the cooldown check.
    /// </summary>
    int SKILL_INDEX_HEAL;
    LogicComponent m_ChaseTarget;

    float m_ReChaseDelay;

    /// <summary>
    /// Assigned here but not read in this class.
    /// </summary>
    float m_Gap = 60f;

    public AI_HealFrog(LogicComponent lc)
        : base(lc)
    {
        m_OnUpdateStateDelegates[(int)State.WithEnemy] = OnUpdateState_WithEnemy;
        m_OnUpdateStateDelegates[(int)State.Alone] = OnUpdateState_Alone;

        SetState(State.WithEnemy);
    }

    public override bool SpecificUpdate()
    {
        if(m_ChaseTarget == null)
        {
            return FindEnemy();
        }

        return true;
    }

    public bool FindEnemy()
    {
        // A count above one means at least one other enemy exists, since the loop skips this frog.
        if (AI.m_ObjectManager.EnemyList.Count > 1)
        {
            // Starts above any HP fraction of 1 or less, so the first other enemy always becomes
            // the candidate.
            float minHealthRate = 2.0f;

            LogicComponent chaseTarget = null;

            for (int i = 0; i < AI.m_ObjectManager.EnemyList.Count; ++i)
            {
                LogicComponent enemyLogic = AI.m_ObjectManager.EnemyList[i];
                
                float health = enemyLogic.HP / enemyLogic.MaxHP;

                // Skips itself so the frog never chooses itself as the ally to follow.
                if(enemyLogic == m_Logic)
                {
                    continue;
                }

                if (health < minHealthRate)
                {
                    minHealthRate = health;
                    chaseTarget = enemyLogic;
                }
            }

            SetState(State.WithEnemy);
            m_ChaseTarget = chaseTarget;

            return true;
        }
        else
        {
            // With no other enemy, the tracked ally is left as it was and only the heal keeps
            // running.
            SetState(State.Alone);
            return false;
        }
    }

    public void OnUpdateState_WithEnemy()
    {
        if(m_Logic.Skills[SKILL_INDEX_HEAL].Cooltime.Usable == true)
        {
            m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_INDEX_HEAL, new Target(LogicalVector2.InvalidValue)));

            FindEnemy();
        }

        // Moves only when idle or already moving, so a heal cast in progress is not replaced by a
        // move.
        if ((m_ChaseTarget != null) && (m_Logic.Order.Type == OrderType.None || m_Logic.Order.Type == OrderType.Move))
        {
            m_ReChaseDelay += UnityEngine.Time.deltaTime;

            if (m_ReChaseDelay > 1.5f)
            {
                m_ReChaseDelay = 0.0f;

                LogicalVector2 gap = Gap_TargetPosition(m_ChaseTarget.Position);
                m_Logic.IssueOrder(new Order(OrderType.Move, new Target(gap)));
            }
        }
    }

    public LogicalVector2 Gap_TargetPosition(LogicalVector2 pos)
    {
        LogicalVector2 gap_pos;

        gap_pos = new LogicalVector2();

        // Offsets 20 units toward this frog on each axis. For example, with the frog at (100, 50)
        // and the ally at (80, 60), the result is (100, 40).
        if (m_Logic.Position.x > pos.x)
        {
            gap_pos.x = pos.x + 20;
        }
        else
        {
            gap_pos.x = pos.x - 20;
        }

        if (m_Logic.Position.y > pos.y)
        {
            gap_pos.y = pos.y + 20;
        }
        else
        {
            gap_pos.y = pos.y - 20;
        }

        return gap_pos;
    }

    public void OnUpdateState_Alone()
    {
        // Casts the heal each time it comes off cooldown, with no movement.
        if (m_Logic.Skills[SKILL_INDEX_HEAL].Cooltime.Usable == true)
        {
            m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_INDEX_HEAL, new Target(LogicalVector2.InvalidValue)));
        }
    }
}
