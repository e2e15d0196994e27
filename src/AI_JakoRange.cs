/*
 * Runs a ranged attacker in two states. Idle moves to Fire as soon as a target exists, and Fire
 * keeps issuing skill 0 at the target whenever no order is pending.
 */
using UnityEngine;

// 활 쏘는 몬스터라 원거리  
public class AI_JakoRange : AI_EnemyBase
{
    public enum JakoStatus
    {
        Idle = 0,
        Fire = 1,
        
        Count,
    }
    
    public AI_JakoRange(LogicComponent lc) : base(lc)
    {
        if (m_Logic.Skills.Count > 0)
        {
            m_Logic.Skills[0].ChainSkill = -1;
        }

        m_OnUpdateStateDelegates[(int)JakoStatus.Idle]  = OnUpdateState_Idle;
        m_OnUpdateStateDelegates[(int)JakoStatus.Fire]  = OnUpdateState_Fire;
        

        SetState((int)JakoStatus.Idle);
    }
    public override bool SpecificUpdate()
    {
        if (m_TargetLogic == null || m_TargetLogic.IsTargetable == false)
        {
            return false;
        }

        return true;
    }

    public void OnUpdateState_Idle()
    {
        if (m_TargetLogic == null)
        {
            return;
        }

        SetState((int)JakoStatus.Fire);
    }

    public void OnUpdateState_Fire()
    {
        if (m_TargetLogic == null)
        {
            SetState((int)JakoStatus.Idle);
            return;
        }
        
        // Casting only when no order is pending stops each tick from restarting the cast in
        // progress.
        if (m_Logic.Order.Type == OrderType.None)
        {            
            m_Logic.IssueOrder(new Order(OrderType.Skill, 0, new Target(m_TargetLogic)));
        }
    }
    
}
