/// <summary>
/// Walks its unit toward the target for about 1.5 seconds of frame time, then orders punch skill 0
/// once and parks in an empty Die state. The end of that cast kills the unit. The constructor
/// raises TargettingAvoidCount on the logic, and nothing here lowers it again.
/// </summary>
public class AI_Giant_Punch : AI_EnemyBase
{
    private const int SKILL_PUNCH = 0;
	
	private GameTimer    m_WaitTimer;
	
	public AI_Giant_Punch(LogicComponent lc) : base(lc) 
	{
		++m_Logic.TargettingAvoidCount;
		m_WaitTimer = new GameTimer(1.5f);
		m_WaitTimer.Start();		

		m_OnUpdateStateDelegates[(int)State.Wait] = new AIStateDelegate(OnUpdateState_Wait);
		m_OnUpdateStateDelegates[(int)State.Die] = new AIStateDelegate(OnUpdateState_Die);

		SetState(State.Wait);
	}
    
	public override bool SpecificUpdate()
	{
		if (m_TargetLogic == null || !m_TargetLogic.IsTargetable)
			return false;
        
		return true;
	}
    
	public override void OnBeginCast() {}
	
    public override void OnEndCast() 
	{
		m_Logic.Kill(null, ImpactType.None);
	}
	
	private void OnUpdateState_Wait()
	{
		var dt = UnityEngine.Time.deltaTime;
		// The unit keeps moving while the timer neither reports expiry nor is disabled. Either one
		// triggers the punch.
		if (!m_WaitTimer.Update(dt) && m_WaitTimer.Enabled)
		{
			m_Logic.IssueOrder(new Order(OrderType.Move, new Target(m_TargetLogic)));	
		}
		else
		{
			m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_PUNCH, new Target(TargetLogic)));
			SetState(State.Die);			
			m_WaitTimer = new GameTimer(1.5f);
			m_WaitTimer.Start();			
		}
	}
	
	private void OnUpdateState_Die()
	{

	}
	
	private enum State
	{
		Wait = 0,
		Die ,
	}		
	
	
}
