/// <summary>
/// Runs a unit that walks toward x = -100, casts skill 0 on itself each time a 3.5 second timer
/// expires, and casts skill 1 on itself once when its HP falls below half. SpecificUpdate ticks the
/// timer by the fixed step and switches to Evade when it fires. Evade casts, stops the timer and
/// returns to Idle, and Idle's next pass starts the timer again.
/// </summary>
public class AI_Destructible : AI_Flee
{
    private  const int SKILL_INDEX_PINCH = 0;
    private enum State
    {
        Idle,
        Evade,
        Count
    }

    private State m_State;
    private GameTimer m_WarpTimer = new GameTimer(3.5f);
    private int m_DestructionLevel = 0;

    public AI_Destructible(LogicComponent lc) : base(lc)
    {
        m_State = State.Idle;
        m_UseSlot = false;
        // This counter is raised here and lowered nowhere in this class, so it stays raised for
        // the unit's life.
        m_Logic.InterruptAvoidCount++;
    }

    public override void SpecificUpdate()
    {
        if(m_WarpTimer.Update(GameConstants.FixedTimeStep))
        {
            SetState(State.Evade);
        }

        switch (m_State)
        {
            case State.Idle:
                Idle();
                break;
            case State.Evade:
                Evade();
                break;
        }

    }

    public override void OnBeginCast()
    {
    }

    public override void OnEndCast()
    {
    }

    #region Set
    private void SetState(State state)
    {
        // While the unit cannot take orders, the request is dropped and the current state stays.
        if(m_Logic.IsOrderable == false)
        {
            return;
        }

        switch (state)
        {
            case State.Idle:
                break;
            case State.Evade:
                break;
        }

        m_State = state;
    }
    #endregion

    private void Idle()
    {
        if(!m_WarpTimer.Enabled)
        {
            m_WarpTimer.Start();
        }

        if (m_Logic.Order.Type == OrderType.None)
        {
            m_Logic.IssueOrder(new Order(OrderType.Move, new Target(new LogicalVector2(-100.0f, m_Logic.Position.y))));
        }

        switch (m_DestructionLevel)
        {
            case 0:
                // Nothing resets m_DestructionLevel after this step raises it to 1, so this skill
                // is ordered at most once. For example, with MaxHP 200 it fires on the first tick
                // with HP below 100.
                if (m_Logic.HP < m_Logic.MaxHP * 0.5f)
                {
                    m_Logic.IssueOrder(new Order(OrderType.Skill, m_DestructionLevel + 1, new Target(m_Logic)));
                    m_DestructionLevel++;
                }
                break;
            case 1:
                break;
        }

    }

    private void Evade()
    {
        m_Logic.IssueOrder(new Order(OrderType.Skill, 0, new Target(m_Logic)));

        m_WarpTimer.Stop();
        SetState(State.Idle);
    }

}
