/*
 * Untargetable state whose callbacks do nothing, so the object stays here until another caller
 * transitions it.
 */
using UnityEngine;

public class State_IdleArea : IObjectState
{   
    public State_IdleArea(LogicComponent logic)
    {
        m_Logic = logic;
        m_IsTargetable = false;
    }
    
    public override void Enter()
    {
    }
    
    public override void Update()
    {
    }
    
    public override void Exit()
    {
    }
}
