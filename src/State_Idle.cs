/*
 * Targetable resting state; any pending order moves the object to the Order state.
 */
using UnityEngine;

public class State_Idle : IObjectState
{   
    public State_Idle(LogicComponent logic)
    {
        m_Logic = logic;
        m_IsTargetable = true;
    }
    
    public override void Enter()
    {
    }
    
    public override void Update()
    {
        if (m_Logic.Order.Type != OrderType.None)
            m_Logic.Transition(ObjectState.Order);
    }
    
    public override void Exit()
    {
    }
}
