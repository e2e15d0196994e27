/*
 * Untargetable pass-through state whose Enter moves a drop object straight to CreationCinematic.
 */
using UnityEngine;

public class State_LifeDropObject : IObjectState
{   
    public State_LifeDropObject(LogicComponent logic)
    {
        m_Logic = logic;
        m_IsTargetable = false;
    }
    
    public override void Enter()
    {
        m_Logic.Transition(ObjectState.CreationCinematic);
    }
    
    public override void Update()
    {
    }
    
    public override void Exit()
    {
    }
}
