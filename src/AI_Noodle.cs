/*
 * Drives a boss through Idle, Chasing and Roaming states. Idle runs only when no order is pending:
 * it fills four cumulative skill thresholds from a table chosen by HP ratio and distance, rolls
 * once, and either casts or falls back to Chasing. Chasing moves toward the target until it is
 * within m_ChasingDistance, then clears the order and returns to Idle. A finished cast sends the
 * boss to Roaming, which waits one second, wanders to random screen points for another second,
 * then returns to Idle. The InterruptAvoidCount raised when a cast begins is lowered when it ends.
 */
using System;
using UnityEngine;

public class AI_Noodle : AI_BossBase
{
   
    private enum State
    {
        Idle = 0,
        Roaming,
        Chasing,
        
        Count,
    }

    private const int SKILL_SMASH = 0;
    private const int SKILL_SPLITING = 1;
    private const int SKILL_BIGJANG = 2;
    private const int SKILL_TACKLE = 3;

    /// <summary>
    /// Each SQRDISTANCE constant is the square of its DISTANCE partner (125² = 15625, 200² =
    /// 40000), so comparisons against CalcSqrDistance need no square root.
    /// </summary>
    private const int DISTANCE_NEAR = 125;
    private const int SQRDISTANCE_NEAR = 15625;
    private const int DISTANCE_FAR = 200;
    private const int SQRDISTANCE_FAR = 40000;

    
    private GameTimer m_WaitTimer=null;
    private GameTimer m_BlankTimer=null;
    
    /// <summary>
    /// These are cumulative upper bounds for one roll in [0,1]. A skill fires when the roll is
    /// below its bound and below no earlier one, so a bound not above the previous one never wins.
    /// </summary>
    private float m_SmashProbability = 0.0f;
    private float m_SplitingProbability = 0.0f;
    private float m_BigjangProbability = 0.0f;
    private float m_TackleProbability = 0.0f;
	
    /// <summary>
    /// Only the middle and far distance bands change this value. The near band keeps whatever the
    /// last roll left.
    /// </summary>
    private float m_ChasingDistance = 120.0f;
	
	public AI_Noodle(LogicComponent lc) : base(lc) 
	{
		m_WaitTimer = new GameTimer(0.1f);
		m_BlankTimer = new GameTimer(0.1f);
		
		m_OnUpdateStateDelegates[(int)State.Idle] = new AIStateDelegate(OnUpdateState_Idle);
		m_OnUpdateStateDelegates[(int)State.Roaming] = new AIStateDelegate(OnUpdateState_Roaming);
		m_OnUpdateStateDelegates[(int)State.Chasing ] = new AIStateDelegate(OnUpdateState_Chasing );
		
		m_OnEnterStateDelegates[(int)State.Roaming] = new AIStateDelegate(OnEnterState_Roaming);

		SetState(State.Idle);
	}
    
    public override bool SpecificUpdate()
    {
        if (m_TargetLogic == null || !m_TargetLogic.IsTargetable)
            return false;

        return true;
    }
    
    public override void OnBeginCast()
    {
        ++m_Logic.InterruptAvoidCount;
    }

    public override void OnEndCast()
    {
        --m_Logic.InterruptAvoidCount;

        SetState(State.Roaming);   
    }
	
	private void OnUpdateState_Idle()
    {
		OrderType orderType = m_Logic.Order.Type;
		if (orderType != OrderType.None)
			return;

		// The reset means the beyond-far band, which assigns no probabilities, rolls against all
		// zeros and always ends in Chasing.
		m_SmashProbability = 0.0f;
		m_SplitingProbability = 0.0f;
		m_BigjangProbability = 0.0f;
		m_TackleProbability = 0.0f;

		float sqrDistance = LogicalVector2.CalcSqrDistance(m_TargetLogic.Position, m_Logic.Position);
		
		int level = CalcLevel();
		switch (level)
		{
			case 0:
				Idle_Easy(sqrDistance);
				break;

			case 1:
				Idle_Normal(sqrDistance);
				break;

			case 2:
				Idle_Hard(sqrDistance);
				break;

			case 3:
				Idle_Frenzy(sqrDistance);
				break;
		}

		// Example on Easy at near range (0.7/0.8/0.9/1.0): a roll of 0.75 fails Smash and hits
		// Spliting, while 0.95 gives Tackle.
		float rand = UnityEngine.Random.Range(0.0f, 1.0f);
		if (rand < m_SmashProbability)
		{
			m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_SMASH, new Target(m_TargetLogic)));
		}
		else if (rand < m_SplitingProbability)
		{
			m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_SPLITING, new Target(m_TargetLogic)));
		}
		else if (rand < m_BigjangProbability)
		{
			m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_BIGJANG, new Target(m_TargetLogic)));
		}
		else if (rand < m_TackleProbability)
		{
			m_Logic.IssueOrder(new Order(OrderType.Skill, SKILL_TACKLE, new Target(m_TargetLogic)));
		}
		else
		{
			SetState(State.Chasing);
		}
	}
    
    private void OnUpdateState_Chasing()
	{

		// Squared once to compare with the squared distance, so a far-band 195 becomes 38025.
		float distance = m_ChasingDistance * m_ChasingDistance;

		if (LogicalVector2.CalcSqrDistance(m_Logic.Position, m_TargetLogic.Position) < distance)
		{
            m_Logic.IssueOrder(Order.None);
            SetState(State.Idle);
		}
        else
        { 
            m_Logic.IssueOrder(new Order(OrderType.Move, new Target(m_TargetLogic)));
        }
	}
    
	private void OnUpdateState_Roaming()
	{
		// The wait timer is only ticked after the blank timer has run out, so Roaming lasts
		// roughly both durations back to back.
		if (m_BlankTimer.Update(GameConstants.FixedTimeStep) || !m_BlankTimer.Enabled)
		{
			if (m_WaitTimer.Update(GameConstants.FixedTimeStep) || !m_WaitTimer.Enabled)
			{
				SetState(State.Idle);
			}
			else
			{
				// A new random move is issued only when no order is pending.
				OrderType orderType = m_Logic.Order.Type;
				switch (orderType)
				{
					case OrderType.None:
						LogicalVector2 targetPosition = GlobalVariables.GetRandomPointOnScreen();
						m_Logic.IssueOrder(new Order(OrderType.Move, new Target(targetPosition)));
						break;
				}
			}
		}
	}

	private void OnEnterState_Roaming()
	{
        // Both timers are rebuilt and started on every entry, so each Roaming visit gets fresh
        // one-second windows.
        float moveTime =1.0f;
		m_BlankTimer = new GameTimer(1.0f);
		m_BlankTimer.Start();

		m_WaitTimer = new GameTimer(moveTime);
		m_WaitTimer.Start();
	}
	
	public void Idle_Easy(float sqrDistance)
	{
		if (sqrDistance < SQRDISTANCE_NEAR)
		{
			m_SmashProbability    = 0.7f;
			m_SplitingProbability = 0.8f;
			m_BigjangProbability  = 0.9f;
			m_TackleProbability   = 1.0f;
		}
		else if (sqrDistance < SQRDISTANCE_FAR)
		{
			m_SmashProbability    = 0.2f;
			m_SplitingProbability = 0.5f;
			// A bound of -1 is never above a roll, so Bigjang is never picked at this range on
			// Easy.
			m_BigjangProbability  = -1.0f;
			m_TackleProbability   = 0.7f;
			
			m_ChasingDistance = 120.0f;
		}
		else 
		{
			m_ChasingDistance = 195.0f;
		}
	}

	public void Idle_Normal(float sqrDistance)
	{
		if (sqrDistance < SQRDISTANCE_NEAR)
		{
			m_SmashProbability    = 0.7f;
			// This equals the Smash bound, so Spliting cannot be picked at near range on Normal.
			// The same holds for Hard and Frenzy at near range.
			m_SplitingProbability = 0.7f;
			m_BigjangProbability  = 0.9f;
			m_TackleProbability   = 1.0f;
		}
		else if (sqrDistance < SQRDISTANCE_FAR)
		{
			m_SmashProbability    = 0.2f;
			m_SplitingProbability = 0.5f;
			m_BigjangProbability  = 0.6f;
			m_TackleProbability   = 0.9f;

			m_ChasingDistance = 120.0f;
		}
		else 
		{
			m_ChasingDistance = 195.0f;
		}
	}

	public void Idle_Hard(float sqrDistance)
	{
		if (sqrDistance < SQRDISTANCE_NEAR)
		{
			m_SmashProbability    = 0.3f;
			m_SplitingProbability = 0.3f;
			m_BigjangProbability  = 0.7f;
			m_TackleProbability   = 1.0f;
		}
		else if (sqrDistance < SQRDISTANCE_FAR)
		{
			m_SmashProbability    = 0.1f;
			m_SplitingProbability = 0.3f;
			m_BigjangProbability  = 0.8f;
			m_TackleProbability   = 1.0f;

			m_ChasingDistance = 120.0f;
		}
		else 
		{
			m_ChasingDistance = 195.0f;
		}
	}

	public void Idle_Frenzy(float sqrDistance)
	{
		if (sqrDistance < SQRDISTANCE_NEAR)
		{
			m_SmashProbability    = 0.3f;
			m_SplitingProbability = 0.3f;
			m_BigjangProbability  = 0.7f;
			m_TackleProbability   = 1.0f;
		}
		else if (sqrDistance < SQRDISTANCE_FAR)
		{
			// A zero bound means Smash never fires at middle range in Frenzy.
			m_SmashProbability    = 0.0f;
			m_SplitingProbability = 0.3f;
			m_BigjangProbability  = 0.9f;
			m_TackleProbability   = 1.0f;

			m_ChasingDistance = 120.0f;
		}
		else 
		{
			m_ChasingDistance = 195.0f;
		}
	}

	private int CalcLevel()
	{
		// Maps the HP ratio to a difficulty level: above 0.9 is Easy, above 0.5 Normal, above 0.1
		// Hard, and anything lower Frenzy. For example, 0.6 gives level 1.
		float ratio = m_Logic.HP / m_Logic.MaxHP;
		if (ratio > 0.9f) return 0;
		if (ratio > 0.5f) return 1;
		if (ratio > 0.1f) return 2;
		return 3;
	}
}
