using UnityEngine;

/// <summary>
/// Moves straight to the position last chased, then dies on arrival.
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
        // m_ChasePosition is set on Enter, with or without a target object: a lost target's
        // order holds no position, so the chase state's last one is taken.
        m_ChasePosition = ((State_Chase)m_Logic.StateList[(int)ObjectState.Chase]).m_ChasePosition;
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
