using UnityEngine;

/// <summary>
/// State of unturning cartoon effect in pseudo projectile
/// which card have no projectile flying.
/// </summary>
public class State_PostActionProjectile : State_PostAction
{    
    /// <summary>
    /// A pseudo projectile goes straight to Dying after its action and never turns.
    /// </summary>
    public State_PostActionProjectile(LogicComponent logic) : base(logic)
    {
    }
    
    public override void Enter()
    {
        m_Logic.Transition(ObjectState.Dying);
    }
    
    public override void Update()
    {
    }
    
    public override void Exit()
    {
    }
}
