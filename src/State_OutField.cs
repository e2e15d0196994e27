/*
 * Untargetable state whose Enter immediately switches the logic component to the creation
 * cinematic state; update and exit do nothing.
 */
using UnityEngine;

public class State_OutField : IObjectState
{
	public State_OutField(LogicComponent logic)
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
