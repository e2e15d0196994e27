using UnityEngine;

/// <summary>
/// “내리기” 및 유닛/빌딩 생산 명령에 의해서만 진입하는 상태
/// </summary>
public class State_Order : IObjectState
{   
    public Order m_Order;

    public State_Order(LogicComponent logic)
    {
        m_Logic = logic;
        m_IsTargetable = true;
    }
    
    public override void Enter()
    {
        // Keep the order so Update can spot a new one and restart Chase.
        m_Order = m_Logic.Order;
        m_Logic.Transition(ObjectState.Chase);
    }
    
    public override void Update()
    {
        // A changed order starts Chase again with the new target.
        if (!m_Order.Equals(m_Logic.Order))
        {
            m_Order = m_Logic.Order;
            m_Logic.Transition(ObjectState.Chase);
            return;
        }
        
        // 그밖에 경우는 Chasing쪽에서 처리(Orderable == false로 된 Chasing같은 상태의 경우)
    }
    
    public override void Exit()
    {
        // Clearing on exit keeps Idle from entering Order again with a stale order.
        m_Logic.Order = Order.None;
    }
}
