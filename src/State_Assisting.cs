/*
 * Runs an Assist order as a skill cast.
 */
using UnityEngine;

/// <summary>
/// 어시 명령을 받아 처리중임을 나타냄
/// </summary>
public class State_Assisting : IObjectState
{
    private Order m_Order = Order.None;
    
    public State_Assisting(LogicComponent logic)
    {
        m_Logic = logic;
        m_IsTargetable = false;
        m_IsOrderable = false;
    }
    
    public override void Enter()
    {
        m_Order = m_Logic.Order;
        
        if (m_Order.Type == OrderType.Assist)
        {
            // If the cooldown is not ready, the object returns to AliveReserved.
            if (m_Logic.CheckCooltime())
                m_Logic.CastSkill();
            else
                m_Logic.Transition(ObjectState.AliveReserved);
        }
    }
    
    public override void Update()
    {
        // The object returns to AliveReserved once UpdateSkill reports that the cast is done.
        if (m_Order.Type == OrderType.Assist && m_Logic.UpdateSkill())
            m_Logic.Transition(ObjectState.AliveReserved);
    }
    
    public override void Exit()
    {
        // Clearing the order matters because AliveReserved re-enters Assisting whenever an Assist
        // order is still set.
        m_Logic.Order = Order.None;
    }
}
