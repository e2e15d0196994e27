/*
 * Drives an enemy as a state machine whose integer state IDs index three delegate arrays: enter,
 * update and exit. Each tick, an orderable unit either flees, or first drops a target that is no
 * longer targetable and then runs SpecificUpdate. The current state's update delegate runs only
 * when SpecificUpdate returns true. SetState runs the old state's exit delegate before the new
 * state's enter delegate.
 */
using UnityEngine;
using System;

public abstract class AI_EnemyBase : AI
{
    /// <summary>
    /// -1 means no state, and every delegate lookup checks for it first.
    /// </summary>
    protected int m_State = -1;

    protected AIStateDelegate[] m_OnEnterStateDelegates = new AIStateDelegate[MaxStateCount];
    protected AIStateDelegate[] m_OnUpdateStateDelegates = new AIStateDelegate[MaxStateCount];
    protected AIStateDelegate[] m_OnExitStateDelegates = new AIStateDelegate[MaxStateCount];

    public static int MaxStateCount = 5;

    public AI_EnemyBase(LogicComponent lc) : base(lc)
	{
	}

    public override void LogicUpdate()
    {
		if (!m_Logic.IsOrderable)
			return;
		
		if(m_IsFleeing)
		{
			Flee();
		}
		else
		{
        	if (m_TargetLogic != null)
        	{
        	    if (!m_TargetLogic.IsTargetable)
        	    {
        	        // Returns before SpecificUpdate, so the subclass reacts in OnTargetMissing and
        	        // the state update waits until the next tick.
        	        m_TargetLogic = null;
        	        OnTargetMissing();
        	        return;
        	    }
        	}

            if (SpecificUpdate())
            {
                if (m_State != -1 && m_OnUpdateStateDelegates[m_State] != null)
                {
                    m_OnUpdateStateDelegates[m_State]();
                }
            }
        }
	}
    public abstract bool SpecificUpdate();

    public override void Clear()
    {
        if (m_Slot != null)
        {
            m_Slot.Clear(false);
            m_Slot = null;
        }

        m_TargetLogic = null;
    }

    public virtual void OnTargetMissing()
    {
    }

    /// <summary>
    /// Passing -1 runs only the old state's exit delegate. Passing the current ID runs its exit and
    /// then its enter again. IDs of MaxStateCount or more throw on lookup.
    /// </summary>
    public void SetState(int stateID)
    {
        if (m_State != -1 && m_OnExitStateDelegates[m_State] != null)
        {
            m_OnExitStateDelegates[m_State]();
        }

        m_State = stateID;

        if (m_State != -1 && m_OnEnterStateDelegates[m_State] != null)
        {
            m_OnEnterStateDelegates[m_State]();
        }
    }

    /// <summary>
    /// Each AI names its states with its own nested enum; the member's value is the state ID.
    /// </summary>
    public void SetState(Enum state)
    {
        SetState(Convert.ToInt32(state));
    }
	
	private void Flee()
	{
		if(m_Logic.Order.Type != OrderType.Flee)
		{
			
			LogicalVector2 fleeDestination = m_Logic.Position;
			// With StageLimit.x = 0 and z = 1000 this is 500, so a unit at x = 300 heads for x =
			// -100 and one at x = 700 heads for x = 1100. Its y is kept.
			float stageSideLength = (GlobalVariables.StageLimit.z - GlobalVariables.StageLimit.x) / 2.0f;
			if(m_Logic.Position.x < stageSideLength)
			{
				fleeDestination.x = GlobalVariables.StageLimit.x-100.0f;
			}
			else
			{
				fleeDestination.x = GlobalVariables.StageLimit.z+100.0f;
			}
			m_Logic.IssueOrder(new Order(OrderType.Flee, new Target(fleeDestination)));
		}
		// The zero check keeps KnockbackAvoidCount from climbing on every tick spent at a position
		// that IsAvailablePosition rejects.
		if(m_Logic.KnockbackAvoidCount == 0 && !GlobalVariables.IsAvailablePosition(m_Logic.Position))
		{
			m_Logic.KnockbackAvoidCount++;
		}

	}
}
