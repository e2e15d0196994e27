/*
 * Moves a bus unit toward x = 1024 at its own height and fires its one skill a single time when
 * its health first drops below half.
 */
using UnityEngine;

public class AI_Bus : AI_Flee
{
    #region Skill index definition
    const int SKILL_INDEX_PINCH = 0;
    enum State
    {
        Idle,

        Count,
    }
    #endregion

    State m_State;
    int m_DestructionLevel = 0;

    public AI_Bus(LogicComponent lc)
        : base(lc)
    {
        m_State = State.Idle;
        m_UseSlot = false;

        // These avoid counts are raised once here and not lowered anywhere in this class, so the
        // bus keeps them for its whole life.
        m_Logic.InterruptAvoidCount++;
        m_Logic.KnockbackAvoidCount++;
    }

    public override void SpecificUpdate()
    {
        switch (m_State)
        {
            case State.Idle:
                Idle();
                break;
        }
    }

    public override void OnBeginCast()
    {
        
    }

    public override void OnEndCast()
    {
        
    }
    
    void SetState(State state)
    {
        switch (state)
        {
            case State.Idle:

                break;
        }

        m_State = state;
    }

    void Idle()
    {
        if (m_Logic.Order.Type == OrderType.None)
            m_Logic.IssueOrder(new Order(OrderType.Move, new Target(new LogicalVector2(1024f, m_Logic.Position.y))));

        switch (m_DestructionLevel)
        {
            case 0:
                {
                    // With MaxHP 1000, an HP of 499 passes this check. Raising m_DestructionLevel
                    // to 1 afterwards keeps the skill from firing again.
                    if (m_Logic.HP < m_Logic.MaxHP * 0.50f)
                    {
                        m_Logic.IssueOrder(new Order(OrderType.Skill, m_DestructionLevel, new Target(LogicalVector2.InvalidValue)));
                        m_DestructionLevel++;
                    }

                }
                break;
            case 1:
                break;
        }
    }
}
