/*
 * Runs an ordered skill. Enter copies the order and, for skills, rolls critical and starts the
 * cast; Update advances the skill until UpdateSkill reports done, then moves to PostAction. Exit
 * tells the AI the cast ended, finishes the skill and clears critical.
 */
using UnityEngine;

public class State_Action : IObjectState
{
	public	Order           m_Order;
	public	Skill           m_OrderedSkill;
	public	GameTimer       m_OrderBlockTimer;
	
	public State_Action( LogicComponent logic )
	{
		m_Logic  = logic;
		m_IsTargetable = true;
		m_IsOrderable = false;
		m_OrderBlockTimer = new GameTimer( 0.5f );
	}
	
	public	override void	Enter()
	{	
		m_Order = m_Logic.Order;
		m_OrderedSkill = null;
	
		if ( m_Order.Type == OrderType.Skill )
		{
			m_OrderedSkill = m_Logic.OrderedSkill;
			
			if ( m_OrderedSkill.IsDefault )
			{
				// Default skills get a zero-length block timer, so ordering reopens once it
				// reports expiry; other skills stay unorderable.
				m_OrderBlockTimer = new GameTimer( 0 );
				m_IsOrderable = false;
				m_OrderBlockTimer.Start();
			}
			else
			{
				m_IsOrderable = false;
			}
			
			CalcCritical();
			m_Logic.CastSkill();
		}
	}
	
	public override void Update()
	{	
		if ( m_OrderBlockTimer.Update( Time.deltaTime ) )
		{
			if ( m_OrderedSkill.IsDefault )
			{
				m_IsOrderable = true;
			}
		}
		
		if ( m_Order.Type == OrderType.Skill && m_Logic.UpdateSkill() )
		{
			m_Logic.Transition( ObjectState.PostAction );
		}
	}
	
	public override	void	Exit()
	{
		if( m_Logic.AI != null )
			m_Logic.AI.OnEndCast();
		
		if ( m_OrderedSkill != null )
		{
			m_OrderedSkill.Finish();
		}
		
		ClearCritical();
	}
	
	// Function
	public	virtual	void	CalcCritical()
	{
		// Critical when a uniform roll in [0, 1] is at or below the rate; a rate of 0.25 hits
		// about a quarter of casts.
		m_Logic.IsOnCritical = ( m_Logic.CalcCriticalRate() >= Random.Range( 0.0f, 1.0f ) );
	}
	
	public	virtual	void	ClearCritical()
	{
		m_Logic.IsOnCritical = false;
	}
}
