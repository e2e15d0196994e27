/*
 * Targetable pass-through state whose Enter moves the object straight back to Idle.
 */
using UnityEngine;

public class State_PostAction : IObjectState
{
    public State_PostAction(LogicComponent logic)
    {
        m_Logic = logic;
        m_IsTargetable = true;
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
