/*
 * Lifetime state for area deliverers. It dies when HP falls below 1 or its Data_Area duration
 * timer expires, and it enters Action when a new skill order appears.
 */
using UnityEngine;

public class State_AliveArea : IObjectState
{
	private	Data_Area m_Data;
	private	GameTimer m_LifeTimer;
	private	Order     m_Order = Order.None;

	public State_AliveArea( LogicComponent logic )
	{
		m_Logic = logic;
		m_IsTargetable = false;
		m_Data  = ( Data_Area )m_Logic.Data;
	}

	public	override	void	Enter()
	{
		m_Logic.Transition( ObjectState.Idle );
		m_LifeTimer = new GameTimer( m_Data.Duration );
	}
	
	public override void Update()
	{
		if ( m_Logic.HP < 1 )
		{
			m_Logic.Transition( ObjectState.Dying );
		}
		
		if ( m_LifeTimer.Update( GameConstants.FixedTimeStep ) )
		{
			m_Logic.Transition( ObjectState.Dying );
		}
		
		// m_Order remembers the last order acted on, so the same skill order does not re-enter
		// Action every tick.
		if ( !m_Order.Equals( m_Logic.Order ) )
		{
			if ( m_Logic.Order.Type == OrderType.Skill )
			{
				m_Order = m_Logic.Order;
				m_Logic.Transition( ObjectState.Action );
			}
		}
	}

	public	override void Exit()
	{
		
	}
}
