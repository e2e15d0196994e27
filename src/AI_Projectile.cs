/// <summary>
/// Does nothing per tick; kills its object when State_Action ends a cast.
/// </summary>
public class AI_Projectile : AI
{
	public	AI_Projectile( LogicComponent lc ) : base( lc )
	{
		
	}
	
	public override void LogicUpdate() { }

	public override void OnEndCast()
	{
		m_Logic.Kill( null, ImpactType.None );
	}
}
