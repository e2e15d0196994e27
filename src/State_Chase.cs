/*
 * Moves an object toward its order's target until it is in range, then hands off to Cast. Each
 * tick it validates the target, recomputes the chase point and speed, and steps toward the point
 * or snaps onto it. Exit reports the chase finished.
 */
using UnityEngine;

public class State_Chase : IObjectState
{
	public Order           m_Order;
	public LogicalVector2  m_ChasePosition;
	
	public State_Chase( LogicComponent logic )
	{
		m_Logic = logic;
		m_IsTargetable = true;
	}
	
	public override	void	Enter()
	{
		m_Order = m_Logic.Order;
		
		if ( m_Order.Type == OrderType.Skill )
		{
			// Skills whose targeting pattern needs no approach skip straight to Cast.
			if ( !m_Logic.Skills[m_Order.Index].Data.TargettingPattern.NeedChase )
			{
				m_Logic.Transition( ObjectState.Cast );
			}
		}
	}
	
	public override void Update()
	{
		if ( m_Logic.Order.Type == OrderType.None )
		{
			m_Logic.Transition( ObjectState.Idle );
			return;
		}
		
		if ( !CheckTarget() || !m_Logic.IsAlive )
		{
			return;
		}
		
		SetChasePosition();
		
		m_Logic.MoveSpeed = m_Logic.CalcMoveSpeed();
		
		LogicalVector2 speed = LogicalVector2.CalcVelocity( m_Logic.Position, m_ChasePosition, m_Logic.MoveSpeed );
		
		// state cast로 갈 때 이동해 버리면 안되는 조건
		if ( !m_Logic.CheckRange() )
		{
			if ( !m_Logic.IsChasable )
			{
				m_Logic.Transition( ObjectState.Idle );
				return;
			}
			
			//	한 프레임에 날라가 있을 수 있으니 체크.
			m_Logic.Send( new MessageMove( m_ChasePosition, speed, ObjectMoveType.Chasing ) );
			
			// Distance divided by per-step speed is the number of steps left; e.g. 3 units at 4
			// per step gives 0.75, so the object lands on the point this tick instead of
			// overshooting.
			float remainDist = LogicalVector2.CalcDistance( m_Logic.Position, m_ChasePosition ) / m_Logic.MoveSpeed;
			if( remainDist < 1 )
			{
				// 타겟에 도달했다.
				m_Logic.Position = m_ChasePosition;
				m_Logic.Transition( ObjectState.Cast );
			}
			else
			{
				m_Logic.Position += speed;
			}
			
			// A zero x velocity faces Right.
			if ( speed.x >= 0 )
			{
				m_Logic.Direction = ObjectDirection.Right;
			}
			else
			{
				m_Logic.Direction = ObjectDirection.Left;
			}
		}
		else
		{
			m_Logic.Transition( ObjectState.Cast );
		}
	}
	
	public override	void	Exit()
	{
		m_Logic.Send( new MessageChaseFinished( ObjectMoveType.Chasing ) );
	}
	
	// Function
	public	virtual	void	SetChasePosition()
	{
		// Target
		m_ChasePosition = m_Order.Target.AvailablePosition;
		
		if ( m_Order.Type == OrderType.Skill )
		{
			Skill skill = m_Logic.OrderedSkill;
			if ( skill != null && skill.TargettingPattern.AlignY )
			{
				//	몸 반지름 만큼 빼줌.
				float offset = m_Logic.BodyRadius;
				if( m_Order.Target.Object != null )
				{
					offset += m_Order.Target.Object.BodyRadius;
				}
				
				// Squared distances are compared, so no square root is needed; inside range, only
				// the y line is matched.
				if ( skill.SqrRange > LogicalVector2.CalcSqrDistance( m_Logic.Position, m_ChasePosition ) )
				{
					//	이미 범위 안이므로 X는 그대로 두고 Y라인만 맞춤.
					m_ChasePosition.x = m_Logic.Position.x;
				}
				else if ( m_Logic.Position.x < m_ChasePosition.x )
				{
					//	타겟이 오른쪽에 있음.
					m_ChasePosition.x -= offset;
				}
				else
				{
					//	타겟이 왼쪽에 있음.
					m_ChasePosition.x += offset;
				}
			}
		}
		// Flee orders skip ClippingPosition and keep the raw point.
		if ( m_Order.Type != OrderType.Flee )
		{
			m_ChasePosition = GlobalVariables.ClippingPosition( m_Logic, m_ChasePosition );
		}
	}
	
	public	virtual	bool	CheckTarget()
	{
		// A set ObjectIndex with no Object means the target vanished; returning false stops this
		// tick's movement.
		if ( m_Order.Target.Object == null && m_Order.ObjectIndex != -1 )
		{
			m_Logic.Transition( ObjectState.Idle );
			return false;
		}
		
		if ( m_Order.Target.Object != null )
		{
			if( !( m_Order.Target.Object ).IsTargetable )
			{
				m_Logic.Transition( ObjectState.Idle );
				return false;
			}
		}
		
		return true;
	}
}
