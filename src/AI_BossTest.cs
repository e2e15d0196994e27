/*
 * Runs a boss through a cycle of three states. Idle orders a random skill on the player target.
 * The end of that cast switches to Roaming, which runs for a random 1.5 to 2.0 timer and then
 * switches to Chasing. Chasing moves toward the target until it is within 120 units or its 1.5
 * timer ends, and then returns to Idle. LogicUpdate dispatches on the state each tick, SetState
 * starts each state's timer, and OnBeginCast and OnEndCast raise and lower InterruptAvoidCount
 * around every cast.
 */
using UnityEngine;

public class AI_BossTest : AI
{
    private enum State
    {
        Idle = 0,
        Roaming = 1,
        Chasing = 2,
        Count,
    }

    private enum Skill_Index
    {
        Skill0 = 0,
        Skill1 = 1,
        Skill2 = 2,
        Skill3 = 3,
        Skill4 = 4,
    }

    private State m_State;
    private GameTimer m_RoamingTimer;
    private GameTimer m_ChasingTimer;

    private int m_SkillCount;
    private float m_Ratio;

    public AI_BossTest(LogicComponent lc) : base(lc)
    {
        m_SkillCount = lc.Skills.Count;
        // Each skill gets an equal share of the range 0 to 1, so with 4 skills the ratio is 0.25.
        m_Ratio = 1.0f / m_SkillCount;

        m_State = State.Idle;
        m_UseSlot = false;
        m_ChasingTimer = new GameTimer(1.5f);
    }

    public override void LogicUpdate()
    {
        if (!m_Logic.IsOrderable)
            return;

        switch (m_State)
        {
            case State.Idle:
                Idle();
                break;
            case State.Chasing:
                Chasing();
                break;
            case State.Roaming:
                Roaming();
                break;
            default:
                break;
        }
    }

    public override void OnBeginCast()
    {
        m_Logic.InterruptAvoidCount++;
    }

    public override void OnEndCast()
    {
        m_Logic.InterruptAvoidCount--;
        SetState(State.Roaming);
    }

    private void SetState(State state)
    {
        switch (state)
        {
            case State.Idle:
                break;
            case State.Roaming:
                m_RoamingTimer = new GameTimer(Random.Range(1.5f, 2.0f));
                m_RoamingTimer.Start();
                break;
            case State.Chasing:
                m_ChasingTimer.Start();
                break;
        }
        m_State = state;
    }

    private void Idle()
    {
        LogicComponent target = m_ObjectManager.TargetPCUnit;
        if(target == null)
			return;
        if (m_Logic.Order.Type == OrderType.None)
        {
            float random =  UnityEngine.Random.Range(0.0f, 1.0f);
            // Picks the first i for which random is below i times the ratio. With 4 skills, 0.6
            // fails at 0.25 and 0.5 and passes at 0.75, which orders skill index 2. With zero
            // skills the loop never runs.
            for (int i = 1; i <= m_SkillCount; i++)
            {
                if (random < i * m_Ratio)
                {
                    m_Logic.IssueOrder(new Order(OrderType.Skill, (int)i - 1, new Target(target)));
                    break;
                }
            }
        }
    }

    private void Chasing()
    {
        // Update is called first so that the timer advances every tick. When it reports true or
        // the timer is disabled, the order is cleared and the boss goes back to Idle.
        if (m_ChasingTimer.Update(GameConstants.FixedTimeStep)
         || !m_ChasingTimer.Enabled)
        {
            m_Logic.IssueOrder(Order.None);
            SetState(State.Idle);
            return;
        }

        // Past 75% of the chase time no new order is issued, and the last one issued is left in
        // place.
        if (m_ChasingTimer.Progress > 0.75f)
            return;

        LogicComponent target = m_ObjectManager.TargetPCUnit;
        if (target == null)
            return;

		// Compares squared distances. Within 120 units the boss stops and goes Idle to pick its
		// next skill.
		if(LogicalVector2.CalcSqrDistance(m_Logic.Position, target.Position) < 120.0f*120.0f)
        {
            m_Logic.IssueOrder(Order.None);
            SetState(State.Idle);
        }
        else
        {
            m_Logic.IssueOrder(new Order(OrderType.Move, new Target(target)));
        }
    }

    private void Roaming()
    {
        if (m_RoamingTimer.Update(GameConstants.FixedTimeStep)
         || !m_RoamingTimer.Enabled)
        {
            m_Logic.IssueOrder(Order.None);
            SetState(State.Chasing);
            return;
        }
    }
}
