/*
 * Untargetable and unorderable state. Enter sends MessageRemove once, and Update and Exit do
 * nothing.
 */
using UnityEngine;

public class State_Removing : IObjectState
{
    public State_Removing(LogicComponent logic)
    {
        m_Logic = logic;
        m_IsTargetable = false;
        m_IsOrderable = false;
    }

    public override void Enter()
    {
        
        m_Logic.Send(new MessageRemove());
    }

    public override void Update()
    {
        
    }

    public override void Exit()
    {
        
    }
}
