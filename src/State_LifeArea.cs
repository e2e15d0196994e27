/*
 * Untargetable pass-through state whose Enter moves the object straight to Alive.
 */
using UnityEngine;

public class State_LifeArea : IObjectState
{
    public State_LifeArea(LogicComponent logic)
    {
        m_Logic = logic;
        m_IsTargetable = false;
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
