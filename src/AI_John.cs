/*
 * Runs a temporary helper that wanders near the player, casts its skill on a random enemy in watch
 * range, and removes itself when its life timer ends. It starts in Roaming. When the 2 to 3 second
 * timer runs out, the order is cleared and Idle looks for an enemy. If one is found it casts on
 * it; otherwise it goes to Wander, which moves to a random spot near the player and returns to
 * Roaming. OnEndCast clears the chosen target and sends the helper to Wander.
 */
using System.Collections.Generic;
using UnityEngine;

public class AI_John : AI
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

    /// <summary>
    /// The enemy picked for the current cast. While it is set, Idle does not pick again.
    /// </summary>
    LogicComponent m_Target;

    #region c&d
    public AI_John(LogicComponent lc)
        : base(lc)
    {
        SetState(State.Roaming);
        m_UseSlot = false;

        m_LifeTimer = new GameTimer(SkillSpecificVariables.JohnLifeTime);
        // The life timer is started once here and keeps running across all states.
        m_LifeTimer.Start();
    }
    #endregion


    public override void LogicUpdate()
    {
        if (m_LifeTimer.Update(GameConstants.FixedTimeStep))
        {
            // Kill is called with no source, and the return skips the state machine on the dying
            // tick.
            m_Logic.Kill(null, ImpactType.None);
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

        m_Target = null;
        SetState(State.Wander);
    }

    #region private methods
    void SetState(State state)
    {
        switch (state)
        {
            case State.Idle:
                break;

            case State.Roaming:
                m_RoamingTimer = new GameTimer(UnityEngine.Random.Range(2f, 3f));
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

        if (m_Logic.Order.Type == OrderType.None)
        {
            var data = m_Logic.Data as Data_Unit;
            // The enemy list is built on every Idle tick with no order, even while m_Target is
            // already set.
            List<LogicComponent> l = AI.m_ObjectManager.FindObjectInRange(OwnerType.Enemy, m_Logic.Position, data.WatchRange);
            if (m_Target == null)
            {

                if (l.Count > 0)
                {
                    // Random.Range with int bounds excludes the upper one, so index runs from 0 to
                    // l.Count - 1.
                    int index = UnityEngine.Random.Range(0, l.Count);
                    m_Target = l[index];
                    m_Logic.IssueOrder(new Order(OrderType.Skill, new Target(m_Target)));
                }
                else
                    SetState(State.Wander);

            }

        }
    }

    void Wander()
    {
        LogicComponent m_Pc = AI.m_ObjectManager.CurrentPC;
        if (m_Pc == null)
            return;

        float x = UnityEngine.Random.Range(-200f, 200f);
        float y = UnityEngine.Random.Range(-100f, 100f);

        // The offset, up to 200 on x and 100 on y, is applied relative to the player with a
        // right-facing direction.
        LogicalVector2 to = m_Pc.CalcRelativePositon(ObjectDirection.Right, new LogicalVector2(x, y));
        m_Logic.IssueOrder(new Order(OrderType.Move, new Target(to)));
        SetState(State.Roaming);
    }

    void Roaming()
    {
        if (m_RoamingTimer.Update(GameConstants.FixedTimeStep) || m_RoamingTimer.Enabled == false)
        {
            m_Logic.IssueOrder(Order.None);
            SetState(State.Idle);
            return;
        }
    }
    #endregion
}
