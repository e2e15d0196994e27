/*
 * Holds an order until its cooldown is ready, then moves to PreAction.
 */
using UnityEngine;

public class State_Waiting : IObjectState
{
    public Order m_Order;
    
    public State_Waiting(LogicComponent logic)
    {
        m_Logic = logic;
        m_IsTargetable = true;
    }
    
    public override void Enter()
    {
        // A copy of the order taken on entry is kept, so later order changes do not redirect the
        // facing.
        m_Order = m_Logic.Order;
    }
    
    public override void Update()
    {
        if (m_Order.Target.AvailablePosition.IsInvalid() == false)
        {
            // When the two x positions are equal, the object faces Left.
            if (m_Logic.Position.x < m_Order.Target.AvailablePosition.x)
                m_Logic.Direction = ObjectDirection.Right;
            else
                m_Logic.Direction = ObjectDirection.Left;
        }
        
        if (m_Logic.CheckCooltime())
        {
            m_Logic.Transition(ObjectState.PreAction);
        }
    }
    
    public override void Exit()
    {
    }
}
