/*
 * Holds a dead reserved object until HP equals MaxHP exactly, then moves it to AliveReserved. Exit
 * marks it alive and sends a revive message on any transition out.
 */
using UnityEngine;

public class State_CorpseReserved : IObjectState
{
    public State_CorpseReserved(LogicComponent logic)
    {
        m_Logic = logic;
        m_IsTargetable = false;
        m_IsOrderable = false;
    }
    
    public override void Enter()
    {        
    }
    
    public override void Update()
    {
        if (m_Logic.HP == m_Logic.MaxHP)
            m_Logic.Transition(ObjectState.AliveReserved);
    }
    
    public override void Exit()
    {
        m_Logic.IsAlive = true;
        m_Logic.Send(new MessageRevive(false)); // 이펙트도 보냄
    }
}
