/*
 * Plays out a death before the object becomes a corpse.
 */
using UnityEngine;


public class State_Dying : IObjectState
{
    /// <summary>
    /// Set only for unit types. Objects of other types keep the default timer.
    /// </summary>
    private Data_Unit m_Data = null;

    /// <summary>
    /// 播放死亡动画时间，动画时间为2s
    /// </summary>
    protected GameTimer m_GameTimer = new GameTimer(2.0f);
    
    
    public State_Dying(LogicComponent logic)
    {
        m_Logic = logic;
        m_IsTargetable = false;
        m_IsOrderable = false;
        if (m_Logic.Data.Type >= ObjectType.Unit)
        {
            // 死亡动画的时间是在Data_Unit里，所以FloatPCs不用管。
            m_Data = (Data_Unit)m_Logic.Data;
        }
    }
    
    public override void Enter()
    {
        if (m_Data != null)
        {
            // Unit types replace the default timer with their own death animation length.
            m_GameTimer = new GameTimer(m_Data.DeathAnimationLength);
        }
        
        m_GameTimer.Start();
        // The object is marked dead and its collider is disabled as soon as Enter runs, before the
        // timer has elapsed.
        m_Logic.IsAlive = false;

        // supporting ragdoll code.
        if (m_Logic.collider)
            m_Logic.collider.enabled = false;
        // end of supporting ragdoll code.
    }
    
    public override void Update()
    {
        // 当死亡动画结束后，进入 Corpse状态
        if (m_GameTimer.Update(GameConstants.FixedTimeStep))
            m_Logic.Transition(ObjectState.Corpse);

    }
    
    public override void Exit()
    {
    }
}
