/*
 * Untargetable pass-through state whose Enter moves a drop object straight to Idle.
 */
using UnityEngine;

public class State_InFieldDropObject : IObjectState
{   
    public State_InFieldDropObject(LogicComponent logic)
    {
        m_Logic = logic;
        m_IsTargetable = false;
    }
    
    public override void Enter()
    {
        m_Logic.Transition(ObjectState.Idle);
    }
    
    public override void Update()
    {
    }
    
    public override void Exit()
    {
    }
}
