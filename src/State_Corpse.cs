/// <summary>
/// Post-death state: strips buffs, then reservable units announce the corpse while others move on
/// to Removing; the collider is re-enabled.
/// </summary>
public class State_Corpse : IObjectState
{
	public State_Corpse( LogicComponent logic )
	{
		m_Logic = logic;
		m_IsTargetable = false;
		m_IsOrderable = false;
	}

	public	override void	Enter()
	{
		m_Logic.RemoveAllBuff();
		
		if ( m_Logic.Type == ObjectType.ReservableUnit )
		{
			m_Logic.Send( new MessageCorpse( m_Logic ) );
		}
		else
		{
			m_Logic.Transition( ObjectState.Removing );
		}
		
		if ( m_Logic.collider )
		{
			m_Logic.collider.enabled = true;
		}
	}

	public	override void	Update()
	{
		
	}

	public	override void	Exit()
	{
		
	}
}
