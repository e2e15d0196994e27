/*
 * Targetable pass-through state whose Enter moves the object straight to Alive.
 */
using UnityEngine;

public class State_InField : IObjectState
{   
    public State_InField(LogicComponent logic)
    {
        m_Logic = logic;
        m_IsTargetable = true;
    }
    
    public override void Enter()
    {
        m_Logic.Transition(ObjectState.Alive);
    }
    
    public override void Update()
    {
    }
    
    public override void Exit()
    {
    }
}
