/*
 * Drives a short-lived unit that hovers around the player character and blows itself up when its
 * life timer fires. Each fixed tick, LogicUpdate first advances the life timer. Once the timer
 * reports done, it issues the untargeted skill order and skips the state machine for that tick.
 * Otherwise, while the unit can take orders, it goes from Idle to Roaming. After that it keeps
 * looping between Wander and Roaming, and Wander picks a fresh spot near the player each time.
 */
using UnityEngine;

public class AI_AlienGirl : AI
{
    enum State
    {
        Idle,
        Roaming,

        Wander,

        Count,
    }

    State m_State;
    GameTimer m_RoamingTimer;
    GameTimer m_LifeTimer;

    public AI_AlienGirl(LogicComponent lc)
        : base(lc)
    {
        m_State = State.Idle;
        m_UseSlot = false;

        m_LifeTimer = new GameTimer(SkillSpecificVariables.AlienGirlBombTime);
    }

    public override void LogicUpdate()
    {
        if (m_LifeTimer.Update(GameConstants.FixedTimeStep))
        {
            //자폭
            m_Logic.IssueOrder(new Order(OrderType.Skill, new Target(LogicalVector2.InvalidValue)));
            return;
        }

        if (m_Logic.IsOrderable)
        {
            switch (m_State)
            {
                case State.Idle:
                    Idle();
                    break;

                case State.Wander:
                    Wander();
                    break;

                case State.Roaming:
                    Roaming();
                    break;

            }
        }
    }

    public override void OnBeginCast()
    {
        ++m_Logic.InterruptAvoidCount;

    }

    public override void OnEndCast()
    {
        --m_Logic.InterruptAvoidCount;
    }

    #region private methods
    void SetState(State state)
    {
        switch (state)
        {
            case State.Idle:
                break;

            case State.Roaming:
                // Each entry into Roaming rolls a new pause of 1.5 to 2 seconds, so successive
                // wanders are spaced unevenly.
                m_RoamingTimer = new GameTimer(UnityEngine.Random.Range(1.5f, 2f));
                m_RoamingTimer.Start();
                break;

            case State.Wander:
                break;
        }

        m_State = state;
    }

    void Idle()
    {
        LogicComponent m_Pc = AI.m_ObjectManager.CurrentPC;
        if (m_Pc == null)
            return;

        // Idle is only the starting state: nothing sets it again, so once the unit has no order it
        // leaves for good.
        if (m_Logic.Order.Type == OrderType.None)
        {
            SetState(State.Roaming);
        }
    }

    void Wander()
    {
        LogicComponent m_Pc = AI.m_ObjectManager.CurrentPC;
        if (m_Pc == null)
            return;

        float x = UnityEngine.Random.Range(-200f, 200f);
        float y = UnityEngine.Random.Range(-100f, 100f);

        // The random offset, up to 200 on x and 100 on y, is resolved against the player through
        // CalcRelativePositon with a right-facing direction.
        LogicalVector2 to = m_Pc.CalcRelativePositon(ObjectDirection.Right, new LogicalVector2(x, y));
        m_Logic.IssueOrder(new Order(OrderType.Move, new Target(to)));
        SetState(State.Roaming);
    }

    void Roaming()
    {
        if (m_RoamingTimer.Update(GameConstants.FixedTimeStep) || m_RoamingTimer.Enabled == false)
        {
            // Clearing the order stops an unfinished move before Wander picks the next spot.
            m_Logic.IssueOrder(Order.None);
            SetState(State.Wander);
            return;
        }
    }
    #endregion
}
