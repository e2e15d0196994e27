/*
 * Targetable pass-through state whose Enter moves the object straight to InField.
 */
using UnityEngine;

public class State_Life : IObjectState
{   
    public State_Life(LogicComponent logic)
    {
        m_Logic = logic;
        m_IsTargetable = true;
    }
    
    public override void Enter()
    {
        m_Logic.Transition(ObjectState.InField);
    }
    
    public override void Update()
    {
    }
    
    public override void Exit()
    {
    }
}
