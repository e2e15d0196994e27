/*
 * Untargetable reserved state that waits for an Assist order and then moves the object to
 * Assisting.
 */
using UnityEngine;

public class State_AliveReserved : IObjectState
{   
    public State_AliveReserved(LogicComponent logic)
    {
        m_Logic = logic;
        m_IsTargetable = false;
    }
    
    public override void Enter()
    {
    }
    
    public override void Update()
    {
        if (m_Logic.Order.Type == OrderType.Assist)
            m_Logic.Transition(ObjectState.Assisting);
    }
    
    public override void Exit()
    {
    }
}
