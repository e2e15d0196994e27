/// <summary>
/// Chase for projectiles: a lost or untargetable target sends it to GarbageFollowUp rather than
/// Idle; it otherwise behaves as State_Chase.
/// </summary>
public class State_ChaseProjectile : State_Chase
{
	public State_ChaseProjectile( LogicComponent logic ) : base( logic )
	{
		
	}

	public	override	bool	CheckTarget()
	{
		if ( m_Order.Target.Object == null && m_Order.ObjectIndex != -1 )
		{
			m_Logic.Transition( ObjectState.GarbageFollowUp );
			return false;
		}
		
		if ( m_Order.Target.Object != null )
		{
			if( !( m_Order.Target.Object ).IsTargetable )
			{
				m_Logic.Transition( ObjectState.GarbageFollowUp );
				return false;
			}
		}
		
		return true;
	}
}
