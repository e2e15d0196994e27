/*
 * Reports a move's target, per-step velocity and kind; sent each step by chase and knockback.
 */
using UnityEngine;

public class MessageMove : Message
{
	public LogicalVector2 m_TargetPosition;
	public LogicalVector2 m_Speed;
	public ObjectMoveType m_MoveType;
	
	public MessageMove( LogicalVector2 targetPosition, LogicalVector2 speed, ObjectMoveType moveType )
	{
		m_TargetPosition = targetPosition;
		m_Speed = speed;
		m_MoveType = moveType;
	}
}
