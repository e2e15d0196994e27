/// <summary>
/// Action state for deliverers that never rolls or clears critical hits.
/// </summary>
public class State_ActionDeliverer : State_Action
{
	public State_ActionDeliverer( LogicComponent logic ) : base( logic )
	{
		
	}
	
	public	override	void	CalcCritical()
	{
		
	}
	
	public	override	void	ClearCritical()
	{
		
	}
}
