/*
 * Routes a reserved object by its health. Below 1 HP it goes to CorpseReserved; otherwise it goes
 * to AliveReserved.
 */
using UnityEngine;

public class State_Reserved : IObjectState
{   
    public State_Reserved(LogicComponent logic)
    {
        m_Logic = logic;
        m_IsTargetable = false;
    }
    
    public override void Enter()
    {
        if (m_Logic.HP < 1.0f)
            m_Logic.Transition(ObjectState.CorpseReserved);
        else
            m_Logic.Transition(ObjectState.AliveReserved);
    }
    
    public override void Update()
    {
        UpdateHP();
    }
    
    public override void Exit()
    {
    }
    
    private void UpdateHP()
    {
        if (m_Logic.IsAlive)
        {
            // Each tick heals 0.03% of MaxHP while the object is alive. Example: MaxHP 1000 gives
            // 0.3 HP per tick.
            float healCount = m_Logic.MaxHP * 0.0003f;
            m_Logic.Regeneration_Health(healCount, true);
        }
    }
    
}
