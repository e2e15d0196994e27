using UnityEngine;

/// <summary>
/// Moves straight to the last order's target position, then dies on arrival.
/// </summary>
public class State_GarbageFollowUp : IObjectState
{
    public LogicalVector2 m_ChasePosition;
    
    public State_GarbageFollowUp(LogicComponent logic)
    {
        m_Logic = logic;

        m_IsTargetable = false;
    }

    public override void Enter()
    {
        // With no target object, m_ChasePosition is never set on Enter.
        Order order = m_Logic.LastOrder;
        if (order.Target.Object != null)
        {
            m_ChasePosition = m_Logic.LastOrder.Target.AvailablePosition;
        }
    }

    public override void Update()
    {
        LogicalVector2 distance = LogicalVector2.CalcVelocity(m_Logic.Position, m_ChasePosition, m_Logic.MoveSpeed);
        if (distance.x >= 0.0f)
        {
            m_Logic.Direction = ObjectDirection.Right;
        }
        else
        {
            m_Logic.Direction = ObjectDirection.Left;
        }
        m_Logic.Send(new MessageMove(m_ChasePosition, distance, ObjectMoveType.Chasing));

        // Fewer than one step of travel left snaps the object onto the target, avoiding overshoot.
        // For example, 40 units at speed 50 gives 0.8, so it snaps.
        float time = LogicalVector2.CalcDistance(m_Logic.Position, m_ChasePosition) / m_Logic.MoveSpeed;
        if (time < 1.0f)
        {
            m_Logic.Position = m_ChasePosition;
            m_Logic.Transition(ObjectState.Dying);
        }
        else
            m_Logic.Position += distance;
    }

    public override void Exit()
    {
        m_Logic.Send(new MessageChaseFinished(ObjectMoveType.Chasing));
    }
}
