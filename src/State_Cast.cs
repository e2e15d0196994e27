/*
 * Decides what an order does once in reach: moves return to Idle, skills go to Waiting, flee
 * orders count down to a corpse. Casting becoming impossible, or a guided skill losing its target,
 * drops back to Idle; Exit reports completion.
 */
using UnityEngine;

public class State_Cast : IObjectState
{
	public	Order   m_Order;
	public	int     m_FleeCounter = -1;
	
	public State_Cast( LogicComponent logic )
	{
		m_IsTargetable = true;
		m_Logic = logic;
	}
	
	public override	void	Enter()
	{
		m_Order = m_Logic.Order;
		
		switch ( m_Order.Type )
		{
		case OrderType.Move:
			m_Logic.Transition( ObjectState.Idle );
			break;
		// 도망...
		case OrderType.Flee:
			m_FleeCounter = 2;
			m_IsTargetable = false;
			break;
		case OrderType.Skill:
			m_Logic.Transition( ObjectState.Waiting );
			break;
		}
	}
	
	public override void Update()
	{
		// Starting from 2, the first tick decrements to 1, counts the flee, goes to Corpse and
		// sends MessageDead; later ticks reach 0 and do nothing.
		if ( m_FleeCounter > 0 )
		{
			if ( --m_FleeCounter > 0 )
			{
				TriggerManager.GameManagerInstance.FleeCount++;
				
				m_Logic.Transition( ObjectState.Corpse );
				m_Logic.Send( new MessageDead( null, m_Logic, ImpactType.None, true ) );
			}
		}
		
		if ( !m_Logic.IsCastable )
		{
			m_Logic.Transition( ObjectState.Idle );
		}
		
		Skill skill = m_Logic.OrderedSkill;

		if (skill != null )
		{
			if ( skill.Data.TargettingPattern != null && skill.Data.TargettingPattern.Guided )
			{
				if ( m_Logic.Order.Target.Object == null )
				{
					// An ObjectIndex other than -1 with a null Object means a specific target
					// existed and is gone.
					if ( m_Logic.Order.ObjectIndex != -1 )
					{
						m_Logic.Transition( ObjectState.Idle );
					}
				}
				
				if ( m_Logic.Order.Target.Object != null )
				{
					if( !( m_Logic.Order.Target.Object ).IsTargetable )
					{
						m_Logic.Transition( ObjectState.Idle );
					}
				}
			}
		}
	}
	
	public override	void	Exit()
	{
		m_Logic.Send( new MessageOrderComplete( m_Order.Type ) );
	}
}
