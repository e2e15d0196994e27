using UnityEngine;

public class State_PreAction : IObjectState
{   
    public State_PreAction(LogicComponent logic)
    {
        m_Logic = logic;
        m_IsTargetable = true;
    }

    private bool m_Cancelled;
    
    public override void Enter()
    {        
        // Note: If x, y is invalid, then it's pseudo projectile.
        //       In normal way, Order.LastTarget.AvailablePosition.IsInvalid() == false;
        
        m_Cancelled = false;
        Order order = m_Logic.Order;
        // A target object that became untargetable cancels the action and goes back to Idle.
        // Position-only targets always proceed.
        if (order.Target.Object != null)
        {
            Order order2 = m_Logic.Order;
            if(order2.Target.Object.IsTargetable == false)
            {
                m_Cancelled = true;
                m_Logic.Transition(ObjectState.Idle);
                return ;
            }
        }        

        m_Logic.Transition(ObjectState.Action);
    }
    
    public override void Update()
    {
    }
    
    public override void Exit()
    {
        // 공격이 실제로 일어났음을 AI에 알려줌으로써, 그에 따른 분석 과정등이 일어날 수 있도록 함
        if (m_Logic.AI != null && !m_Cancelled)
        {
            // Tells the AI a cast really began. AI_Bull uses this to raise its interrupt-avoid
            // count.
            m_Logic.AI.OnBeginCast();
        }
    }
}
