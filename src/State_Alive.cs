/*
 * Per-tick upkeep for living objects. Enter hands control to Idle, and each Update checks for
 * death, then applies health regeneration, AI, buff expiry, knockback motion and airborne timing,
 * in that order. Exit strips every buff through RemoveBuff.
 */
using UnityEngine;
using System.Collections.Generic;

public class State_Alive : IObjectState
{
	public State_Alive( LogicComponent logic )
	{
		m_Logic = logic;
		m_IsTargetable = true;
	}

	public override	void	Enter()
	{
		m_Logic.Transition( ObjectState.Idle );
	}
	
	public override void Update()
	{
		if ( m_Logic.HP < 1 )
		{
			m_Logic.Transition( ObjectState.Dying );
		}
		
		UpdateHP();
		UpdateAI();
		UpdateBuffs();
		UpdateForcedMoving();
		UpdateAirborne();
	}
	
	public override	void	Exit()
	{
		ClearBuffs();
	}
	
	// Function
	private	void	UpdateHP()
	{
		if( m_Logic.HealthRegenerationRate != 0 )
			m_Logic.Regeneration_Health( m_Logic.HealthRegenerationRate, false );
 	}
	
	private	void	UpdateAI()
	{
		if ( m_Logic.AI != null )
		{
			m_Logic.AI.LogicUpdate();
		}
	}
	
	private	void	UpdateBuffs()
	{
		// IDs are gathered first and removed afterwards, because removing inside the foreach would
		// change the collection being enumerated.
		List<int> removeList = new List<int>();
		
		foreach ( KeyValuePair<int, Buff> iter in m_Logic.Buffs )
		{
			if ( iter.Value.Update( GameConstants.FixedTimeStep ) )
			{
				// 만료되어서 제거
				removeList.Add( iter.Value.Data.ID );
			}
		}
		
		foreach ( int iter in removeList )
		{
			m_Logic.RemoveBuff( iter );
		}
	}
	
	private	void	ClearBuffs()
	{
		List<int> removeList = new List<int>();
		
		foreach ( KeyValuePair<int, Buff> iter in m_Logic.Buffs )
		{
			removeList.Add( iter.Value.Data.ID );
		}
		
		foreach ( int iter in removeList )
		{
			m_Logic.RemoveBuff( iter );
		}
	}
	
	private	void	UpdateForcedMoving()
	{
		if ( m_Logic.IsMovingForced )
		{
			m_Logic.ForcedMoveTime -= GameConstants.FixedTimeStep;
			// Once ForcedMoveTime drops below zero the knockback ends, and listeners get
			// MessageChaseFinished with type Knockback.
			if ( m_Logic.ForcedMoveTime < 0 )
			{
				m_Logic.IsMovingForced = false;
				m_Logic.Send( new MessageChaseFinished( ObjectMoveType.Knockback ) );
				return;
			}
			
			// 이동처리.
			m_Logic.Position = GlobalVariables.ClippingPosition( m_Logic, m_Logic.Position + m_Logic.ForcedMoveVector );
			m_Logic.Send( new MessageMove( m_Logic.Position, m_Logic.ForcedMoveVector, ObjectMoveType.Knockback ) );
			
			// Tests the next step's position, so the push reverses before it would carry past the
			// stage edge.
			if( GlobalVariables.IsStageBoundaryReached( m_Logic, m_Logic.Position + m_Logic.ForcedMoveVector ) )
			{
				// 스테이지 끝에 부딪혔다!
				m_Logic.SetForceMoveReverse();
			}
		}
	}
	
	private	void	UpdateAirborne()
	{
		if( m_Logic.IsAirborne )
		{
			m_Logic.AirborneTime -= GameConstants.FixedTimeStep;
			// With a strict < 0 test, a remaining time of exactly zero still lasts one more tick.
			if( m_Logic.AirborneTime < 0 )
			{
				m_Logic.IsAirborne = false;
				return;
			}
		}
	}
}
