/*
 * Dying variant whose Enter replaces the base one. It times the death from Data, sends
 * MessageDead, and never disables the collider. Update moves the object to Removing instead of
 * Corpse.
 */
using UnityEngine;

public class State_DyingDeliverer : State_Dying
{

    public State_DyingDeliverer(LogicComponent logic) : base(logic)
    {
    }

    public override void Enter()
    {
        m_GameTimer = new GameTimer(m_Logic.Data.DeathAnimationLength);
        m_GameTimer.Start();
        m_Logic.Send(new MessageDead(null, m_Logic, ImpactType.None, false));
    }

    public override void Update()
    {
        // 애니메이션이 끝나면 Removing으로 넘어간다
        if (m_GameTimer.Update(GameConstants.FixedTimeStep))
            m_Logic.Transition(ObjectState.Removing);
    }

}
