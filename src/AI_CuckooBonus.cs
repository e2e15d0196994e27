/*
 * Makes an enemy fire skill slot 0 at its target every time its current order ends. It moves from
 * Idle to Fire once a target exists, and falls back to Idle if the target becomes null. The
 * constructor clears skill 0's chain and raises the targeting and interrupt avoidance counters
 * once, with no matching decrement in this class.
 */
using System;
using UnityEngine;

public class AI_CuckooBonus : AI_EnemyBase
{
    public enum JakoStatus
    {
        Idle,
        Fire,

        Count,
    }

    public AI_CuckooBonus(LogicComponent lc)
        : base(lc)
    {
        // The guard keeps an enemy with no skills from indexing an empty list.
        if (m_Logic.Skills.Count > 0)
        {
            m_Logic.Skills[0].ChainSkill = -1;
        }

        m_Logic.TargettingAvoidCount++;

        m_Logic.InterruptAvoidCount++;

        m_OnUpdateStateDelegates[(int)JakoStatus.Idle] = OnUpdateState_Idle;
        m_OnUpdateStateDelegates[(int)JakoStatus.Fire] = OnUpdateState_Fire;

        SetState(JakoStatus.Idle);
    }

    public override bool SpecificUpdate()
    {
        // Returns false when there is no target or the target is not targetable.
        if (m_TargetLogic == null) { return false; }
        if (m_TargetLogic.IsTargetable == false) { return false; }

        return true;
    }

    public void OnUpdateState_Idle()
    {
        if (m_TargetLogic == null) { return; }

        SetState(JakoStatus.Fire);
    }

    public void OnUpdateState_Fire()
    {
        if (m_TargetLogic == null)
        {
            SetState(JakoStatus.Idle);
            return;
        }

        // Re-issues the skill only after the previous order ends, so casts run back to back
        // without being cut off.
        if (m_Logic.Order.Type == OrderType.None)
        {
            m_Logic.IssueOrder(new Order(OrderType.Skill, 0, new Target(m_TargetLogic)));
        }
    }
}
